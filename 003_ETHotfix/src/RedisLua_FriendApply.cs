/*
 * Redis script that stores ARGV[3] for ARGV[2] in ARGV[1]'s application hash. It refuses with a
 * negative code when they are already friends, the friend list is full, an application exists,
 * ARGV[2] is blacklisted or the application list is full.
 */
using ETModel;

namespace ETHotfix
{
    /// <summary>
    /// 好友申请
    /// </summary>
    [RedisLua]
    public class RedisLua_FriendApply : ARedisLua
    {
        public readonly static string[] KEYS = new string[] { 40.ToString(), 60.ToString() };
        /// <summary>
        /// On success it returns the new pending count: with a limit of 60 and 59 pending, it
        /// stores the entry and returns 60.
        /// </summary>
        protected override string LuaBody => @"
local friendkey = ARGV[1]..':fri'
if redis.call('hexists', friendkey, ARGV[2]) == 1 then
    return -1
end
local upper = tonumber(KEYS[1])
if redis.call('hlen', friendkey) >= upper then
    return -2
end
local applykey = ARGV[1]..':b:fa'
if redis.call('hexists', applykey, ARGV[2]) == 1 then
    return -3
end
local blackkey = ARGV[1]..':b:fb'
if redis.call('hexists', blackkey, ARGV[2]) == 1 then
    return -4
end
local limit = tonumber(KEYS[2])
local count = redis.call('hlen', applykey)
if count >= limit then
    return -5
end
redis.call('hset', applykey, ARGV[2], ARGV[3])
return count + 1
";
    }
}
