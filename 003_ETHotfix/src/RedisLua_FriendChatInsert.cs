/*
 * Redis script that bumps one friend's chat version, appends the message, keeps only the newest 20
 * and returns the new version.
 */
using ETModel;

namespace ETHotfix
{
    /// <summary>
    /// 好友聊天插入
    /// </summary>
    [RedisLua]
    public class RedisLua_FriendChatInsert : ARedisLua
    {
        /// <summary>
        /// At version 20 an insert returns 21, while the list still holds only 20 messages.
        /// </summary>
        protected override string LuaBody => @"
local versionkey = ARGV[1]..':fcv'
local friendkey = ARGV[1]..':fc:'..ARGV[2]
local version = redis.call('hincrby', versionkey, ARGV[2], 1)
redis.call('rpush', friendkey, ARGV[3])
redis.call('ltrim', friendkey, -20, -1)
return version
";
    }
}
