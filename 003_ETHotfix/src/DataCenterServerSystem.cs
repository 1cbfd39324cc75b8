/*
 * Keeps a two-way name registry in the GLOBAL Redis store using the hashes name2guid and
 * guid2name. Lua scripts change both hashes in one atomic call, so a name is claimed for at most
 * one guid. CMD_G2D_SET_NAME and CMD_G2D_QUERY_NAME serve the gate's set and lookup requests.
 */
using ETModel;

namespace ETHotfix
{
    public static class DataCenterServerSystem
    {
        /// <summary>
        /// Order matters: the scripts use KEYS[1] as name2guid and KEYS[2] as guid2name.
        /// </summary>
        private static readonly string[] lua_NameKeys = { "name2guid", "guid2name" };

        /// <summary> 玩家设置名称 </summary>
        public static async ETTask<DData> CMD_G2D_SET_NAME(this DataCenterServerComponent self, DData args)
        {
            // Calls TrySetName with delete left false; false means the name already belongs to
            // someone.
            if (await self.TrySetName(args.QueryString("guid"), args.QueryString("name")))
            {
                return ResponseUtil.Success;
            }
            return ResponseUtil.CommonError("Name_Repeat");
        }

        /// <summary> 玩家查询昵称/uid </summary>
        public static async ETTask<DData> CMD_G2D_QUERY_NAME(this DataCenterServerComponent self, DData args)
        {
            // A name takes priority over a guid; with neither present the request fails with
            // "Data_Error".
            var name = args.QueryString("name");
            if (!string.IsNullOrEmpty(name))
            {
                string guid = await self.GetGuidByName(name);
                return new DData("result", guid);
            }

            var guid2 = args.QueryString("guid");
            if (!string.IsNullOrEmpty(guid2))
            {
                var name2 = await self.GetNameByGuid(guid2);
                return new DData("result", name2);
            }
            return ResponseUtil.CommonError("Data_Error");
        }

        /// <summary>
        /// Both scripts return 0 on success and 1 when the name is taken; delete picks the script
        /// that also frees the guid's previous name.
        /// </summary>
        public static async ETTask<bool> TrySetName(this DataCenterServerComponent self, string guid, string name, bool delete = false)
        {
            if (delete)
            {
                return (await Redis.GLOBAL.SafeEvalAsIntAsync("RedisLua_SetName", lua_NameKeys, new[] { name, guid })) == 0L;
            }
            else
            {
                return (await Redis.GLOBAL.SafeEvalAsIntAsync("RedisLua_SetName2", lua_NameKeys, new[] { name, guid })) == 0L;
            }
        }

        public static ETTask<string> GetNameByGuid(this DataCenterServerComponent self, string guid)
        {
            return Redis.GetNameByGuid(guid);
        }

        public static ETTask<string> GetGuidByName(this DataCenterServerComponent self, string name)
        {
            return Redis.GetGuidByName(name);
        }
    }

    /// <summary>
    /// hsetnx claims the name, or returns 1 with nothing changed when it is taken. It then reads
    /// the guid's old name, points the guid at the new name and deletes the old name. Example: g
    /// owns "A" and is renamed "B": B→g and g→B are stored, and A is freed.
    /// </summary>
    [RedisLua]
    public class RedisLua_SetName : ARedisLua
    {
        protected override string LuaBody => @"
local result = redis.call('hsetnx', KEYS[1], ARGV[1], ARGV[2])
if result == 0 then
    return 1
end
local exist = redis.call('hget', KEYS[2], ARGV[2])
redis.call('hset', KEYS[2], ARGV[2], ARGV[1])
if exist then
    redis.call('hdel', KEYS[1], exist)
end
return 0
";
    }

    /// <summary>
    /// Claims the name and points the guid at it, but leaves any previous name of the guid in
    /// name2guid.
    /// </summary>
    [RedisLua]
    public class RedisLua_SetName2 : ARedisLua
    {
        protected override string LuaBody => @"
local result = redis.call('hsetnx', KEYS[1], ARGV[1], ARGV[2])
if result == 0 then
    return 1
end
redis.call('hset', KEYS[2], ARGV[2], ARGV[1])
return 0
";
    }
}
