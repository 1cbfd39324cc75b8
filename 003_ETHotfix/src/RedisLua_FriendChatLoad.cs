/*
 * Redis script that returns nil when the friend has no chat version; otherwise it returns JSON
 * with the current version and, if the client is behind, the missing messages.
 */
using ETModel;

namespace ETHotfix
{
    /// <summary>
    /// 好友聊天加载
    /// </summary>
    [RedisLua]
    public class RedisLua_FriendChatLoad : ARedisLua
    {
        /// <summary>
        /// A client at 7 against version 10 gets the last 3 messages; a client at or past the
        /// version gets only the version.
        /// </summary>
        protected override string LuaBody => @"
local versionkey = ARGV[1]..':fcv'
local friendkey = ARGV[1]..':fc:'..ARGV[2]
local version = redis.call('hget', versionkey, ARGV[2])
if not version then
    return nil
end

local table = {}
local currVersion = tonumber(version)
local reqVersion  = tonumber(ARGV[3])
if reqVersion >= currVersion then
    table['version'] = currVersion
    return cjson.encode(table)
end
local count = currVersion - reqVersion
local list = redis.call('lrange', friendkey, -count, -1)
table['list'] = list
table['version'] = currVersion
return cjson.encode(table)
";
    }
}
