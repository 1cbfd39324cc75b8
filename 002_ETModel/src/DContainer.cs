/*
 * Holds a keyed set of child DEntity objects under one DDomain, builds them from a DData tree, and
 * tracks which children changed so their changes can be flushed or exported. Children come from
 * the abstract factory DefaultCreateChildEntity, are stored in m_Entities, and are initialized and
 * announced through OnAdd. Refresh merges incoming DData by updating, creating or removing
 * children. Children report changes through AddDirtyObject, which marks the container dirty and
 * registers it with its domain on the first change. Flush, FlushAsync and the ExportTo methods
 * then work over the recorded dirty children, and subclasses hook in through the virtual On*
 * methods.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace ETModel
{
    public abstract class DContainer : ISyncableObject
    {
        #region 数据属性和接口实现
        /// <summary>
        /// Only Init sets this to true, and nothing in this class sets it back to false.
        /// </summary>
        public bool IsInit { get; private set; }

        /// <summary>
        /// The constructor reads this to pick the container's sub-tree out of a domain-level DData,
        /// so an override must not depend on fields that the derived constructor sets.
        /// </summary>
        public abstract string DataKey { get; }

        protected DDomain m_Domain;
        public bool HasOwner => m_Domain != null;
        public DDomain Domain => m_Domain;

        /// <summary>
        /// Maps each index to its child, stored as object; every reader casts the values to
        /// DEntity. The constructor guarantees it is never null.
        /// </summary>
        protected DData m_Entities;

        public int Count => m_Entities.Count;
        public bool IsEmpty => m_Entities.Count == 0;

        public ICollection<string> Keys => m_Entities.Keys;

        public ICollection<object> Values => m_Entities.Values;

        /// <summary>
        /// A single list shared by all containers, so each MutableKeys call overwrites the previous
        /// snapshot; use the result right away.
        /// </summary>
        private static readonly List<string> s_TempKeys = new List<string>();
        public List<string> MutableKeys
        {
            get
            {
                // Copying the keys lets callers remove entries while looping over the copy without
                // invalidating the dictionary's enumerator.
                s_TempKeys.Clear();
                s_TempKeys.AddRange(this.Keys);
                return s_TempKeys;
            }
        }

        #endregion

        #region 脏数据
        /// <summary>
        /// Passed as the isDirty flag to children created through New and NewEmptyEntity.
        /// </summary>
        protected readonly bool m_MarkAsDirty;
        /// <summary>
        /// Keyed by entity index, so a later entry for the same index replaces the earlier one;
        /// emptied after every flush.
        /// </summary>
        protected Dictionary<string, DEntity> m_DirtyObjects = new Dictionary<string, DEntity>();
        protected bool m_InFlush;
        /// <summary>
        /// Guards the one-time registration with the domain; both ExportTo methods return null
        /// while this is false.
        /// </summary>
        protected bool m_IsDirty;
        #endregion

        #region 生命周期方法及实现

        /// <summary>
        /// With fromDomain true, db is the domain's tree and only its DataKey entry is imported, so
        /// a missing entry gives an empty container; with fromDomain false, db itself holds the
        /// children. Imported children are Init-ed and OnAddEntity runs here, before any derived
        /// constructor body.
        /// </summary>
        public DContainer(DDomain domain, DData db = null, bool isDirty = true, bool fromDomain = true)
        {
            m_MarkAsDirty = isDirty;
            m_Domain = domain;
            if (db != null)
            {
                if (fromDomain)
                {
                    var subDB = db.QueryData(this.DataKey);
                    if (subDB != null)
                    {
                        m_Entities = new DData(subDB.Count);
                        ImportDData(subDB, isDirty);
                    }
                }
                else
                {
                    m_Entities = new DData(db.Count);
                    ImportDData(db, isDirty);
                }
            }
            // Fallback so Count, Keys and the other accessors never hit a null map.
            if (m_Entities == null)
            {
                m_Entities = new DData();
            }
        }

        public virtual void Init()
        {
            IsInit = true;
        }

        public virtual void Dispose()
        {
            //防止循环中使用Remove
            foreach (var entity in m_Entities.Values)
            {
                ((DEntity)entity).Dispose();
            }
        }
        #endregion
        #region 迭代器
        public Dictionary<string, object>.Enumerator GetEnumerator() => m_Entities.GetEnumerator();

        #endregion
        #region 远程数据操作1 - 移除及相关方法

        public virtual DEntity Remove(string index)
        {
            return Remove(index, true);
        }

        /// <summary>
        /// Unknown indexes return null with no side effects. Otherwise the entry leaves the map, is
        /// marked removed and, when publish is true, is disposed and reported as a removal; the
        /// entity is still returned to the caller.
        /// </summary>
        protected virtual DEntity Remove(string index, bool publish)
        {
            var entity = m_Entities.Query(index) as DEntity;
            if (entity == null)
            {
                return null;
            }
            m_Entities.Remove(index);
            entity.MarkRemoved();
            if (publish)
            {
                OnRemove(entity);
            }
            return entity;
        }

        protected void OnRemove(DEntity entity)
        {
            // Disposal comes first, so an OnAddEntity override sees an already disposed entity.
            entity.Dispose();
            OnAddEntity(entity, true);
        }
        /// <summary>
        /// 移出实体对象（不导出脏数据）
        /// </summary>
        /// <param name="index"></param>
        public void RemoveWithoutDirty(string index)
        {
            // Only drops the map entry: the entity is not marked removed, disposed or reported.
            // The warning reads m_Domain, so this path expects the container to have an owner.
            var entity = m_Entities.Query(index) as DEntity;
            if (entity == null)
            {
                Log.Warning($"Not found entity {index} in container of owner {m_Domain.DomainKey}.");
                return;
            }
            m_Entities.Remove(index);
        }

        public virtual void Clear()
        {
            // Every child is marked and reported while the map stays intact, and the map is
            // emptied once after the loop, so the enumeration is never modified mid-iteration.
            foreach (var entity in m_Entities.Values)
            {
                ((DEntity)entity).MarkRemoved();
                OnRemove((DEntity)entity);
            }

            m_Entities.Clear();
        }
        #endregion
        #region 远程数据操作2 - 刷数据和相关方法

        /// <summary>
        /// Values that are not DData reach the factory as null; children that the factory does not
        /// create are skipped, and the rest are Init-ed and reported through OnAdd.
        /// </summary>
        protected void ImportDData(DData db, bool isDirty = true)
        {
            foreach (var item in db)
            {
                var entity = CreateChildEntity(item.Key, isDirty, (item.Value as DData));
                if (entity != null)
                {
                    OnAdd(entity);
                }
            }
        }

        public void Refresh(DData db)
        {
            // A partial, non-incremental merge: no stale children are removed, and existing ones
            // are fully re-imported.
            Refresh(db, false, false);
        }

        public void Refresh(DData db, bool incremental)
        {
            // incremental true gives a partial merge with per-entity Refresh; false gives a whole
            // replace with stale-key removal and full re-import.
            Refresh(db, !incremental, incremental);
        }

        public virtual void Refresh(DData db, bool whole, bool incremental)
        {
            // A null db returns before OnRefresh, so the hook does not run.
            if (db == null)
            {
                return;
            }
            var newCount = 0;
            var remove = 0;
            if (whole)
            {
                //删除不存在的部分
                foreach (var entity in MutableKeys)
                {
                    // Walks the MutableKeys snapshot because Remove changes m_Entities; each key
                    // absent from db is removed with publishing and counted.
                    if (!db.ContainsKey(entity))
                    {
                        //目前存在 但是数据库中不存在
                        Remove(entity);
                        ++remove;
                    }
                }

                InternalRefresh(db, incremental, ref newCount, ref remove);
                // The container is re-initialized only after a whole refresh.
                Init();
            }
            else
            {
                InternalRefresh(db, incremental, ref newCount, ref remove);
            }
            OnRefresh(newCount, remove);
        }

        /// <summary>
        /// Example: with children {a, b} and db {a: data, c: data, b: null}, a is updated, c is
        /// created (add = 1) and b is removed (remove = 1). A null value also counts as a removal
        /// when no child had that key.
        /// </summary>
        protected void InternalRefresh(DData db, bool incremental, ref int add, ref int remove)
        {
            foreach (var item in db)
            {
                if (item.Value != null)
                {
                    var entity = this.Query(item.Key);
                    if (entity != null)
                    {
                        if (incremental)
                        {
                            entity.Refresh(item.Value as DData, true);
                        }
                        else
                        {
                            // A non-incremental update replaces the child's data, then marks it
                            // dirty and re-runs Init so it behaves like a freshly loaded child.
                            entity.Import(item.Value as DData);
                            entity.SetToDirty(true);
                            entity.Init();
                        }

                    }
                    else
                    {
                        New(item.Key, item.Value as DData);
                        ++add;
                    }
                }
                else
                {
                    //存在null的实体说明需要删除这个数据
                    Remove(item.Key);
                    ++remove;
                }
            }
        }

        /// <summary>
        /// A single hook for both directions: isRemove is false from OnAdd and true from OnRemove.
        /// </summary>
        protected virtual void OnAddEntity(DEntity entity, bool isRemove) { }


        protected virtual void OnRefresh(int add, int remove) { }

        #endregion
        #region 远程数据操作3 - 增
        public virtual DEntity New(string index, DData entityDB = null)
        {
            return New(index, entityDB, true);
        }
        /// <summary>
        /// The child is stored in the map inside CreateChildEntity before it is marked dirty; only
        /// when publish is true is it Init-ed and reported.
        /// </summary>
        protected DEntity New(string index, DData entityDB, bool publish)
        {
            var entity = CreateChildEntity(index, m_MarkAsDirty, entityDB);
            entity.SetToDirty(true);
            if (publish)
            {
                OnAdd(entity);
            }
            return entity;
        }

        protected void OnAdd(DEntity entity)
        {
            entity.Init();
            OnAddEntity(entity, false);
        }

        /// <summary>
        /// Stored and marked dirty, but not Init-ed and not reported through OnAddEntity, unlike
        /// New.
        /// </summary>
        public DEntity NewEmptyEntity(string index)
        {
            DEntity entity = CreateChildEntity(index, m_MarkAsDirty, null);
            entity.SetToDirty(true);
            return entity;
        }
        #endregion

        /// <summary>
        /// Covers every child, not just dirty ones, keyed by each child's own Index.
        /// </summary>
        public DData GetReadOnlyData()
        {
            DData retDB = new DData(m_Entities.Count);
            foreach (var item in this.m_Entities.Values)
            {
                var subEntity = item as DEntity;
                retDB.Set(subEntity.Index, subEntity.GetReadOnlyData());
            }
            return retDB;
        }

        #region 远程数据操作4 - 查

        /// <summary>
        /// When the factory returns null, nothing is stored.
        /// </summary>
        private DEntity CreateChildEntity(string index, bool isDirty = true, DData entityDB = null)
        {
            var entity = DefaultCreateChildEntity(index, isDirty, entityDB);
            if (entity == null)
            {
                return null;
            }
            m_Entities.Set(index, entity);
            return entity;
        }
        protected abstract DEntity DefaultCreateChildEntity(string index, bool isDirty, DData entityDB);

        public bool Contains(string index)
        {
            return m_Entities.ContainsKey(index);
        }

        /// <summary>
        /// The int overloads look up the decimal string of the number, so 42 finds the key "42".
        /// </summary>
        public virtual bool Contains(int index)
        {
            return m_Entities.ContainsKey(index.ToString());
        }

        public DEntity Query(string index)
        {
            return m_Entities.Query(index) as DEntity;
        }

        public T Query<T>(string index) where T : DEntity
        {
            return Query(index) as T;
        }

        public virtual DEntity Query(int index)
        {
            return m_Entities.Query(index.ToString()) as DEntity;
        }

        public T Query<T>(int index) where T : DEntity
        {
            return Query(index) as T;
        }

        /// <summary>
        /// A missed lookup returns an entity from NewEmptyEntity, which is stored but not Init-ed.
        /// </summary>
        public DEntity QueryOrNew(string index)
        {
            DEntity ret = Query(index);
            if (ret == null)
            {
                ret = NewEmptyEntity(index);
            }
            return ret;
        }

        public T QueryOrNew<T>(string index) where T : DEntity
        {
            return QueryOrNew(index) as T;
        }

        public T QueryOrNew<T>(int index) where T : DEntity
        {
            return QueryOrNew(index.ToString()) as T;
        }

        #endregion
        #region 自定义方法

        /// <summary>
        /// Returns null when there is no owner or when the owner is not a T.
        /// </summary>
        public T GetOwner<T>() where T : DDomain
        {
            if (m_Domain is T)
            {
                return (m_Domain as T);
            }
            else
            {
                return default(T);
            }
        }

        #region 刷新数据库并将子对象脏数据上传

        protected virtual void OnFlushDirty() { }

        /// <summary>
        /// OnFlushAsync runs first, then every recorded dirty child flushes concurrently, then
        /// OnFlushDirty runs. The finally block clears the dirty state even when a step throws, so
        /// an aborted flush still drops its pending records.
        /// </summary>
        public virtual async ETTask FlushAsync()
        {
            m_InFlush = true;
            try
            {
                await OnFlushAsync();
                using (var tasks = MultiTask.Create())
                {
                    foreach (var entity in m_DirtyObjects.Values)
                    {
                        tasks.Add(entity.FlushAsync());
                    }
                    await tasks.Run();
                }
                OnFlushDirty();
            }
            finally
            {
                m_InFlush = false;
                m_IsDirty = false;
                m_DirtyObjects.Clear();
            }
        }
        protected virtual async ETTask OnFlushAsync() { await ETTask.CompletedTask; }
        /// <summary>
        /// Only forwards to the hook; it does not touch the dirty set or flags.
        /// </summary>
        public virtual async ETTask FlushAsync(DData dirty)
        {
            await OnFlushAsync(dirty);
        }
        protected virtual async ETTask OnFlushAsync(DData dirty) { await ETTask.CompletedTask; }
        /// <summary>
        /// Does not set m_InFlush, and OnFlushDirty runs after the dirty set is cleared, whereas
        /// FlushAsync calls it before.
        /// </summary>
        public virtual void Flush()
        {
            foreach (var entity in m_DirtyObjects.Values)
            {
                entity.Flush();
            }
            m_IsDirty = false;
            m_DirtyObjects.Clear();
            OnFlushDirty();
        }

        /// <summary>
        /// Produces one entry per dirty child, keyed by index; it does not clear the dirty state,
        /// so a later Flush is still needed.
        /// </summary>
        public virtual DData ExportToSync()
        {
            if (m_IsDirty == false) return null;
            DData retDB = new DData(m_DirtyObjects.Count);
            foreach (var entity in m_DirtyObjects)
            {
                retDB.Set(entity.Key, entity.Value.ExportToSync());
            }
            return retDB;
        }


        public DData ExportToUpdate()
        {
            if (m_IsDirty == false) return null;
            DData retDB = new DData(m_DirtyObjects.Count);
            foreach (var entity in m_DirtyObjects)
            {
                retDB.Set(entity.Key, entity.Value.ExportToUpdate());
            }
            return retDB;
        }
        #endregion
        #region 脏数据

        /// <summary>
        /// During FlushAsync the change is logged as an error but still recorded, and the finally
        /// block of that flush then clears it.
        /// </summary>
        public void AddDirtyObject(DEntity entity)
        {
            if (m_InFlush)
            {
                Log.Error($"{this.GetType()}/{entity.GetType()}禁止在清除脏数据过程中修改数据！");
            }
            SetToDirty();
            MergeDirtyObject(entity);
        }

        /// <summary>
        /// If an earlier entry at this index was removed, the new entity absorbs its dirty fields,
        /// turning remove plus add into a refresh. Otherwise a warning is logged. Either way, the
        /// new entity replaces the old entry.
        /// </summary>
        protected virtual void MergeDirtyObject(DEntity entity)
        {
            if (m_DirtyObjects.TryGetValue(entity.Index, out var oldEntity))
            {
                if (!oldEntity.Removed)
                {
                    Log.Warning($"Dirty entity {entity.Index} of {GetType().Name} already exist, {oldEntity}=>{entity}");
                }
                else
                {
                    //Remove + Add = Refresh
                    entity.MergeDirtyFields(oldEntity);
                }
            }
            m_DirtyObjects[entity.Index] = entity;
        }

        /// <summary>
        /// Registers with the domain only on the clean-to-dirty change, so the domain gets this
        /// container once per flush cycle.
        /// </summary>
        protected void SetToDirty()
        {
            if (m_IsDirty == false)
            {
                m_IsDirty = true;
                this.m_Domain?.AddDirtyObject(this);
            }
        }
        #endregion
        #region 数据库优化

        /// <summary>
        /// Forwards to DDomain.KEY, so key formatting stays the same as the domain's.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public string KEY(int number)
        {
            return DDomain.KEY(number);
        }
        #endregion
        #endregion
    }
}
