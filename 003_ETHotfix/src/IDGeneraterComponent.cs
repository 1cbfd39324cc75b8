/*
 * Hands out increasing long ids that start just above a configurable start value and skip any id
 * held in a retained set. Awake resets the counter and start to 0, and InitStart sets both.
 * GetAndRetain reserves the id it returns, so that id is skipped after the counter wraps.
 */
using System.Collections.Generic;
using ETModel;

namespace ETHotfix
{
    [ObjectSystem]
    public class IDGeneraterAwakeSystem : AwakeSystem<IDGeneraterComponent>
    {
        public override void Awake(IDGeneraterComponent self)
        {
            self.Awake();
        }
    }

    [HideInHierarchy]
    public class IDGeneraterComponent : Component
    {
        /// <summary>
        /// m_Id holds the last id returned, and m_Start is the value the counter wraps back to.
        /// </summary>
        private long m_Id;
        private long m_Start;
        /// <summary>
        /// The set is created lazily on the first Retain and cleared on dispose.
        /// </summary>
        private HashSet<long> m_RetainSet;

        public void Awake()
        {
            m_Id = 0;
            m_Start = 0;
        }

        protected override void OnDisposed()
        {
            m_RetainSet = null;
        }

        /// <summary>
        /// 初始id
        /// </summary>
        public void InitStart(long start)
        {
            // For example, after InitStart(1000), Get returns 1001, then 1002.
            m_Id = start;
            m_Start = start;
        }

        /// <summary>
        /// 获取唯一ID 从start开始
        /// </summary>
        public long Get()
        {
            // At long.MaxValue the counter wraps to m_Start instead of overflowing, so the next id
            // is m_Start+1 again.
            if (m_Id >= long.MaxValue)
            {
                m_Id = m_Start;
            }
            // The counter advances at least once, then keeps going past retained ids; with m_Id 4
            // and 5 retained, Get returns 6.
            do
            {
                m_Id++;
            } while (m_RetainSet != null && m_RetainSet.Contains(m_Id));
            return m_Id;
        }

        public long GetAndRetain()
        {
            long id = Get();
            Retain(id);
            return id;
        }

        public void Retain(long key, bool isRetain = true)
        {
            if (isRetain)
            {
                if (m_RetainSet == null)
                {
                    m_RetainSet = new HashSet<long>();
                }
                m_RetainSet.Add(key);
            }
            else
            {
                // Passing isRetain false releases the key; if nothing was ever retained, this does
                // nothing.
                m_RetainSet?.Remove(key);
            }

        }
    }
}
