using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace ETModel
{
    /// <summary>
    /// Root of one stored record (a role, a guild, a world): owns its parts by DataKey and keeps
    /// the list of parts changed since the last flush.
    /// </summary>
    public abstract class DDomain
    {
        protected string m_DomainKey;
        public string DomainKey => m_DomainKey;

        /// <summary>
        /// Every registered part by DataKey.
        /// </summary>
        protected Dictionary<string, ISyncableObject> m_AllSyncableDatas = new Dictionary<string, ISyncableObject>();

        /// <summary>
        /// Parts changed since the last flush, each once; created by the subclass with its size.
        /// </summary>
        protected ArrayX<ISyncableObject> m_DirtyObjects;

        protected long m_LastAccessTime;

        /// <summary>
        /// True while some part has changes not yet flushed.
        /// </summary>
        public bool IsDirty => m_DirtyObjects.Count > 0;

        protected DDomain(string domainKey)
        {
            m_DomainKey = domainKey;
        }

        public T AddDObject<T>(T obj) where T : DObject
        {
            m_AllSyncableDatas[obj.DataKey] = obj;
            return obj;
        }

        public T AddDContainer<T>(T container) where T : DContainer
        {
            m_AllSyncableDatas[container.DataKey] = container;
            return container;
        }

        public T GetDObject<T>(string key) where T : DObject
        {
            return m_AllSyncableDatas.TryGetValue(key, out var obj) ? obj as T : null;
        }

        public T GetDContainer<T>(string key) where T : DContainer
        {
            return m_AllSyncableDatas.TryGetValue(key, out var obj) ? obj as T : null;
        }

        /// <summary>
        /// Refreshes each part named in data with its section; keys of no part are skipped.
        /// </summary>
        public void Refresh(DData data, bool incremental = false)
        {
            foreach (var item in data)
            {
                if (m_AllSyncableDatas.TryGetValue(item.Key, out var obj))
                {
                    obj.Refresh(item.Value as DData, incremental);
                }
            }
        }

        public virtual void Init()
        {
            foreach (var obj in m_AllSyncableDatas.Values)
            {
                obj.Init();
            }
        }

        /// <summary>
        /// Empties every part; each part marks itself dirty, so the emptied state is saved.
        /// </summary>
        public virtual void Clear()
        {
            foreach (var obj in m_AllSyncableDatas.Values)
            {
                if (obj is DObject o)
                {
                    o.Clear();
                }
                else if (obj is DContainer c)
                {
                    c.Clear();
                }
            }
        }

        public virtual void Dispose()
        {
            foreach (var obj in m_AllSyncableDatas.Values)
            {
                obj.Dispose();
            }
        }

        /// <summary>
        /// Parts call this on their first change after a flush, so each is listed once.
        /// </summary>
        public virtual void AddDirtyObject(ISyncableObject ob)
        {
            m_DirtyObjects.Add(ob);
        }

        /// <summary>
        /// Saves each changed part and empties the dirty list.
        /// </summary>
        public virtual async ETTask FlushAsync()
        {
            if (m_DirtyObjects.Count > 0)
            {
                using (var tasks = MultiTask.Create())
                {
                    foreach (var obj in m_DirtyObjects)
                    {
                        tasks.Add(obj.FlushAsync());
                    }
                    m_DirtyObjects.Clear();
                    await tasks.Run();
                }
            }
        }

        /// <summary>
        /// The whole record, for loading it elsewhere.
        /// </summary>
        public abstract DData ExportToDbase();

        /// <summary>
        /// The changes since the last flush, by DataKey.
        /// </summary>
        public abstract DData ExportToUpdate();

        private static readonly string[] s_Keys = new string[256];

        /// <summary>
        /// The field key for a number; keys of small numbers are made once and shared.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static string KEY(int number)
        {
            if (number >= 0 && number < s_Keys.Length)
            {
                return s_Keys[number] ??= number.ToString();
            }
            return number.ToString();
        }

        /// <summary>
        /// The number of a key made by KEY.
        /// </summary>
        public static int INDEX(string key)
        {
            return int.Parse(key);
        }
    }
}
