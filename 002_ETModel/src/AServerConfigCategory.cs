/*
 * Loads one cluster's server configs from JSON into an id-keyed table and a flat array, then hands
 * them out by id, round-robin, modulo or random pick. Initialize builds both m_Configs and
 * m_Values, so it must run before Bind, Get, Contains or any selection method. The generic
 * subclass does the parsing. The non-generic base lets callers hold categories of different config
 * types side by side and reach them by AppType.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace ETModel
{
    public abstract class AServerConfigCategory
    {
        public abstract AppType AppType { get; }
        public abstract ICollection<int> Keys { get; }
        public abstract AServerConfig[] Values { get; }
        public abstract int Count { get; }

        public abstract void Initialize();
        public abstract void Bind();
        public abstract AServerConfig Get(int id);
        public abstract bool Contains(int id);
    }

    public abstract class AServerConfigCategory<T> : AServerConfigCategory where T : AServerConfig
    {
        /// <summary>
        /// Keyed by each config's Id. A duplicate Id makes Add throw, and the catch below rethrows
        /// that as a parse failure that names the offending JSON entry.
        /// </summary>
        protected Dictionary<int, T> m_Configs;
        /// <summary>
        /// Snapshot of the table's values in dictionary enumeration order. Every index-based
        /// selection reads this array, not the dictionary.
        /// </summary>
        protected T[] m_Values;

        /// <summary>
        /// Round-robin cursor. Initialize seeds it with a random offset below the array length.
        /// </summary>
        protected int m_Polling;

        public override ICollection<int> Keys => m_Configs.Keys;
        public override AServerConfig[] Values => m_Values;
        public override int Count => m_Configs.Count;

        public T Default { get; protected set; }

        public override void Initialize()
        {
            int index = 0;
            // Each config receives this group index together with its running position in the JSON
            // list.
            int group = AppTypeHelper.Index(AppType);
            var datas = ConfigHelper.GetJsonDatas($"Cluster/{typeof(T).Name}");
            // With no JSON data, an empty table is kept and an error is logged instead of
            // throwing, so Count is 0.
            if(datas == null)
            {
                m_Configs = new Dictionary<int, T>();
                Log.Error($"Server config of Cluster/{typeof(T).Name} is empty, please check!!!");
            }
            else
            {
                m_Configs = new Dictionary<int, T>(datas.Length);
                foreach (var data in datas)
                {
                    try
                    {
                        var config = Activator.CreateInstance(typeof(T)) as T;
                        config.Initialize(this, group, data, index++);
                        m_Configs.Add(config.Id, config);
                        // Only the first config that parses successfully becomes Default.
                        Default ??= config;
                    }
                    catch (Exception e)
                    {
                        throw new Exception($"Parse json fail: {typeof(T).Name}, {data}", e);
                    }
                }
            }
            m_Values = m_Configs.Values.ToArray();
            m_Polling = RandomX.I.Next(m_Values.Length);
        }

        public override void Bind()
        {
            foreach (var item in m_Values)
            {
                item.Bind();
            }
        }

        public override T Get(int id)
        {
            return !m_Configs.TryGetValue(id, out var value) ? null : value;
        }

        public override bool Contains(int id)
        {
            return m_Configs.ContainsKey(id);
        }

        public T Polling()
        {
            // Resets the cursor to 0 before it can reach int.MaxValue. The modulo below keeps the
            // index in range.
            if (++m_Polling == int.MaxValue)
            {
                m_Polling = 0;
            }
            return m_Values[m_Polling % m_Values.Length];
        }

        public T Polling(int skip)
        {
            if(++m_Polling == int.MaxValue)
            {
                m_Polling = 0;
            }
            // Clamping leaves at least one slot. For example, skip 9 with 5 values becomes 4, so
            // index 4 is always returned.
            skip = Math.Min(skip, m_Values.Length - 1);
            // Picks only from indices skip..Length-1. With 5 values, skip 2 and cursor 7: 7 % 3 +
            // 2 = 3.
            int index = m_Polling % (m_Values.Length - skip) + skip;
            return m_Values[index];
        }

        public T Select(int value)
        {
            // Maps a value onto an index. For example, 12 with 5 values picks index 2.
            return m_Values[value % m_Values.Length];
        }

        public T Select(RandomX random)
        {
            return m_Values[random.Next(m_Values.Length)];
        }
    }
}
