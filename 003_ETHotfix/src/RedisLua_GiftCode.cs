/*
 * Redeems a gift code atomically inside Redis. The script looks up the code under ARGV[2] in hash
 * KEYS[2] and its type's settings in hash KEYS[1]. It then checks the use limit, the open and
 * deadline window against ARGV[4], a per-type counter in hash ARGV[1], the channel ARGV[3] and the
 * group ARGV[5]. On success it increments both the code's count and that counter and returns the
 * type as JSON.
 */
using ETModel;
namespace ETHotfix
{
	[RedisLua]
	public class RedisLua_GiftCode : ARedisLua
	{
		protected override string LuaBody
		{
			get
			{
				// Checks run in order and the first failure sets err and exits the
				// repeat-until-true block: 1 missing code or type, 2 count at limit, 3 before
				// opentime, 4 after deadline, 5 or 6 counter at times (6 when times exceeds 1), 7
				// channel, 8 group. times defaults to 1, and a zero limit, opentime, deadline or
				// times disables its check.
				return @"
local result = {}
repeat
    local content = redis.call('hget', KEYS[2], ARGV[2])
    if not content then
        result['err'] = 1
        break
    end
    local code = cjson.decode(content)
    local type = code['t']
    content = redis.call('hget', KEYS[1], type)
    if not content then
        result['err'] = 1
        break
    end
    local data = cjson.decode(content)
    local limit = tonumber(data['limit'])
    local count = tonumber(code['c'] or 0)
    if limit > 0 and limit <= count then
        result['err'] = 2
        break
    end
    local opentime = tonumber(data['opentime'] or 0)
    if opentime > 0 and opentime > tonumber(ARGV[4]) then
        result['err'] = 3
        break
    end
    local deadline = tonumber(data['deadline'] or 0)
    if deadline > 0 and deadline < tonumber(ARGV[4]) then
        result['err'] = 4
        break
    end
    local upper = tonumber(data['times'] or 1)
    local times = redis.call('hget', ARGV[1], type)
    if upper > 0 and times and tonumber(times) >= upper then
        if upper > 1 then
            result['err'] = 6
        else
            result['err'] = 5
        end
        break
    end
    local flag = true
    local channel = data['channel']
    if channel then
        flag = false
        for i, v in ipairs(channel) do
            if v == ARGV[3] then
                flag = true
                break
            end
        end
    end
    if not flag then
        result['err'] = 7
        break
    end
    local flag2 = true
    local group = data['group']
    if group then
        flag2 = false
        for i, v in ipairs(group) do
            if v == ARGV[5] then
                flag2 = true
                break
            end
        end
    end
    if not flag2 then
        result['err'] = 8
        break
    end
    code['c'] = count + 1
    content = cjson.encode(code)
    redis.call('hset', KEYS[2], ARGV[2], content)
    redis.call('hincrby', ARGV[1], type, 1)
    result['type']=type
until true
return cjson.encode(result)
";
			}
		}
	}
}
