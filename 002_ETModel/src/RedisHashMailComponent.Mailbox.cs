/*
 * Mailbox stored as a Redis hash whose field names are version numbers and whose values are mail
 * contents. A per-mailbox counter lives in a separate version hash under the field named by Type.
 * Writes and range reads go through the Lua scripts so that counter and data change together.
 * Single reads, updates and plain deletes use direct hash calls. With MustBackup set, deletes move
 * entries into a ":trash" hash rather than dropping them. Awake must run before any other call,
 * because it sets Type and the script key arrays.
 */
using System;
using System.Collections.Generic;
using ETModel;

namespace ETModel

{
    public class RedisHashMailComponent : RedisMailBox
    {
        /// <summary>
        /// When true, Delete and DeleteMulti copy the removed entries into the backup hash.
        /// </summary>
        public bool MustBackup;

	    /// <summary>
	    /// Single-element key arrays holding Type. The scripts use it as the field name of this
	    /// mailbox's counter in the version hash.
	    /// </summary>
	    private string[] lua_ReadKeys;
	    private string[] lua_WriteKeys;

        public void Awake(string dbType, string mailType, bool mustBackup = false)
        {
            this.DBType = dbType;
            this.Type = mailType;
            this.MustBackup = mustBackup;
            this.lua_ReadKeys = new string[] { this.Type };
		    this.lua_WriteKeys = new string[] { this.Type };
        }
        
        /// <summary>
        /// Backup hash that the remove-with-backup script fills. It sits next to the main hash with
        /// a ":trash" suffix.
        /// </summary>
        public string GetHashIdOfBackup(string mailbox)
        {
            return this.GetHashId(mailbox) + ":trash";
        }

#region async

        /// <summary>
        /// Returns the new version, which is also the field name the content was stored under.
        /// </summary>
        public override async ETTask<long> WriteAsync(string mailbox, string content)
        {
            string index = this.GetHashId(mailbox);
            string[] args = new string[] { index, GetVersionHash(mailbox), content };
            return await Redis.EvalAsIntAsync(nameof(RedisLua_SetHashMail), this.lua_WriteKeys, args);
        }

        public override async ETTask<long> WriteMultiAsync(string mailbox, string[] contents) 
        {
            // These three values are passed as script KEYS (data hash, version hash, counter
            // field) and the contents as ARGV. The result is the highest version assigned.
            string[] args = new string[] { this.GetHashId(mailbox), GetVersionHash(mailbox), this.Type };
            return await Redis.EvalAsIntAsync(nameof(RedisLua_SetHashMailMulti), args, contents);
        }


        /// <summary>
        /// Index is a version string as returned by the write methods.
        /// </summary>
        public override ETTask<bool> ContainsAsync(string mailbox, string index)
		{
			return this.Redis.ContainsHashEntryAsync(this.GetHashId(mailbox), index);
		}

		public override ETTask<string> ReadAsync(string mailbox, string index)
		{
			return this.Redis.GetHashAsync(this.GetHashId(mailbox), index);
		}

		public override ETTask<List<string>> ReadMultiAsync(string mailbox, string[] list)
		{
			return this.Redis.GetMultiHashAsync(this.GetHashId(mailbox), list);
		}

		/// <summary>
		/// If fromVer is at or above the current counter, the script returns only the version, so
		/// the result has no Datas. If the mailbox has no counter yet, the script returns nil and
		/// Restore yields an empty result.
		/// </summary>
		public override async ETTask<RedisMailData> ReadRangeAsync(string mailbox, long fromVer = 0)
		{
            string[] args = new string[] { this.GetHashId(mailbox), GetVersionHash(mailbox), fromVer.ToString() };
			string text = await Redis.EvalAsStringAsync(nameof(RedisLua_LoadHashMail), this.lua_ReadKeys, args);
            return Restore(text, fromVer);
        }


        public override async ETTask DeleteAsync(string mailbox, string index)
		{
            // Under backup, a single index goes through the same script as a list, via the params
            // array.
            if (this.MustBackup)
            {
                await this.DeleteWithBackupAsync(mailbox, index);
                return;
            }
            await this.Redis.RemoveHashAsync(this.GetHashId(mailbox), index);
		}

		public override async ETTask DeleteMultiAsync(string mailbox, string[] list)
		{
            // Null or empty lists return before any Redis call.
            if (list == null || list.Length == 0) return;
            if (this.MustBackup)
            {
                await this.DeleteWithBackupAsync(mailbox, list);
                return;
            }
			await this.Redis.RemoveMultiHashAsync(this.GetHashId(mailbox), list);
		}
        
        /// <summary>
        /// Result is the number of entries that existed and were moved to the backup hash.
        /// </summary>
        private ETTask<long> DeleteWithBackupAsync(string mailbox, params string[] list)
        {
            string[] keys = new string[] { this.GetHashId(mailbox), GetHashIdOfBackup(mailbox) };
            return Redis.EvalAsIntAsync(nameof(RedisLua_RemoveHashMailWithBackup), keys, list);
        }


        /// <summary>
        /// Overwrites the content in place without touching the version counter. A ReadRange whose
        /// fromVer is already at the current version will not return this change.
        /// </summary>
        public override ETTask UpdateAsync(string mailbox, string index, string content)
		{
			return this.Redis.SetHashAsync(this.GetHashId(mailbox), index, content);
		}

		public override async ETTask UpdateMultiAsync(string mailbox, Dictionary<string, string> pairs)
		{
			await this.Redis.SetMultiHashAsync(this.GetHashId(mailbox), pairs);
		}



#endregion


#region sync

        /// <summary>
        /// Synchronous counterpart of WriteAsync, using the same script and arguments.
        /// </summary>
        public override long Write(string mailbox, string content)
        {
            string index = this.GetHashId(mailbox);
            string[] args = new string[] { index, GetVersionHash(mailbox), content };
            return Redis.EvalAsInt(nameof(RedisLua_SetHashMail), this.lua_WriteKeys, args);
        }

        /// <summary>
        /// Same KEYS/ARGV layout as WriteMultiAsync.
        /// </summary>
        public override long WriteMulti(string mailbox, string[] contents) 
        {
            string[] args = new string[] { this.GetHashId(mailbox), GetVersionHash(mailbox), this.Type };
            return Redis.EvalAsInt(nameof(RedisLua_SetHashMailMulti), args, contents);
        }


        public override bool Contains(string mailbox, string index)
		{
			return this.Redis.ContainsHashEntry(this.GetHashId(mailbox), index);
		}

		public override string Read(string mailbox, string index)
		{
			return this.Redis.GetHash(this.GetHashId(mailbox), index);
		}

		public override List<string> ReadMulti(string mailbox, string[] list)
		{
			return this.Redis.GetMultiHash(this.GetHashId(mailbox), list);
		}

		/// <summary>
		/// Unlike ReadRangeAsync, fromVer has no default here.
		/// </summary>
		public override RedisMailData ReadRange(string mailbox, long fromVer)
		{
            string[] args = new string[] { this.GetHashId(mailbox), GetVersionHash(mailbox), fromVer.ToString() };
			string text = Redis.EvalAsString(nameof(RedisLua_LoadHashMail), this.lua_ReadKeys, args);
            return Restore(text, fromVer);
        }

        public override void Delete(string mailbox, string index)
		{
            if (this.MustBackup)
            {
                this.DeleteWithBackup(mailbox, index);
                return;
            }
            this.Redis.RemoveHash(this.GetHashId(mailbox), index);
		}

		public override void DeleteMulti(string mailbox, string[] list)
		{
            // Same empty-list guard as the async version.
            if (list == null || list.Length == 0) return;
            if (this.MustBackup)
            {
                this.DeleteWithBackup(mailbox, list);
                return;
            }
        	this.Redis.RemoveMultiHash(this.GetHashId(mailbox), list);
		}

        private long DeleteWithBackup(string mailbox, params string[] list)
        {
            string[] keys = new string[] { this.GetHashId(mailbox), GetHashIdOfBackup(mailbox) };
            return Redis.EvalAsInt(nameof(RedisLua_RemoveHashMailWithBackup), keys, list);
        }

        public override void Update(string mailbox, string index, string content)
		{
			this.Redis.SetHash(this.GetHashId(mailbox), index, content);
		}

		public override void UpdateMulti(string mailbox, Dictionary<string, string> pairs)
		{
			this.Redis.SetMultiHash(this.GetHashId(mailbox), pairs);
		}
#endregion

        
        /// <summary>
        /// Turns the script's JSON into RedisMailData. A null text gives an empty object with no
        /// Datas.
        /// </summary>
        private RedisMailData Restore(string text, long fromVer)
		{
			RedisMailData data = new RedisMailData();
            if (text != null)
            {
                DData json = DData.FromRedis(text);
                // Version is stored before the loop, so reusing the version variable as the parse
                // target below does not change data.Version.
                long version = json.QueryLong("version", 0);
                data.Version = version;
                // hgetall yields a flat array that alternates field and value.
                string[] array = json.QueryStringArray("list", false);
                if (array != null)
                {
                    int i, len = array.Length;
                    data.Datas = new Dictionary<string, string>(len);
                    for (i = 0; i < len; i += 2)
                    {
                        // Keeps only entries newer than fromVer, e.g. fromVer 6 with
                        // ["5","a","7","b"] gives Datas {"7":"b"}. Fields that are not numbers are
                        // dropped.
                        if (long.TryParse(array[i], out version) && version > fromVer)
                            data.Datas[array[i]] = array[i + 1];
                    }
                }
            }
            return data;
		}


    }
}
