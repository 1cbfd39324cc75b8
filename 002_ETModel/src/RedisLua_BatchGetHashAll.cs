/*
 * Lua script that returns, as JSON, the HGETALL reply for each ARGV key that exists, keyed by
 * name.
 */
using ServiceStack;

namespace ETModel
{
    [RedisLua]
    public class RedisLua_BatchGetHashAll : ARedisLua
    {
        protected override string LuaBody => @"
local results = {}
for k, v in ipairs(ARGV) do
    if redis.call('exists', v) == 1 then
        results[v]=redis.call('hgetall', v)
    end
end
return cjson.encode(results)
";
    }
}
