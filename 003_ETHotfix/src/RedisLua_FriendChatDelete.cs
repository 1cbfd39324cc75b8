/*
 * Redis script that removes one friend's chat version field and message list, always returning 0.
 */
using ETModel;

namespace ETHotfix
{
    /// <summary>
    /// 好友聊天删除
    /// </summary>
    [RedisLua]
    public class RedisLua_FriendChatDelete : ARedisLua
    {
        protected override string LuaBody => @"
local versionkey = ARGV[1]..':fcv'
local friendkey = ARGV[1]..':fc:'..ARGV[2]
redis.call('hdel', versionkey, ARGV[2])
redis.call('del', friendkey)
return 0
";
    }
}
