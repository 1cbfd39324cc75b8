/*
 * Redis script that adds ARGV[2] to ARGV[1]'s blacklist hash and removes its application entry.
 */
using ETModel;

namespace ETHotfix
{
    [RedisLua]
    public class RedisLua_FriendBlack : ARedisLua
    {
        public readonly static string[] KEYS = new string[] { 99.ToString() };
        /// <summary>
        /// Returns 0 both when ARGV[2] is already listed and when it is added with no application
        /// removed, 1 when one was removed, and -1 when the list is full.
        /// </summary>
        protected override string LuaBody => @"
local blackkey = ARGV[1]..':b:fb'
if redis.call('hexists', blackkey, ARGV[2]) == 1 then
    return 0
end
local limit = tonumber(KEYS[1])
if redis.call('hlen', blackkey) >= limit then
    return -1
end
redis.call('hset', blackkey, ARGV[2], ARGV[3])
local applykey = ARGV[1]..':b:fa'
if redis.call('hdel', applykey, ARGV[2]) > 0 then
    return 1
end
return 0
";
    }
}
