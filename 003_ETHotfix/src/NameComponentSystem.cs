/*
 * Hands out numeric values from an in-memory pool, and maps names and legions to guids and back
 * through Redis hashes. The pool holds each integer from 1000 up to Size that is not in the Redis
 * set at HASH_KEY, and Size itself is stored at SIZE_KEY. PopValue takes a value from the pool and
 * records it in that set, keeping it in Dirties if the write fails. It then grows the pool by
 * STEP_SIZE once fewer than MIN_POOL_SIZE values remain. Init must restore the pool before values
 * are taken, and Unload writes Size and Dirties back to Redis.
 */
using ETModel;
using System;
using System.Collections.Generic;
using System.Linq;

namespace ETHotfix
{
    public static class NameComponentSystem
    {
        private const string HASH_KEY = "Name:s";
        private const string SIZE_KEY = "Name:v";
        private const int STEP_SIZE = 2000;
        private const int MIN_POOL_SIZE = 2000;
        private const int INIT_POOL_SIZE = 10000;

        public static ETTask Init(this NameComponent self)
        {
            return self.Restore();
        }

        private static async ETTask Restore(this NameComponent self)
        {
            // The stored size is deserialized as a string and parsed; if the key is missing, Size
            // keeps its current value.
            string sValue = await Redis.COMMON.GetValueAsync(SIZE_KEY);
            if (!string.IsNullOrEmpty(sValue))
            {
                self.Size = int.Parse(Redis.Deserialize<string>(sValue));
            }
            // A zero size, from a missing key or a stored 0, falls back to INIT_POOL_SIZE; for
            // example, 10000 gives a pool of 1000 to 9999 minus the values already used.
            if (self.Size == 0)
            {
                self.Size = INIT_POOL_SIZE;
            }
            NameComponent _self = self;
            // Values already handed out are read from the Redis set and kept out of the pool.
            var excludes = await Redis.COMMON.GetAllItemsFromSetAsync(HASH_KEY);
            _self.Restore(excludes);
        }

        /// <summary>
        /// These key pairs are passed to the Lua scripts and are the same hash names that the
        /// lookup methods below read; legions use their own pair.
        /// </summary>
        private static string[] lua_NameKeys = new string[2] { "name2guid", "guid2name" };
        private static string[] lua_LegionKeys = new string[2] { "legion2guid", "guid2legion" };

        private static void Restore(this NameComponent self, HashSet<string> excludes)
        {
            // Values below 1000 are never pooled, and each number is checked against the set by
            // its decimal text.
            for (int v = 1000; v < self.Size; ++v)
            {
                string s = v.ToString();
                if (!excludes.Contains(s))
                {
                    self.Datas.Add(v);
                }
            }
        }

        public static void Fill(this NameComponent self)
        {
            // A refill starts only when fewer than MIN_POOL_SIZE values remain.
            if (self.Datas.Count < MIN_POOL_SIZE)
            {
                self.DoFill().Coroutine();
            }
        }

        private static async ETVoid DoFill(this NameComponent self)
        {
            // Size grows and the new values enter the pool before the first await, so a second
            // Fill right after sees the larger pool and does not grow it again. For example, Size
            // 10000 becomes 12000 and values 10000 to 11999 are added; then the new Size is
            // written to Redis.
            int from = self.Size;
            self.Size += STEP_SIZE;
            for (int v = from; v < self.Size; ++v)
            {
                self.Datas.Add(v);
            }
            await Redis.COMMON.SafeSetValueAsync(SIZE_KEY, self.Size.ToString());
        }

        public static void AddValue(this NameComponent self, string value)
        {
            self.DoAddValue(value).Coroutine();
        }

        private static async ETVoid DoAddValue(this NameComponent self, string value)
        {
            // The caller does not await this write; if it fails, the value stays in Dirties so
            // that Save sends it again with the rest.
            try
            {
                await Redis.COMMON.SafeAddItemToSetAsync(HASH_KEY, value);
            }
            catch (Exception e)
            {
                self.Dirties.Add(value);
                Log.Error(e);
            }
        }

        public static ETTask Unload(this NameComponent self)
        {
            return self.Save();
        }

        public static async ETTask Save(this NameComponent self)
        {
            // Size is written only when positive, and dirty values go to Redis as one batch.
            if (self.Size > 0)
            {
                await Redis.COMMON.SafeSetValueAsync(SIZE_KEY, self.Size.ToString());
            }
            if (self.Dirties.Count > 0)
            {
                await Redis.COMMON.SafeAddRangeToSetAsync(HASH_KEY, self.Dirties.ToList());
            }
        }

        public static List<int> GetValues(this NameComponent self, int count = 10)
        {
            // The count is capped at the pool size, so an empty pool asks for zero values.
            return RandomX.I.SelectItems(self.Datas, Math.Min(count, self.Datas.Count));
        }

        public static int PopValue(this NameComponent self)
        {
            // A random pooled value is taken out, marked as used in Redis, and the pool is topped
            // up if needed.
            int index = RandomX.I.Next(self.Datas.Count);
            int value = self.Datas[index];
            self.Datas.RemoveAt(index);
            self.AddValue(value.ToString());
            self.Fill();
            return value;
        }

        public static void PopValue(this NameComponent self, int value)
        {
            // Only a value still in the pool is recorded and triggers a refill; an absent value
            // changes nothing.
            if (self.Datas.Remove(value))
            {
                self.AddValue(value.ToString());
                self.Fill();
            }
        }

        public static async ETTask<bool> TrySetName(this NameComponent self, string guid, string name, bool delete = false)
        {
            long ret;
            if (delete)
            {
                // The delete flag only chooses which script runs, and a result of 0 is treated as
                // success.
                ret = await Redis.COMMON.SafeEvalAsIntAsync("RedisLua_SetName", lua_NameKeys, new string[] { name, guid });
            }
            else
            {
                ret = await Redis.COMMON.SafeEvalAsIntAsync("RedisLua_SetName2", lua_NameKeys, new string[] { name, guid });
            }
            // On success, the name's pooled value, if PlayerHelper finds one, is removed so
            // GetValues no longer offers it, and the name is reported through TA.
            if (ret == 0)
            {
                string v = SingleComponent<PlayerHelper>.Instance.GetNameValue(name);
                if (!string.IsNullOrEmpty(v))
                {
                    self.PopValue(int.Parse(v));
                }
                TA.SetName(guid, name);
            }
            return ret == 0;
        }

        public static ETTask<string> GetNameByGuid(this NameComponent self, string guid)
        {
            return Redis.COMMON.GetHashAsync("guid2name", guid);
        }

        public static ETTask<List<string>> GetNamesByGuid(this NameComponent self, string[] guids)
        {
            return Redis.COMMON.GetMultiHashAsync("guid2name", guids);
        }

        public static ETTask<string> GetGuidByName(this NameComponent self, string name)
        {
            return Redis.COMMON.GetHashAsync("name2guid", name);
        }

        public static ETTask<List<string>> GetGuidsByName(this NameComponent self, string[] names)
        {
            return Redis.COMMON.GetMultiHashAsync("name2guid", names);
        }

        public static async ETTask<bool> TrySetLegion(this NameComponent self, string guid, string legion, bool delete = false)
        {
            long ret;
            if (delete)
            {
                ret = await Redis.COMMON.SafeEvalAsIntAsync("RedisLua_SetName", lua_LegionKeys, new string[] { legion, guid });
            }
            else
            {
                ret = await Redis.COMMON.SafeEvalAsIntAsync("RedisLua_SetName2", lua_LegionKeys, new string[] { legion, guid });
            }
            // Uses the same script pattern as TrySetName, but with the legion keys and without
            // updating the pool or TA.
            return ret == 0;
        }

        public static ETTask<string> GetLegionByGuid(this NameComponent self, string guid)
        {
            return Redis.COMMON.GetHashAsync("guid2legion", guid);
        }

        public static ETTask<List<string>> GetLegionsByGuid(this NameComponent self, string[] guids)
        {
            return Redis.COMMON.GetMultiHashAsync("guid2legion", guids);
        }

        public static ETTask<string> GetGuidByLegion(this NameComponent self, string legion)
        {
            return Redis.COMMON.GetHashAsync("legion2guid", legion);
        }

        public static ETTask<List<string>> GetGuidsByLegion(this NameComponent self, string[] legions)
        {
            return Redis.COMMON.GetMultiHashAsync("legion2guid", legions);
        }

        public static async ETTask<DData> CMD_GET_RANDOM_NAME(this NameComponent self)
        {
            // Offers up to ten pooled values under the key v.
            var names = self.GetValues();
            return new DData("v", names);
        }
    }
}
