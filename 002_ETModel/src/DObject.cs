/*
 * Keeps one object's attributes in a DData and, when dirty tracking is on, records each change for
 * saving and syncing. Getters read DB directly. Setters go through InternalSet, InternalWrite,
 * SetStruct and InternalRemove, which call SetToDirty, record the new value (null for a removal)
 * in m_DirtyFields, then update DB. The first change after a flush creates m_DirtyFields and
 * registers the object with its DDomain. Numeric and boolean setters store zero or false as a
 * missing key. Refresh merges or replaces state from incoming data, ExportToSync and
 * ExportToUpdate expose the pending changes, and FlushAsync or Flush clear them.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace ETModel
{
    public abstract class DObject : ISyncableObject
    {
        /// <summary>
        /// Shared by every DObject instance. MutableKeys and FilterKeys both clear and refill this
        /// one list, so a list returned earlier changes on the next such call from any object and
        /// must not be held across those calls.
        /// </summary>
        protected static readonly List<string> s_TempKeys = new List<string>();

        /// <summary>
        /// Attribute store read by every getter; the constructor guarantees it is non-null. Writes
        /// made to it directly, rather than through InternalWrite, SetStruct or InternalRemove,
        /// leave no dirty record.
        /// </summary>
        protected   DData               DB;
        /// <summary>
        /// Null while there are no unflushed changes. Otherwise it maps each changed name to its
        /// new value, or to null for a removal, and it is what ExportToSync and ExportToUpdate hand
        /// out.
        /// </summary>
        protected   DData               m_DirtyFields;
        protected   DDomain             m_Domain;
        /// <summary>
        /// Fixed at construction. When false, every write goes straight to DB and SetToDirty does
        /// nothing, so m_DirtyFields stays null.
        /// </summary>
        protected readonly bool         m_MarkAsDirty;
        /// <summary>
        /// Counts SetToDirty calls while tracking is on. FlushAsync compares it before and after
        /// its await to see whether writes happened during the save. Only differences matter, so it
        /// is never reset.
        /// </summary>
        private     int                 m_DirtyWrites;

        public abstract string DataKey              { get; }

        public          bool IsInit                 { get; private set; }
        public          bool HasOwner               { get { return m_Domain != null; } }
        public          DDomain Domain              { get { return m_Domain; } }
        public          int Count                   { get => DB.Count; }
        public          ICollection<string> Keys    { get => DB.Keys; }
        public          ICollection<object> Values  { get => DB.Values; }
        
        /// <summary>
        /// Returns a snapshot of the keys in the shared s_TempKeys list. Callers can therefore
        /// remove attributes while looping over it, which a live Dictionary key collection would
        /// not allow.
        /// </summary>
        public          List<string> MutableKeys
        {
            get
            {
                s_TempKeys.Clear();
                s_TempKeys.AddRange(DB.Keys);
                return s_TempKeys;
            }
        }
        /// <summary>
        /// Keys that a full Refresh considers for removal; an override can narrow the list so some
        /// keys are never dropped. The base version returns every key, in the shared s_TempKeys
        /// list.
        /// </summary>
        protected virtual IList<string> FilterKeys
        {
            get
            {
                s_TempKeys.Clear();
                s_TempKeys.AddRange(DB.Keys);
                return s_TempKeys;
            }
        }
        //////////////////////////////////////////
        public DObject(DDomain domain, DData db, bool isMarkAsDirty = true, bool fromDomain = true)
        {
            m_Domain = domain;
            m_DirtyFields = null;
            m_MarkAsDirty = isMarkAsDirty;

            if (db != null)
            {
                if(fromDomain)
                {
                    // Takes the nested data stored under DataKey. DataKey is abstract and is read
                    // here, before a derived constructor body runs, so an override must not depend
                    // on fields that body sets.
                    DB = db.QueryData(DataKey);
                }
                else
                {
                    DB = db;
                }
            }
            // Covers both a null db and a missing DataKey entry, so DB is never null after
            // construction.
            if (DB == null)
            {
                DB = new DData();
            }
        }
        public virtual void Init()
        {
            IsInit = true;
        }
        public virtual void Dispose()
        {

        }
        //////////////////////////////////////////
        public void Import(DData db)
        {
            DB.Import(db);
        }
        /// <summary>
        /// With incremental, only the entries in db are applied: a null value removes that key, and
        /// any other value is written. Otherwise, keys from FilterKeys that db lacks are removed
        /// first, then db is applied and Init runs. Example: with DB {a:1,b:2} and db {b:3,c:null},
        /// a full refresh gives {b:3} and an incremental one gives {a:1,b:3}. In both cases c is
        /// recorded as removed when tracking is on.
        /// </summary>
        public virtual void Refresh(DData db, bool incremental = false)
        {
            if(db == null) return;

            if(incremental)
            {
                InternalRefresh(db);
            }
            else
            {
                // FilterKeys is a copy, which is why InternalRemove may delete from DB inside this
                // loop.
                foreach (var key in FilterKeys)
                {
                    if (!db.ContainsKey(key))
                    {
                        InternalRemove(key, true);
                    }
                }
                InternalRefresh(db);
                Init();
            }

            OnRefresh(db, incremental);
        }
        /// <summary>
        /// Writes pass refresh as true, but the base InternalWrite and InternalRemove ignore that
        /// flag. Refreshed values are therefore still recorded as dirty when tracking is on.
        /// </summary>
        private void InternalRefresh(DData db)
        {
            foreach (var key in db)
            {
                // 属性为空则移除
                if (key.Value == null)
                {
                    InternalRemove(key.Key, true);
                }
                else
                {
                    InternalSet(key.Key, key.Value, true);
                }
            }
        }
        /// <summary>
        /// Hook run after every Refresh with non-null data, once the data has been applied and, for
        /// a full refresh, after Init.
        /// </summary>
        protected virtual void OnRefresh(DData data, bool incremental) { }
        //////////////////////////////////////////
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public bool Contains(string attribName)
        {
            return DB.ContainsKey(attribName);
        }
        public T Get<T>(string attribName)
        {
            return DB.Query<T>(attribName);
        }
        [MethodImpl(MethodImplOptions.AggressiveInlining)]    
        public object Get(string attribName)
        {
            return DB.Query(attribName);
        }
        [MethodImpl(MethodImplOptions.AggressiveInlining)]    
        public bool GetBoolean(string attribName, bool defaultValue = false)
        {
            return DB.QueryBoolean(attribName, defaultValue);
        }
        [MethodImpl(MethodImplOptions.AggressiveInlining)]    
        public int GetInt(string attribName, int defaultValue = 0)
        {
            return DB.QueryInt(attribName, defaultValue);
        }
        [MethodImpl(MethodImplOptions.AggressiveInlining)]    
        public uint GetUInt(string attribName, uint defaultValue = 0)
        {
            return DB.QueryUInt(attribName, defaultValue);
        }
        [MethodImpl(MethodImplOptions.AggressiveInlining)]    
        public long GetLong(string attribName, long defaultValue = 0)
        {
            return DB.QueryLong(attribName, defaultValue);
        }
        [MethodImpl(MethodImplOptions.AggressiveInlining)]    
        public ulong GetULong(string attribName, ulong defaultValue = 0)
        {
            return DB.QueryULong(attribName, defaultValue);
        }
        [MethodImpl(MethodImplOptions.AggressiveInlining)]    
        public float GetFloat(string attribName, float defaultValue = 0f)
        {
            return DB.QueryFloat(attribName, defaultValue);
        }
        [MethodImpl(MethodImplOptions.AggressiveInlining)]    
        public double GetDouble(string attribName, double defaultValue = 0)
        {
            return DB.QueryDouble(attribName, defaultValue);
        }
        [MethodImpl(MethodImplOptions.AggressiveInlining)]    
        public string GetString(string attribName, string defaultValue = null)
        {
            return DB.QueryString(attribName, defaultValue);
        }
        [MethodImpl(MethodImplOptions.AggressiveInlining)]    
        public DData GetData(string attribName)
        {
            return DB.QueryData(attribName);
        }
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public T[] GetArray<T>(string key)
        {
            return DB.QueryArray<T>(key, false);
        }
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public int[] GetIntArray(string key)
        {
            return DB.QueryIntArray(key, false);
        }
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public long[] GetLongArray(string key)
        {
            return DB.QueryLongArray(key, false);
        }
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public bool[] GetBooleanArray(string key)
        {
            return DB.QueryBooleanArray(key, false);
        }
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public byte[] GetByteArray(string key)
        {
            return DB.QueryByteArray(key, false);
        }
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public string[] GetStringArray(string key)
        {
            return DB.QueryStringArray(key, false);
        }
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public DData[] GetDataArray(string key)
        {
            return DB.QueryDataArray(key, false);
        }
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public List<T> GetList<T>(string key)
        {
            return DB.QueryList<T>(key, false);
        }

        /// <summary>
        /// Passes true as the second argument, as do the long, string and DData list getters, while
        /// the array, boolean list and byte list getters pass false. What the flag does is decided
        /// in DData.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public List<int> GetIntList(string key)
        {
            return DB.QueryIntList(key, true);
        }
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public List<long> GetLongList(string key)
        {
            return DB.QueryLongList(key, true);
        }
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public List<bool> GetBooleanList(string key)
        {
            return DB.QueryBooleanList(key, false);
        }
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public List<byte> GetByteList(string key)
        {
            return DB.QueryByteList(key, false);
        }
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public List<string> GetStringList(string key)
        {
            return DB.QueryStringList(key, true);
        }
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public List<DData> GetDataList(string key)
        {
            return DB.QueryDataList(key, true);
        }
        //////////////////////////////////////////
        public void Set<T>(string name, T value) where T : class
        {
            InternalSet(name, value, false);
        }
        /// <summary>
        /// A null value is treated as a delete, so Set(name, null) and Remove(name) have the same
        /// effect.
        /// </summary>
        protected void InternalSet<T>(string name, T value, bool refresh) where T : class
        {
            if (value == null)
            {
                InternalRemove(name, refresh);
            }
            else
            {
                InternalWrite(name, value, refresh);
            }
        }
        /// <summary>
        /// SetToDirty has to run first because it creates m_DirtyFields on the first change;
        /// indexing the field while it is null would fail.
        /// </summary>
        protected virtual void InternalWrite<T>(string name, T value, bool refresh) where T : class
        {
            if(m_MarkAsDirty)
            {
                SetToDirty();
                m_DirtyFields[name] = value;
                DB.Set(name, value);
            }
            else
            {
                SetWithoutDirty(name, value);
            }
        }
        /// <summary>
        /// Value-type counterpart of InternalWrite, with the same order: mark dirty, record the
        /// value, then write it to DB.
        /// </summary>
        protected virtual void SetStruct<T>(string name, T value) where T : struct
        {
            if (m_MarkAsDirty)
            {
                SetToDirty();
                m_DirtyFields[name] = value;
                DB.Set(name, value);
            }
            else
            {
                SetWithoutDirty(name, value);
            }
        }
        /// <summary>
        /// Zero and false are stored as a missing key, which the getters read back as their default
        /// of 0 or false; the numeric setters below follow the same pattern. Writing false to a
        /// missing key still records a removal when tracking is on.
        /// </summary>
        public virtual void SetBoolean(string key, bool value)
        {
            if (value == false)
            {
                Remove(key);
            }
            else
            {
                SetStruct(key, value);
            }
        }
        public virtual void SetByte(string key, byte value)
        {
            if (value == 0)
            {
                Remove(key);
            }
            else
            {
                SetStruct(key, value);
            }
        }
        public virtual void SetInt(string key, int value)
        {
            if (value == 0)
            {
                Remove(key);
            }
            else
            {
                SetStruct(key, value);
            }
        }
        public virtual void SetUInt(string key, uint value)
        {
            if (value == 0)
            {
                Remove(key);
            }
            else
            {
                SetStruct(key, value);
            }
        }
        public virtual void SetLong(string key, long value)
        {
            if (value == 0)
            {
                Remove(key);
            }
            else
            {
                SetStruct(key, value);
            }
        }
        public virtual void SetULong(string key, ulong value)
        {
            if (value == 0)
            {
                Remove(key);
            }
            else
            {
                SetStruct(key, value);
            }
        }
        /// <summary>
        /// The zero test also matches -0.0, which is removed too. NaN never equals 0, so it is
        /// stored.
        /// </summary>
        public virtual void SetDouble(string key, double value)
        {
            if (value == 0)
            {
                Remove(key);
            }
            else
            {
                SetStruct(key, value);
            }
        }
        /// <summary>
        /// Reading with defaultValue makes a missing key count as that value. Writing the default
        /// to an absent key is therefore skipped and marks nothing dirty. Example: key missing,
        /// value false, defaultValue false gives no write.
        /// </summary>
        public void CompareSetBoolean(string key, bool value, bool defaultValue = false)
        {
            // 确保DB状态与新值一致
            if (GetBoolean(key, defaultValue) != value)
            {
                SetBoolean(key, value);
            }
        }
        /// <summary>
        /// Example: stored 7 with value 0 makes GetInt return 7, so SetInt(0) runs and removes the
        /// key. Stored 7 with value 7 does nothing.
        /// </summary>
        public void CompareSetInt(string key, int value, int defaultValue = 0)
        {
            // 确保DB状态与新值一致
            if (GetInt(key, defaultValue) != value)
            {
                SetInt(key, value);
            }
        }
        public void CompareSetLong(string key, long value, long defaultValue = 0)
        {
            // 确保DB状态与新值一致
            if (GetLong(key, defaultValue) != value)
            {
                SetLong(key, value);
            }
        }
        /// <summary>
        /// Takes key's value from data when data has the key and the value differs from the stored
        /// one; true when it was set.
        /// </summary>
        public bool TrySetInt(DData data, string key)
        {
            if (!data.ContainsKey(key) || GetInt(key) == data.QueryInt(key))
            {
                return false;
            }
            // A value of 0 in data goes through SetInt and therefore removes the key rather than
            // storing 0.
            SetInt(key, data.QueryInt(key));
            return true;
        }
        public bool TrySetLong(DData data, string key)
        {
            if (!data.ContainsKey(key) || GetLong(key) == data.QueryLong(key))
            {
                return false;
            }
            SetLong(key, data.QueryLong(key));
            return true;
        }
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void SetString(string key, string value)
        {
            Set(key, value);
        }
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void SetData(string key, DData value)
        {
            Set(key, value);
        }

        /// <summary>
        /// Writes DB only. The change is left out of ExportToSync and ExportToUpdate and does not
        /// register the object with its domain.
        /// </summary>
        public void SetNoDirty<T>(string attribName, T v)
        {
            SetWithoutDirty(attribName, v);
        }
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        protected void SetWithoutDirty<T>(string attribName, T v)
        {
            DB.Set(attribName, v);
        }
        //////////////////////////////////////////
        public virtual DData GetReadOnlyData()
        {
            // Wraps DB in ReadOnlyDData instead of returning it as GetDData does.
            return new ReadOnlyDData(DB);
        }
        //////////////////////////////////////////
        public virtual void SetFix64(string key, Fix64 value, int scale = 100)
        {
            if (value == Fix64.zero)
            {
                Remove(key);
            }
            else
            {
                SetStruct(key, (value * scale).int_value);
            }
        }
        /// <summary>
        /// Divides the stored int by scale; for example, a stored 125 with scale 100 gives 125/100.
        /// A missing key reads as 0 and returns Fix64.zero.
        /// </summary>
        public Fix64 GetFix64(string key, int scale = 100)
        {
            int value = GetInt(key);
            if (value != 0)
            {
                return (Fix64)value / scale;
            }
            return Fix64.zero;
        }
        //////////////////////////////////////////
        public DData Dump(int margin = 0)
        {
            DData out_db = new DData(Count + margin);
            out_db.Copy(DB);
            return out_db;
        }
        /// <summary>
        /// Keys missing from DB are skipped, so the result can hold fewer entries than keys has.
        /// </summary>
        public DData Dump(IList<string> keys, int margin = 0)
        {
            DData out_db = new DData(keys.Count + margin);
            foreach (var key in keys)
            {
                if (DB.ContainsKey(key))
                {
                    out_db.Set(key, DB[key]);
                }
            }
            return out_db;
        }
        /// <summary>
        /// Every current key is recorded as removed before DB.Clear, because after the clear Keys
        /// would be empty. SetToDirty runs once for the whole clear.
        /// </summary>
        public virtual void Clear()
        {
            if (m_MarkAsDirty)
            {
                SetToDirty();
                foreach (var key in Keys)
                {
                    m_DirtyFields[key] = null;
                }
            }
            
            DB.Clear();
        }
        //////////////////////////////////////////
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void Remove(string attribName)
        {
            InternalRemove(attribName, false);
        }
        [MethodImpl(MethodImplOptions.AggressiveInlining)]    
        public bool TryRemove(string attribName)
        {
            // Only an existing key is removed, so a missing key records nothing dirty, unlike
            // Remove.
            if (DB.ContainsKey(attribName))
            {
                InternalRemove(attribName, true);
                return true;
            }
            return false;
        }
        /// <summary>
        /// Records null for the name even when DB has no such key, so removing an absent attribute
        /// still makes the object dirty.
        /// </summary>
        protected virtual void InternalRemove(string name, bool refresh)
        {
            if (m_MarkAsDirty)
            {
                SetToDirty();
                m_DirtyFields[name] = null;
            }
            DB.Remove(name);
        }
        [MethodImpl(MethodImplOptions.AggressiveInlining)]    
        public void RemoveWithoutDirty(string attribName)
        {
            DB.Remove(attribName);
        }

        /// <summary>
        /// Registers the object with m_Domain only when it creates a new dirty set. The object is
        /// therefore queued once, until FlushAsync or Flush sets m_DirtyFields back to null.
        /// </summary>
        public virtual void SetToDirty(bool markDirty = false)
        {
            if (m_MarkAsDirty)
            {
                m_DirtyWrites++;
                if (m_DirtyFields == null)
                {
                    m_DirtyFields = new DData();
                    m_Domain.AddDirtyObject(this);
                }
            }
        }
        /// <summary>
        /// Has the shape foreach looks for, so a DObject can be looped over directly to get DB's
        /// key/value pairs.
        /// </summary>
        public Dictionary<string, object>.Enumerator GetEnumerator()
        {
            return DB.GetEnumerator();
        }
        [MethodImpl(MethodImplOptions.AggressiveInlining)]    
        public DData GetDData()
        {
            // Returns DB itself, so changes made through it bypass dirty tracking.
            return DB;
        }
        [MethodImpl(MethodImplOptions.AggressiveInlining)]    
        public DDomain GetOwner()
        {
            return m_Domain;
        }
        /// <summary>
        /// Returns m_DirtyFields itself, or null when nothing changed, whereas ExportToUpdate
        /// builds a new DData.
        /// </summary>
        public virtual DData ExportToSync()
        {
            return m_DirtyFields;
        }
        /// <summary>
        /// Returns DData.Empty when clean, so callers never get null; otherwise it returns a new
        /// DData built from the dirty set.
        /// </summary>
        public virtual DData ExportToUpdate()
        {
            if (m_DirtyFields == null)
            {
                return DData.Empty;
            }
            else
            {
                return new DData(m_DirtyFields);
            }
        }
        protected virtual void OnFlushDirty()
        { 

        }
        /// <summary>
        /// The dirty set is cleared only after OnFlushAsync completes, so a failing save leaves it
        /// for a retry. Writes made during the await keep the set and queue the object again.
        /// </summary>
        public virtual async ETTask FlushAsync()
        {
            // Snapshot of the set and the write counter taken before awaiting, so the state after
            // the save can be compared with them.
            DData dirty = m_DirtyFields;
            int writes = m_DirtyWrites;
            await OnFlushAsync();
            // The reference differs when a write during the save created a new set, or when Flush
            // cleared the set while the save ran. Either way there is nothing left to clear here.
            if (m_DirtyFields != dirty)
            {
                // A set created during the save is already queued with the domain.
                return;
            }
            // The same set with more writes means changes arrived during the save and may not be
            // in it, so the set is kept and the object queued again. Example: writes was 3, and a
            // SetInt during the await makes m_DirtyWrites 4.
            if (dirty != null && m_DirtyWrites != writes)
            {
                m_Domain.AddDirtyObject(this);
                return;
            }
            // Reached only when no write happened during the save, including when there was no
            // dirty set at all.
            m_DirtyFields = null;
            OnFlushDirty();
        }
        protected virtual async ETTask OnFlushAsync()
        {
            await ETTask.CompletedTask;
        }
        /// <summary>
        /// Only forwards the given set to OnFlushAsync(DData); it neither reads nor clears
        /// m_DirtyFields.
        /// </summary>
        public virtual async ETTask FlushAsync(DData dirty)
        {
            await OnFlushAsync(dirty);
        }
        protected virtual async ETTask OnFlushAsync(DData dirty)
        {
            await ETTask.CompletedTask;
        }
        /// <summary>
        /// Drops pending changes at once without calling any save hook, then runs OnFlushDirty.
        /// </summary>
        public virtual void Flush()
        {
            m_DirtyFields = null;
            OnFlushDirty();
        }
        public override string ToString()
        {
            // A leading * marks an object with unflushed changes.
            if(m_DirtyFields != null)
            {
                return string.Format("*{0}", DB.ToString());
            }
            return DB.ToString();
        }
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public string KEY(int number)
        {
            return DDomain.KEY(number);
        }
    }
}
