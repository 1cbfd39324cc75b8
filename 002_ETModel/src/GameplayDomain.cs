/*
 * Loads, holds and saves one gameplay domain whose parts are syncable objects stored in Redis
 * under keys built from the domain key and each part's data key. A Create overload builds the
 * concrete domain, composes its key, fills it through Import from Redis or from given data, and
 * registers it with the GameplayComponent when one exists. Saving runs in two stages: Flush moves
 * each dirty object's sync export into m_CacheDirties, then FlushAsync publishes those cached sets
 * concurrently and empties the cache. SaveAsync runs both under the IsSaving guard.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using ETModel.AsyncEvent;

namespace ETModel
{
    public abstract class GameplayDomain : DDomain
    {
        public abstract RedisProxyComponent Redis { get; }
        protected abstract string[] DataKeys { get; }
        protected abstract void Import(DData data);

        public int ActorId
        {
            get;
            protected set; 
        }

        public bool IsSaving { get; set; }
        
        /// <summary>
        /// Pending sync sets per object between Flush and FlushAsync; repeated Flush calls merge
        /// into the same DData through Copy.
        /// </summary>
        protected Dictionary<ISyncableObject, DData> m_CacheDirties = new Dictionary<ISyncableObject, DData>(); 

        /// <summary>
        /// Shared by all domain types; each new domain takes the next number, starting at 1.
        /// </summary>
        private static int s_IdGenerator = 1;
        protected GameplayDomain(string domainKey) : base(domainKey)
        {
            ActorId = s_IdGenerator++;
            // DataKeys is read inside the base constructor, so a subclass must return it without
            // relying on its own constructor having run; the dirty list gets one slot per data
            // key.
            m_DirtyObjects = ArrayX<ISyncableObject>.Create(DataKeys.Length, false);
        }

        public static ETTask<T> Create<T>() where T : GameplayDomain, new()
        {
            return Create<T>(string.Empty);
        }
        
        public static ETTask<T> Create<T>(int key) where T : GameplayDomain, new()
        {
            return Create<T>(key.ToString());
        }

        /// <summary>
        /// The key is composed before LoadAsync so the Redis reads hit this instance's keys, and
        /// Import runs before registration so the component gets a domain that already has its
        /// parts.
        /// </summary>
        public static async ETTask<T> Create<T>(string key) where T : GameplayDomain, new()
        {
            var db = new T();
            db.SetDomainKey(key);
            DData data = await db.LoadAsync();
            db.Import(data);
            SingleComponent<GameplayComponent>.Instance?.Register(db);
            return db;
        }
        
        public static T Create<T>(DData data) where T : GameplayDomain, new()
        {
            return Create<T>(string.Empty, data);
        }
        
        public static T Create<T>(int key, DData data) where T : GameplayDomain, new()
        {
            return Create<T>(key.ToString(), data);
        }

        /// <summary>
        /// Same steps as the async overload, but it takes data that is already loaded and skips
        /// Redis.
        /// </summary>
        public static T Create<T>(string key, DData data) where T : GameplayDomain, new()
        {
            T db = new T();
            db.SetDomainKey(key);
            db.Import(data);
            SingleComponent<GameplayComponent>.Instance?.Register(db);
            return db;
        }

        protected void SetDomainKey(string key)
        {
            // A null or empty key leaves the domain key as the constructor set it.
            if (!string.IsNullOrEmpty(key))
            {
                m_DomainKey = RedisConst.GenerateKey(m_DomainKey, key); 
            }
        }

        public string GenerateKey(string key)
        {
            return RedisConst.GenerateKey(DomainKey, key);
        }

        public async ETTask<DData> LoadAsync()
        {
            // Redis keys are composed per data key, but results are stored back under the short
            // data keys so Import can find each part by its DataKey.
            string[] keys = DataKeys;
            string[] redisKeys = new string[keys.Length];
            for (int i = 0; i < redisKeys.Length; i++)
            {
                redisKeys[i] = GenerateKey(keys[i]);
            }

            var query = await Redis.LoadDDatasAsync(redisKeys, default(CancellationToken));
            var data = new DData(redisKeys.Length);
            // Null results are left out, so Import gets no entry for a part that was never saved.
            for (int i = 0; i < query.Length; i++)
            {
                if (query[i] != null)
                {
                    data.Set(keys[i], query[i]);
                }
            }
            return data;
        }

        public void Flush()
        {
            if (m_DirtyObjects.Count > 0)
            {
                for (int i = 0; i < m_DirtyObjects.Count; i++)
                {
                    ISyncableObject obj = m_DirtyObjects[i];
                    // If this object was flushed earlier and not yet written, the newer export is
                    // copied into the pending set instead of replacing it.
                    if (m_CacheDirties.TryGetValue(obj, out DData exist))
                    {
                        exist.Copy(obj.ExportToSync());
                    }
                    else
                    {
                        m_CacheDirties[obj] = obj.ExportToSync();
                    }
                    obj.Flush();
                }
                // The list is cleared only after every object is processed; the GameplayComponent
                // is then told that this domain has pending writes.
                m_DirtyObjects.Clear();
                m_LastAccessTime = DateMgr.Game.Now;
                SingleComponent<GameplayComponent>.Instance?.FlushDirty(this);
            }
        }

        public override async ETTask FlushAsync()
        {
            if (m_CacheDirties.Count > 0)
            {
                using MultiTask multi = MultiTask.Create();
                foreach (var kv in m_CacheDirties)
                {
                    multi.Add(kv.Key.FlushAsync(kv.Value));
                }
                // The cache is emptied before the await, so objects flushed while the writes run
                // go into a fresh cache for the next pass.
                m_CacheDirties.Clear();
                await multi.Run();
            }
        }

        /// <summary>
        /// Flushes the dirty objects and writes them out; false while another save runs or when the
        /// write fails, so the caller keeps the domain for a later pass.
        /// </summary>
        public async ETTask<bool> SaveAsync()
        {
            if (IsSaving)
            {
                return false;
            }
            // Set before the first await, so a second call made during the write returns false at
            // once.
            IsSaving = true;
            try
            {
                Flush();
                await FlushAsync();
                return true;
            }
            catch (Exception e)
            {
                Log.Error($"{DomainKey} save failed: {e}");
                return false;
            }
            finally
            {
                // Reset on both success and failure, so a failed save does not block later ones.
                IsSaving = false;
            }
        }

        public async ETTask FlushAllAsync()
        {
            using MultiTask multi = MultiTask.Create();
            // Publishes every part's full read-only data regardless of dirty state, and leaves
            // m_CacheDirties untouched.
            foreach (var kv in m_AllSyncableDatas)
            {
                multi.Add(kv.Value.FlushAsync(kv.Value.GetReadOnlyData()));
            }
            await multi.Run(); 
        }

        public override void AddDirtyObject(ISyncableObject ob)
        {
            // After the base records the object, the domain is reported as dirty to the
            // GameplayComponent when one exists.
            base.AddDirtyObject(ob);
            SingleComponent<GameplayComponent>.Instance?.SetDirty(this);
        }

        public override DData ExportToDbase()
        {
            // One entry per part, keyed as in m_AllSyncableDatas.
            var data = new DData();
            foreach (var kv in m_AllSyncableDatas)
            {
                data.Set(kv.Key, kv.Value.GetReadOnlyData());
            }
            return data;
        }

        public override DData ExportToUpdate()
        {
            throw new NotSupportedException();
        }

        public DData Export(string[] keys)
        {
            // Null means all parts; keys with no matching part are skipped, so the result can hold
            // fewer entries than keys.
            if (keys == null)
            {
                return ExportToDbase();
            }

            DData data = new DData(keys.Length);
            foreach (string key in keys)
            {
                if(m_AllSyncableDatas.TryGetValue(key, out ISyncableObject item))
                {
                    data.Set(key, item.GetReadOnlyData());
                }
            }

            return data;
        }
    }
}
