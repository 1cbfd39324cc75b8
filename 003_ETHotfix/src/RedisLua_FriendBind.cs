/*
 * Redis script that adds ARGV[2] to ARGV[1]'s friend hash with value ARGV[3], unless ARGV[2] is
 * already a friend (-1), the list is full (-2) or ARGV[2] is blacklisted (-3).
 */
using ETModel;

namespace ETHotfix
{
    /// <summary>
    /// 直接添加好友---单方删除后，若删除方向再次添加，需要走 RedisLua_FriendApply
    /// </summary>
    [RedisLua]
    public class RedisLua_FriendBind : ARedisLua
    {
        public readonly static string[] KEYS = new string[] { 40.ToString() };
        /// <summary>
        /// On success it also deletes any application entry for ARGV[2], returning 1 if one existed
        /// and 0 otherwise.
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
local blackkey = ARGV[1]..':b:fb'
if redis.call('hexists', blackkey, ARGV[2]) == 1 then
    return -3
end
redis.call('hset', friendkey, ARGV[2], ARGV[3])
local applykey = ARGV[1]..':b:fa'
if redis.call('hdel', applykey, ARGV[2]) > 0 then
    return 1
end
return 0
";
    }
}
