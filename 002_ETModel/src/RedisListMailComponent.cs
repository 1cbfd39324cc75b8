/*
 * Stores each mailbox's mail as a capped Redis list plus a version counter, and runs every
 * operation as one of the Lua scripts defined here, so the counter and the list change together. A
 * write appends contents, raises the counter by the number appended and trims the list to the
 * newest Capacity entries, so the counter is always the index of the newest mail and indices start
 * at 1. The single-item scripts take Type and Capacity as KEYS and the list key, version hash and
 * index as ARGV, while the multi-item scripts take all four as KEYS and the indices as ARGV.
 * Reads, updates and deletes turn an index into a negative list offset from the current version
 * and ignore indices outside the retained window. Deletion blanks a slot rather than removing it,
 * so later offsets stay valid.
 */
using System.Collections.Generic;

namespace ETModel
{
    [RedisLua]
    public class RedisLua_SetListMail : ARedisLua
    {
        protected override string LuaBody
        {
            get
            {
                // Example with capacity 3, version 5 and two contents: hincrby makes the version
                // 7, rpush appends both so they get indices 6 and 7, and ltrim -3..-1 keeps only
                // indices 5 to 7. The new version is returned, and the C# write methods pass it on
                // to callers.
                return @"
local count = table.getn(ARGV)
local version = redis.call('hincrby', KEYS[2], KEYS[3], count)
redis.call('rpush', KEYS[1], unpack(ARGV))
local trimNum = tonumber(KEYS[4])
redis.call('ltrim', KEYS[1], -trimNum, -1)
return version
";
            }
        }
    }

    [RedisLua]
    public class RedisLua_ReadListMail : ARedisLua
    {
        protected override string LuaBody
        {
            get
            {
                // Returns '' when the mailbox has no version, the index is not in 1..version, or
                // the mail was trimmed. The offset index - version - 1 maps the newest mail to -1.
                // With version 10 and capacity 5, index 6 gives -5 and is read, while index 5
                // gives -6, and -6 + 5 < 0 puts it past the window.
                return @"
local version = redis.call('hget', ARGV[2], KEYS[1])
if not version then
    return ''
end

version = tonumber(version)
local index  = tonumber(ARGV[3])
if index <= 0 or index > version then
    return ''
end
index = index - version - 1
if index + tonumber(KEYS[2]) < 0 then
    return ''
end
return redis.call('lindex', ARGV[1], index)
";
            }
        }
    }

    [RedisLua]
    public class RedisLua_ReadMultiListMail : ARedisLua
    {
        protected override string LuaBody
        {
            get
            {
                // Here the list key, version hash, field and capacity arrive as KEYS and every
                // ARGV entry is an index. The result has one slot per requested index, holding ''
                // where the mailbox has no version or the offset falls outside the last capacity
                // entries.
                return @"
local table = {}
local version = redis.call('hget', KEYS[2], KEYS[3])
if version then
    version = tonumber(version)
    local total = tonumber(KEYS[4])
    for k,v in ipairs(ARGV) do
        local index = tonumber(v) - tonumber(version) - 1
        if (index < 0) and (total + index >= 0) then
            table[k] = redis.call('lindex', KEYS[1], index)
        else
            table[k] = ''
        end
    end
else
    for k,v in ipairs(ARGV) do
        table[k] = ''
    end
end
return table
";
            }
        }
    }

    [RedisLua]
    public class RedisLua_LoadListMail : ARedisLua
    {
        protected override string LuaBody
        {
            get
            {
                // Returns nil when the mailbox has no version. Otherwise the JSON holds the
                // current version and, if the requested version is behind, the newest currVersion
                // - reqVersion entries: with version 10 and fromVer 7 that is lrange -3 -1,
                // indices 8 to 10. A gap larger than the list makes Redis start at the list head,
                // so at most the retained entries come back.
                return @"
local table = {}
local version = redis.call('hget', ARGV[2], KEYS[1])
if not version then
    return nil
end

local currVersion = tonumber(version)
local reqVersion  = tonumber(ARGV[3])
if reqVersion >= currVersion then
    table['version'] = currVersion
    return cjson.encode(table)
end
local count = currVersion - reqVersion
local list = redis.call('lrange', ARGV[1], -count, -1)
table['list'] = list
table['version'] = currVersion
return cjson.encode(table)
";
            }
        }
    }

    [RedisLua]
    public class RedisLua_DeleteListMail : ARedisLua
    {
        protected override string LuaBody
        {
            get
            {
                // Returns 1 only when the index maps into the retained window, and then overwrites
                // the slot with '' instead of removing it, because a removal would shift the
                // offsets every other script derives from the version. An index above the version
                // gives offset >= 0 and returns 0.
                return @"
local version = redis.call('hget', ARGV[2], KEYS[1])
if not version then
    return 0
end
local index =  tonumber(ARGV[3]) - tonumber(version) - 1
if index >= 0 then
    return 0
end
local total = tonumber(KEYS[2])
if total + index < 0 then
    return 0
end
redis.call('lset', ARGV[1], index, '')
return 1
";
            }
        }
    }

    [RedisLua]
    public class RedisLua_DeleteMultiListMail : ARedisLua
    {
        protected override string LuaBody
        {
            get
            {
                // Blanks each index that falls inside the window and skips the rest without error;
                // returns 1 whenever the mailbox has a version, even if no index matched.
                return @"
local version = redis.call('hget', KEYS[2], KEYS[3])
if not version then
    return 0
end
version = tonumber(version)
local total = tonumber(KEYS[4])
for k,v in ipairs(ARGV) do
    local index = tonumber(v) - tonumber(version) - 1
    if (index < 0) and (total + index >= 0) then
        redis.call('lset', KEYS[1], index, '')
    end
end
return 1
";
            }
        }
    }

    [RedisLua]
    public class RedisLua_UpdateListMail : ARedisLua
    {
        protected override string LuaBody
        {
            get
            {
                // Uses the same offset and window checks as the delete script but writes ARGV[4]
                // into the slot; returns 0 for an out-of-range index, 1 after the write.
                return @"
local version = redis.call('hget', ARGV[2], KEYS[1])
if not version then
    return 0
end
local index =  tonumber(ARGV[3]) - tonumber(version) - 1
if index >= 0 then
    return 0
end
local total = tonumber(KEYS[2])
if total + index < 0 then
    return 0
end
redis.call('lset', ARGV[1], index, ARGV[4])
return 1
";
            }
        }
    }

    [RedisLua]
    public class RedisLua_UpdateMultiListMail : ARedisLua
    {
        protected override string LuaBody
        {
            get
            {
                // ARGV is read in steps of 2 as index/content pairs, ARGV[i] being the index and
                // ARGV[i + 1] its new content; pairs outside the window are skipped.
                return @"
local version = redis.call('hget', KEYS[2], KEYS[3])
if not version then
    return 0
end
version = tonumber(version)
local total = tonumber(KEYS[4])
local count = table.getn(ARGV)
for i = 1, count, 2 do
    local index = tonumber(ARGV[i]) - version - 1
    if (index < 0) and (total + index >= 0) then
        redis.call('lset', KEYS[1], index, ARGV[i + 1])
    end
end
";
            }
        }
    }

    [RedisLua]
    public class RedisLua_ContainsListMail : ARedisLua
    {
        protected override string LuaBody
        {
            get
            {
                // Returns 1 when the index is in 1..version and fewer than capacity mails were
                // written after it, so it is still in the trimmed list; with version 10 and
                // capacity 5, indices 6 to 10 qualify. A slot blanked by delete still counts as
                // contained.
                return @"
local version = redis.call('hget', ARGV[2], KEYS[1])
if not version then
    return 0
end

version = tonumber(version)
local index  = tonumber(ARGV[3])
if index <= 0 or index > version then
    return 0
end
if (version - index) < tonumber(KEYS[2]) then
    return 1
end
return 0
";
            }
        }
    }


    /// <summary>
    /// Gets each mailbox's list key and version hash from the inherited GetHashId and
    /// GetVersionHash. Each method builds the KEYS/ARGV layout its script expects and evaluates the
    /// script by name; the sync and async variants build identical arrays.
    /// </summary>
    public class RedisListMailComponent : RedisMailBox
    {
        /// <summary>
        /// Kept as a string because it only ever goes to Redis as a key, where the scripts read it
        /// with tonumber.
        /// </summary>
        public string Capacity;

        /// <summary>
        /// Fixed {Type, Capacity} KEYS for single-item reads; those scripts expect the list key and
        /// version hash in ARGV instead.
        /// </summary>
        private string[] lua_ReadKeys;
        /// <summary>
        /// Same contents as lua_ReadKeys, used by single-item delete and update.
        /// </summary>
        private string[] lua_WriteKeys;

        /// <summary>
        /// Must run before any other method, because Capacity and both key arrays are built here;
        /// capacity is the number of newest mails the list keeps.
        /// </summary>
        public void Awake(string dbType, string mailType, int capacity)
        {
            this.DBType = dbType;
            this.Type = mailType;
            this.Capacity = capacity.ToString();

            this.lua_ReadKeys = new string[] { this.Type, this.Capacity };
            this.lua_WriteKeys = new string[] { this.Type, this.Capacity };
        }

        public override async ETTask<long> WriteAsync(string mailbox, string content)
        {
            // Key order must match the write script: list key, version hash, hash field, capacity.
            string[] keys = new string[] { this.GetHashId(mailbox), GetVersionHash(mailbox), this.Type, this.Capacity };
            string[] args = new string[] { content };
            return await this.Redis.EvalAsIntAsync("RedisLua_SetListMail", keys, args);
        }

        /// <summary>
        /// All contents are appended in one script run, so they get consecutive indices ending at
        /// the returned version.
        /// </summary>
        public override async ETTask<long> WriteMultiAsync(string mailbox, string[] contents)
        {
            string[] keys = new string[] { this.GetHashId(mailbox), GetVersionHash(mailbox), this.Type, this.Capacity };
            return await this.Redis.EvalAsIntAsync("RedisLua_SetListMail", keys, contents);
        }

        public override async ETTask<bool> ContainsAsync(string mailbox, string index)
        {
            string[] args = new string[] { this.GetHashId(mailbox), GetVersionHash(mailbox), index };
            var value = await this.Redis.EvalAsIntAsync("RedisLua_ContainsListMail", this.lua_ReadKeys, args);
            return value == 1;
        }

        /// <summary>
        /// Returns '' for a missing, trimmed or deleted index alike, so callers cannot tell those
        /// cases apart.
        /// </summary>
        public override async ETTask<string> ReadAsync(string mailbox, string index)
        {
            string[] args = new string[] { this.GetHashId(mailbox), GetVersionHash(mailbox), index };
            return await this.Redis.EvalAsStringAsync("RedisLua_ReadListMail", this.lua_ReadKeys, args);
        }

        /// <summary>
        /// The returned list lines up with the requested one: each position holds the mail for the
        /// index at the same position, or ''.
        /// </summary>
        public override async ETTask<List<string>> ReadMultiAsync(string mailbox, string[] list)
        {
            string[] keys = new string[] { this.GetHashId(mailbox), GetVersionHash(mailbox), this.Type, this.Capacity };
            return await this.Redis.EvalAsListAsync("RedisLua_ReadMultiListMail", keys, list);
        }

        /// <summary>
        /// Returns the mails newer than fromVer, keyed by their index as text, plus the current
        /// version; fromVer 0 asks for everything still retained.
        /// </summary>
        public override async ETTask<RedisMailData> ReadRangeAsync(string mailbox, long fromVer)
        {
            string[] args = new string[] { this.GetHashId(mailbox), GetVersionHash(mailbox), fromVer.ToString() };
            string text = await this.Redis.EvalAsStringAsync("RedisLua_LoadListMail", this.lua_ReadKeys, args);
            RedisMailData data = this.Restore(text);
            return data;
        }

        /// <summary>
        /// The script ignores out-of-window indices, and its 0/1 result is dropped here.
        /// </summary>
        public override async ETTask DeleteAsync(string mailbox, string index)
        {
            string[] args = new string[] { this.GetHashId(mailbox), GetVersionHash(mailbox), index };
            await this.Redis.EvalAsIntAsync("RedisLua_DeleteListMail", this.lua_WriteKeys, args);
        }

        public override async ETTask DeleteMultiAsync(string mailbox, string[] list)
        {
            // Skips the Redis call for null or empty input.
            if (list != null && list.Length > 0)
            {
                string[] keys = new string[] { this.GetHashId(mailbox), GetVersionHash(mailbox), this.Type, this.Capacity };
                await this.Redis.EvalAsIntAsync("RedisLua_DeleteMultiListMail", keys, list);
            }
        }

        public override async ETTask UpdateAsync(string mailbox, string index, string content)
        {
            string[] args = new string[] { this.GetHashId(mailbox), GetVersionHash(mailbox), index, content };
            await this.Redis.EvalAsIntAsync("RedisLua_UpdateListMail", this.lua_WriteKeys, args);
        }

        public override async ETTask UpdateMultiAsync(string mailbox, Dictionary<string, string> pairs)
        {
            if (pairs != null && pairs.Count > 0)
            {
                // Flattens the dictionary into index, content, index, content order for the
                // script's pairwise loop; dictionary keys keep the indices unique.
                int i = 0;
                string[] args = new string[pairs.Count * 2];
                foreach (KeyValuePair<string, string> kv in pairs)
                {
                    args[i++] = kv.Key;
                    args[i++] = kv.Value;
                }

                string[] keys = new string[] { this.GetHashId(mailbox), GetVersionHash(mailbox), this.Type, this.Capacity };
                await this.Redis.EvalAsIntAsync("RedisLua_UpdateMultiListMail", keys, args);
            }
        }

        /// <summary>
        /// Synchronous twin of WriteAsync; returns the new version.
        /// </summary>
        public override long Write(string mailbox, string content)
        {
            string[] keys = new string[] { this.GetHashId(mailbox), GetVersionHash(mailbox), this.Type, this.Capacity };
            string[] args = new string[] { content };
            long version = this.Redis.EvalAsInt("RedisLua_SetListMail", keys, args);
            return version;
        }

        public override long WriteMulti(string mailbox, string[] contents)
        {
            string[] keys = new string[] { this.GetHashId(mailbox), GetVersionHash(mailbox), this.Type, this.Capacity };
            long version = this.Redis.EvalAsInt("RedisLua_SetListMail", keys, contents);
            return version;
        }

        public override bool Contains(string mailbox, string index)
        {
            string[] args = new string[] { this.GetHashId(mailbox), GetVersionHash(mailbox), index };
            var value = this.Redis.EvalAsInt("RedisLua_ContainsListMail", this.lua_ReadKeys, args);
            return value == 1;
        }

        public override string Read(string mailbox, string index)
        {
            string[] args = new string[] { this.GetHashId(mailbox), GetVersionHash(mailbox), index };
            return this.Redis.EvalAsString("RedisLua_ReadListMail", this.lua_ReadKeys, args);
        }

        public override List<string> ReadMulti(string mailbox, string[] list)
        {
            string[] keys = new string[] { this.GetHashId(mailbox), GetVersionHash(mailbox), this.Type, this.Capacity };
            return this.Redis.EvalAsList("RedisLua_ReadMultiListMail", keys, list);
        }

        public override RedisMailData ReadRange(string mailbox, long fromVer)
        {
            string[] args = new string[] { this.GetHashId(mailbox), GetVersionHash(mailbox), fromVer.ToString() };
            var text = this.Redis.EvalAsString("RedisLua_LoadListMail", this.lua_ReadKeys, args);
            var data = this.Restore(text);
            return data;
        }

        public override void Delete(string mailbox, string index)
        {
            string[] args = new string[] { this.GetHashId(mailbox), GetVersionHash(mailbox), index };
            this.Redis.EvalAsInt("RedisLua_DeleteListMail", this.lua_WriteKeys, args);
        }

        /// <summary>
        /// Like DeleteMultiAsync, does nothing for a null or empty list.
        /// </summary>
        public override void DeleteMulti(string mailbox, string[] list)
        {
            if (list != null && list.Length > 0)
            {
                string[] keys = new string[] { this.GetHashId(mailbox), GetVersionHash(mailbox), this.Type, this.Capacity };
                this.Redis.EvalAsInt("RedisLua_DeleteMultiListMail", keys, list);
            }
        }

        public override void Update(string mailbox, string index, string content)
        {
            string[] args = new string[] { this.GetHashId(mailbox), GetVersionHash(mailbox), index, content };
            this.Redis.EvalAsInt("RedisLua_UpdateListMail", this.lua_WriteKeys, args);
        }

        /// <summary>
        /// Builds the same flattened pair array as UpdateMultiAsync.
        /// </summary>
        public override void UpdateMulti(string mailbox, Dictionary<string, string> pairs)
        {
            if (pairs != null && pairs.Count > 0)
            {
                int i = 0;
                string[] args = new string[pairs.Count * 2];
                foreach (KeyValuePair<string, string> kv in pairs)
                {
                    args[i++] = kv.Key;
                    args[i++] = kv.Value;
                }

                string[] keys = new string[] { this.GetHashId(mailbox), GetVersionHash(mailbox), this.Type, this.Capacity };
                this.Redis.EvalAsInt("RedisLua_UpdateMultiListMail", keys, args);
            }
        }

        /// <summary>
        /// Turns the load script's JSON into RedisMailData; null text, meaning the mailbox has no
        /// version, yields an empty object with default values.
        /// </summary>
        private RedisMailData Restore(string text)
        {
            var data = new RedisMailData();
            if (text != null)
            {
                DData ddata = DData.FromRedis(text);
                // A missing version field reads as 0.
                long version = ddata.QueryLong("version", 0);
                data.Version = version;
                string[] list = ddata.QueryStringArray("list", false);
                if (list != null)
                {
                    int length = list.Length;
                    data.Datas = new Dictionary<string, string>(length);
                    // The last list element is the newest mail, whose index is version. With
                    // version 10 and three entries, i runs from 2 to 0 and maps list[0], list[1],
                    // list[2] to "8", "9", "10".
                    for (int i = length - 1; i >= 0; i--)
                    {
                        data.Datas[(version - i).ToString()] = list[length - 1 - i];
                    }
                }
            }
            return data;
        }
    }
}
