/*
 * Server-side domain layer that loads its syncable objects from Redis, exports them whole or to
 * replicas, and saves changes in two stages. Create makes a domain, loads or is given a DData, and
 * calls Import, where subclasses add their objects. Flush moves each dirty object's sync export
 * into m_CacheDirties, combining it with any export still pending for that object. FlushAsync then
 * publishes the cached exports in parallel. AServerObject and AServerContainer route their flushes
 * to publish events, and as replicas they export nothing to sync.
 */
using System;
using System.Collections.Generic;
using MongoDB.Driver;
using System.Linq;
using ETModel.AsyncEvent;

namespace ETModel
{
    public abstract class ServerDomain : DDomain
    {
        public abstract RedisProxyComponent Redis { get; }

        /// <summary>
        /// Unprefixed keys. LoadAsync prefixes each one with the domain key for Redis and stores
        /// results back under the unprefixed key.
        /// </summary>
        protected abstract string[] DataKeys { get; }
        /// <summary>
        /// Pending sync exports per object, filled by Flush and drained by FlushAsync. WaitForSave
        /// is true while this holds entries.
        /// </summary>
        protected Dictionary<ISyncableObject, DData> m_CacheDirties = new Dictionary<ISyncableObject, DData>();
        
        protected abstract void Import(DData data);
        
        public virtual int ActorId
        {
            get { return 0; }
        }
        
        /// <summary>
        /// Keys copied to replicas. The default null makes ExportToReplica return null.
        /// </summary>
        protected virtual HashSet<string> ReplicaKeys
        {
            get { return null; }
        }
        
        /// <summary>
        /// Loads from Redis before Import, so the returned domain is already populated. The
        /// overload below skips the load and imports the given data.
        /// </summary>
        public static async ETTask<T> Create<T>() where T : ServerDomain, new()
        {
            var domain = new T();
            var data = await domain.LoadAsync();
            domain.Import(data);
            return domain;
        }

        public static T Create<T>(DData data) where T : ServerDomain, new()
        {
            var domain = new T();
            domain.Import(data);
            return domain;
        }

        protected ServerDomain(string domainKey) : base(domainKey) { }
        
        public virtual string GenerateKey(string key)
        {
            return RedisConst.GenerateKey(DomainKey, key);
        }

        /// <summary>
        /// 加载数据
        /// </summary>
        public async ETTask<DData> LoadAsync()
        {
            string[] keys = DataKeys;
            
            
            // gKeys[i] pairs with keys[i], which lets each result be stored back under its plain
            // key.
            string[] gKeys = new string[keys.Length];
            for (int i = 0; i < gKeys.Length; i++)
            {
                gKeys[i] = GenerateKey(keys[i]);
            }
            
            DData[] datas = await Redis.LoadDDatasAsync(gKeys);

            DData data = new DData(gKeys.Length);
            for (int i = 0; i < datas.Length; i++)
            {
                // A null result is left out, so Import finds no entry for that key.
                if ( datas[i] != null )
                {
                    data.Set(keys[i], datas[i]);
                }
            }

            return data;
        }

        public DData Export(string key)
        {
            // Returns null when no object is registered under key.
            if(m_AllSyncableDatas.TryGetValue(key, out ISyncableObject obj))
            {
                return new DData(key, obj.GetReadOnlyData());
            }

            return null;
        }
        
        /// <summary>
        /// 导出副本数据
        /// </summary>
        /// <returns></returns>
        public DData ExportToReplica(bool onlyDirty = false)
        {
            var keys = ReplicaKeys;
            if ( keys == null )
            {
                return null;
            }

            
            if ( onlyDirty )
            {
                if ( m_DirtyObjects.Count == 0 )
                {
                    return null;
                }

                DData data = null;
                // capacity is the number of replica keys. For example, with 2 replica keys and 5
                // dirty objects, the loop stops once data holds 2 entries.
                int capacity = keys.Count;
                foreach ( var syncableObject in m_DirtyObjects )
                {
                    if ( keys.Contains(syncableObject.DataKey) )
                    {
                        // data is created lazily, so the result is null when no dirty object has a
                        // replica key.
                        if ( data == null )
                        {
                            data = new DData(capacity);
                        }
                        data.Set(syncableObject.DataKey, syncableObject.ExportToUpdate());
                        if ( data.Count >= capacity )
                        {
                            break;
                        }
                    }
                }
                return data;
            }
            else
            {
                DData data = new DData(keys.Count);
                foreach ( var key in keys )
                {
                    // Replica keys without a registered object are skipped.
                    if ( m_AllSyncableDatas.TryGetValue(key, out var syncableObject) )
                    {
                        data.Set(key, syncableObject.GetReadOnlyData());
                    }
                }

                return data;
            }
        }
        
        public override DData ExportToUpdate()
        {
            throw new NotImplementedException();
        }

        public override DData ExportToDbase()
        {
            throw new NotImplementedException();
        }


        /// <summary>
        /// Snapshot of every registered object, keyed by its data key.
        /// </summary>
        public DData GetReadOnlyData()
        {
            DData data = new DData();
            foreach ( var p in m_AllSyncableDatas )
            {
                data.Set(p.Key, p.Value.GetReadOnlyData());
            }
            return data;
        }

        public bool IsSaving { get; set; }

        /// <summary>
        /// A locked domain is skipped by the periodic save; recycling saves it regardless.
        /// </summary>
        public bool Lock { get; set; }
        
        public bool WaitForSave => m_CacheDirties.Count > 0;

        public virtual void Flush()
        {
            if ( m_DirtyObjects.Count > 0 )
            {
                for (int i = 0; i < m_DirtyObjects.Count; i++)
                {
                    var syncableObject = m_DirtyObjects[i];
                    var sync = syncableObject.ExportToSync();
                    if ( sync != null )
                    {
                        if ( m_CacheDirties.TryGetValue(syncableObject, out DData lastSync) )
                        {
                            // A later export is copied into the pending one rather than replacing
                            // it, so changes from earlier flushes that are not yet saved are kept.
                            lastSync.Copy(sync);
                        }
                        else
                        {
                            m_CacheDirties[syncableObject] = sync;
                        }
                    }
                    // Called only after the object's export has been captured.
                    syncableObject.Flush();
                }
                m_DirtyObjects.Clear();
                // The list is cleared and the access time updated only when something was dirty.
                m_LastAccessTime = DateMgr.Game.Now;
            }
        }

        public override async ETTask FlushAsync()
        {
            if ( m_CacheDirties.Count > 0 )
            {
                // All cached exports are published together and awaited as one.
                using var multiway = MultiTask.Create();
                foreach ( var p in m_CacheDirties )
                {
                    multiway.Add(p.Key.FlushAsync(p.Value));
                }
                // The cache is cleared before the await, so changes flushed during it go into a
                // fresh cache for the next round.
                m_CacheDirties.Clear();
                await multiway.Run();
            }
        }
        
        /// <summary>
        /// Writes every object's full read-only data whether or not it is dirty, and leaves
        /// m_CacheDirties untouched.
        /// </summary>
        public async ETTask FlushAllAsync()
        {
            using var multiway = MultiTask.Create();
            foreach ( var p in m_AllSyncableDatas )
            {
                multiway.Add(p.Value.FlushAsync(p.Value.GetReadOnlyData()));
            }
            await multiway.Run();
        }
    }

    /// <summary>
    /// 服务器对象
    /// </summary>
    public abstract class AServerObject : DObject
    {
        /// <summary>
        /// Fixed at construction. When true, ExportToSync returns null, so Flush caches nothing for
        /// this object.
        /// </summary>
        public readonly bool IsReplica;

        protected override ETTask OnFlushAsync()
        {
            // Publishes the object with its current sync export. The overload below publishes a
            // given dirty set instead.
            return ServerObjectFlush.Publish(this, ExportToSync());
        }
        
        protected override ETTask OnFlushAsync(DData dirty)
        {
            return ServerObjectFlush.Publish(this, dirty);
        }

        public override DData ExportToSync()
        {
            if ( IsReplica )
            {
                return null;
            }
            
            return base.ExportToSync();
        }

        public ServerDomain Domain
        {
            // null if the owning domain is not a ServerDomain.
            get { return m_Domain as ServerDomain; }
        }

        protected AServerObject(DDomain domain, DData db, bool isReplica = false) : base(domain, db, true, true) 
        {
            IsReplica = isReplica;
        }
    }

    /// <summary>
    /// Container counterpart of AServerObject with the same replica rule, publishing through
    /// ServerContainerFlush.
    /// </summary>
    public abstract class AServerContainer : DContainer
    {
        public readonly bool IsReplica;
        
        protected override ETTask OnFlushAsync()
        {
            return ServerContainerFlush.Publish(this, ExportToSync());
        }
        
        protected override ETTask OnFlushAsync(DData dirty)
        {
            return ServerContainerFlush.Publish(this, dirty);
        }
        
        public override DData ExportToSync()
        {
            if ( IsReplica )
            {
                return null;
            }
            
            return base.ExportToSync();
        }

        public ServerDomain Domain
        {
            get { return m_Domain as ServerDomain; }
        }

        protected AServerContainer(DDomain domain, DData db, bool isReplica = false) : base(domain, db, true, true) 
        {
            IsReplica = isReplica;
        }
    }
}
