/*
 * Keeps per-theme records in memory and saves them to Redis under the module's Name. Each record
 * is keyed by a cookie that packs a theme id and a start time into one long. The non-generic base
 * sets out the contract and the cookie packing. ThemeModule<T> holds every record in Datas, the
 * running record per theme in Working, and changed records in Dirties. A record's SetDirty reports
 * it to its Owner module, and SaveAsync later writes those dirty records to Redis in one batch.
 */
using MongoDB.Bson.Serialization.Attributes;
using System;
using System.Collections.Generic;
using System.Linq;

namespace ETModel
{
    public abstract class ThemeModule
    {
        public abstract string Name { get; }
        public abstract RedisProxyComponent Redis { get; }

        public abstract ETTask Restore();
        public abstract ETTask SaveAsync(bool verify = true);
        public abstract void Clear();
        public abstract void SetDirty(ThemeModuleData data);
        public abstract void SetSyncDirty(ThemeModuleData data);

        public abstract void Start(int themeId, ThemeModuleData data);
        public abstract void Stop(int themeId);
        public abstract ThemeModuleData New(string key, DData data);
        public abstract ThemeModuleData Get(long key);

        public ThemeModuleData Get(int id, long time)
        {
            return Get(Cookie(id, time));
        }

        /// <summary>
        /// Finds the record for this id and time, or makes a new dirty one keyed by the cookie in
        /// string form, then sets it as the working record for id.
        /// </summary>
        public void Start(int id, long time)
        {
            var cookie = Cookie(id, time);
            var data = Get(cookie);
            if (data == null)
            {
                data = New(RadixHelper.UID(cookie), new DData());
            }
            Start(id, data);
        }

        /// <summary>
        /// Starts a save of only the dirty records without awaiting it, so the caller neither waits
        /// for the write nor sees its errors.
        /// </summary>
        public void Save()
        {
            SaveAsync(true).Coroutine();
        }

        /// <summary>
        /// Shifts the time up 16 bits and ORs in the id, so id 3 and time 100 give 6553600 | 3 =
        /// 6553603. DeCookie gets the same id back only when id lies in 0..65535.
        /// </summary>
        public long Cookie(int id, long time)
        {
            return (time << 16) | id;
        }

        public static (int, long) DeCookie(long uid)
        {
            int id = (int)(uid & 0xffff);
            long time = uid >> 16;
            return (id, time);
        }

        /// <summary>
        /// Lists the concrete classes in this assembly that can be assigned to the given type.
        /// </summary>
        public static IEnumerable<Type> GetTypes(Type type)
        {
            return typeof(ThemeModule).Assembly.GetTypes().Where(t => !t.IsInterface && !t.IsAbstract && type.IsAssignableFrom(t));
        }
    }

    public abstract class ThemeModule<T> : ThemeModule where T : ThemeModuleData
    {
        /// <summary>
        /// Every record, keyed by its ID.
        /// </summary>
        public readonly Dictionary<long, T> Datas = new Dictionary<long, T>();
        /// <summary>
        /// Record currently running for each theme id; Start overwrites the entry and Stop removes
        /// it.
        /// </summary>
        public readonly Dictionary<int, T> Working = new Dictionary<int, T>();
        /// <summary>
        /// Records changed since the last verified save; SaveAsync empties it.
        /// </summary>
        public readonly HashSet<T> Dirties = new HashSet<T>();
        /// <summary>
        /// Records flagged through SetSyncDirty.
        /// </summary>
        public readonly HashSet<T> SyncDirties = new HashSet<T>();

        protected abstract T Create(string key, DData data, bool markAsDirty);

        public override ThemeModuleData New(string key, DData data)
        {
            // New records are marked dirty so the next save writes them. Dictionary.Add throws if
            // a record with the same ID is already held.
            var themeData = Create(key, data, true);
            themeData.Owner = this;
            Datas.Add(themeData.ID, themeData);
            return themeData;
        }

        public override ThemeModuleData Get(long key)
        {
            return GetValue(key);
        }

        public override void SetDirty(ThemeModuleData data)
        {
            // The cast throws if data is not a T.
            Dirties.Add((T)data);
        }

        public override void SetSyncDirty(ThemeModuleData data)
        {
            SyncDirties.Add((T)data);
        }

        public override void Start(int themeId, ThemeModuleData data)
        {
            Working[themeId] = (T)data;
        }

        public override void Stop(int themeId)
        {
            Working.Remove(themeId);
        }

        /// <summary>
        /// Records loaded from Redis are not marked dirty. A record already made for a theme
        /// started before the restore (the game's handlers start at awake) takes the stored data
        /// in place.
        /// </summary>
        public override async ETTask Restore()
        {
            var datas = await Redis.LoadDDataAsync(Name);
            if (datas != null)
            {
                foreach (var item in datas)
                {
                    // Looks up the ID the stored key maps to, so a record made earlier is
                    // refreshed rather than added again, which Add would reject.
                    if (Datas.TryGetValue(RadixHelper.UID(item.Key), out var made))
                    {
                        made.Refresh(datas.QueryData(item.Key));
                        continue;
                    }
                    var data = Create(item.Key, datas.QueryData(item.Key), false);
                    data.Owner = this;
                    Datas.Add(data.ID, data);
                }
            }
        }

        public override async ETTask SaveAsync(bool verify = true)
        {
            DData datas = null;
            // With verify true only dirty records are written; with false every record is written
            // and Dirties is left as it is.
            if (verify)
            {
                if (Dirties.Count > 0)
                {
                    foreach (var item in Dirties)
                    {
                        datas ??= new DData();
                        datas.SetData(item.Index, item.Export());
                    }
                    // The set is emptied before the Redis write is awaited.
                    Dirties.Clear();
                }
            }
            else
            {
                foreach (var item in Datas.Values)
                {
                    datas ??= new DData();
                    datas.SetData(item.Index, item.Export());
                }
            }
            // datas stays null when there is nothing to write, and then Redis is not called.
            if (datas != null)
            {
                await Redis.SafeSaveDDataAsync(Name, datas);
            }
        }

        /// <summary>
        /// Clears the contents of each record but keeps the records in Datas and Working.
        /// </summary>
        public override void Clear()
        {
            foreach (var item in Datas.Values)
            {
                item.Clear();
            }
        }

        public T GetWorking(int themeId)
        {
            return Working.TryGetValue(themeId, out var data) ? data : null;
        }

        public T GetValue(int themeId, long startTime)
        {
            var key = Cookie(themeId, startTime);
            return Datas.TryGetValue(key, out var value) ? value : null;
        }

        public T GetValue(long key)
        {
            return Datas.TryGetValue(key, out var value) ? value : null;
        }
    }

    public class ThemeModuleData : DDirtyObject
    {
        public long StartTime { get; protected set; }
        public int ThemeId { get; protected set; }
        public long ID { get; protected set; }

        [BsonIgnore]
        public ThemeModule Owner { get; set; }

        /// <summary>
        /// ID comes from the index string, and ThemeId and StartTime are unpacked from that ID with
        /// DeCookie.
        /// </summary>
        public ThemeModuleData(string index, DData data, bool markAsDirty = false) : base(index, data, markAsDirty)
        {
            ID = RadixHelper.UID(index);
            var (themeId, startTime) = ThemeModule.DeCookie(ID);
            ThemeId = themeId;
            StartTime = startTime;
        }

        /// <summary>
        /// Owner must already be set; New and Restore set it right after Create.
        /// </summary>
        public override void SetDirty()
        {
            base.SetDirty();
            Owner.SetDirty(this);
        }

        /// <summary>
        /// Returns null when Owner is not a T.
        /// </summary>
        public T GetModule<T>() where T : ThemeModule
        {
            return Owner as T;
        }
    }
}
