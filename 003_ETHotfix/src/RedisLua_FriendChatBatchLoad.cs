/*
 * Redis script that, for each friend id in the JSON object ARGV[2], returns its current chat
 * version and, when the client's version is behind, the newest missing messages.
 */
using ETModel;

namespace ETHotfix
{
    /// <summary>
    /// 好友聊天批量加载
    /// </summary>
    [RedisLua]
    public class RedisLua_FriendChatBatchLoad : ARedisLua
    {
        /// <summary>
        /// Ids with no stored version are left out; with version 25 and a client at 22, the last 3
        /// messages come back, and the insert script's trim to 20 caps any list.
        /// </summary>
        protected override string LuaBody => @"
local versionkey = ARGV[1]..':fcv'
local friends = cjson.decode(ARGV[2])

local table = {}
for k,v in pairs(friends) do
    local version = redis.call('hget', versionkey, k)
    if not version then
        table[k] = nil
    else
        local friendkey = ARGV[1]..':fc:'..k
        local currVersion = tonumber(version)
        local reqVersion  = tonumber(v)
        local data = {}
        data['version'] = currVersion
        if reqVersion < currVersion then
            local count = currVersion - reqVersion
            local list = redis.call('lrange', friendkey, -count, -1)
            data['list'] = list
        end
        table[k] = data
    end
end
return cjson.encode(table)
";
    }
}
