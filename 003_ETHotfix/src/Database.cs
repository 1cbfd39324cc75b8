/*
 * Maps role and legion data to Redis keys built from a guid and a field name, and moves DData
 * blobs in and out in batches. Role data lives in the USER store and legion data in the COMMON
 * store. Loads read the fixed auto-load key lists and rebuild a DData keyed by bare field names.
 */
using System.Collections.Generic;
using ETModel;

namespace ETHotfix
{
    public class Database
    {
        public static Database Instance = new Database();

        public async ETTask SetRoleDataAsync(string guid, DData data)
        {
            // Null or empty input writes nothing; any value that is not a DData is passed to the
            // save as a null entry at its key's position.
            if (data != null && data.Count > 0)
            {
                var count = data.Count;
                var keys = new string[count];
                var values = new DData[count];
                count = 0;
                foreach (var p in data)
                {
                    keys[count] = RedisConst.GenerateKey(guid, p.Key);
                    values[count] = p.Value as DData;
                    count++;
                }
                await Redis.USER.SaveDDataAsync(keys, values);
            }
        }

        public async ETTask ImportRoleDataAsync(string guid, DData data)
        {
            if (data != null && data.Count > 0)
            {
                var redKeys = new List<string>();
                foreach (var k in RedisConst.RoleAutoLoadKeys)
                {
                    redKeys.Add(RedisConst.GenerateKey(guid, k));
                }
                // All auto-load keys are deleted before saving, so fields missing from data are
                // gone afterwards, even when nothing gets saved.
                await Redis.USER.RemoveKeysAsync(redKeys);
                var keys = new List<string>();
                var values = new List<DData>();
                foreach (var p in data)
                {
                    // Only DData values are imported; other entries are skipped.
                    if (p.Value is DData v)
                    {
                        keys.Add(RedisConst.GenerateKey(guid, p.Key));
                        values.Add(v);
                    }
                }
                if (keys.Count > 0)
                {
                    await Redis.USER.SaveDDataAsync(keys.ToArray(), values.ToArray());
                }
            }
        }

        public async ETTask RemoveRoleDataAsync(string guid, string[] keys)
        {
            // A null keys array throws here; an empty one still issues a removal with no keys.
            var redkeys = new string[keys.Length];
            for (var i=0; i< keys.Length; i++)
            {
                redkeys[i] = RedisConst.GenerateKey(guid, keys[i]);
            }
            await Redis.USER.RemoveKeysAsync(redkeys);
        }

        public async ETTask<DData> LoadRoleDataAsync(string guid)
        {
            var keys = new string[RedisConst.RoleAutoLoadKeys.Length];
            for (var i = 0; i < keys.Length; i++)
            {
                keys[i] = RedisConst.GenerateKey(guid, RedisConst.RoleAutoLoadKeys[i]);
            }
            var ss = await Redis.USER.LoadDDatasAsync(keys);
            // The first auto-load key doubles as an existence marker: if it is missing, the role
            // counts as absent and null is returned, even when other keys hold data.
            if (ss[0] == null)
            {
                return null;
            }
            var ret = new DData(ss.Length);
            for (var i = 0; i < ss.Length; i++)
            {
                // Results are matched to field names by position, which relies on the load
                // returning one entry per key in request order.
                ret[RedisConst.RoleAutoLoadKeys[i]] = ss[i];
            }
            return ret;
        }

        public async ETTask<DData> LoadLegionDataAsync(string guid)
        {
            var keys = new string[RedisConst.LegionAutoLoadKeys.Length];
            for (var i = 0; i < keys.Length; i++)
            {
                keys[i] = RedisConst.GenerateKey(guid, RedisConst.LegionAutoLoadKeys[i]);
            }
            var ss = await Redis.COMMON.LoadDDatasAsync(keys);
            // Legions follow the same existence rule, using the first legion auto-load key.
            if (ss[0] == null)
            {
                return null;
            }
            var ret = new DData(ss.Length);
            for (var i = 0; i < ss.Length; i++)
            {
                ret[RedisConst.LegionAutoLoadKeys[i]] = ss[i];
            }
            return ret;
        }
    }
}
