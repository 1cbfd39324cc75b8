/*
 * Defines the Redis Lua script behind dist login checks. It returns 101 when the dist record is
 * missing, and the record's state when that state is not 1. It returns 100 when the account has
 * already logged into that dist, 102 when registrations have reached the limit, and 100 otherwise.
 */
using ETModel;

namespace ETHotfix
{
    [RedisLua]
    public class RedisLua_DistCheckLogin: ARedisLua
    {
        public const int CODE_SUCC = 100;       //成功
        public const int CODE_NOT_EXIST = 101;  //分服不存在(使用历史分服)
        public const int CODE_FULL = 102;       //分服已满(申请新的分服)
        //联合所有检测
        protected override string LuaBody => @"
local content = redis.call('hget', KEYS[1], ARGV[2])
if not content then
    return 101
end
local dist = cjson.decode(content)
local state = tonumber(dist['s'])
if state ~= 1 then
    return state
end
local login = redis.call('hget', ARGV[1], ARGV[2])
if login then
    return 100
end
local register = dist['r'] or 0
local limit = tonumber(dist['l'] or 0)
if limit <= 0 then
    limit = tonumber(ARGV[3])
end
if limit <= register then
    return 102
end
return 100
";
    }
}
