/*
 * Object pools for reusing instances. Pool<T> forwards Take, GC and Dispose to Pools for its own
 * type, ConcurrentPool<T> keeps one locked list per closed type, and the nested APool classes each
 * hold the instances of one type. Instances are handed out last-in first-out and created by
 * constructor when the store is empty. On release they are stored only while the store is below a
 * size cap. GC trims a store in one of three ways: Forced empties it, Optimized keeps the lower
 * half, and any other mode keeps just one.
 */
using System;
using System.Collections.Generic;

namespace ETModel
{
	public abstract class Pool<T> : IDisposable where T : class, new()
	{
        protected static readonly Type s_Type = typeof(T);

		/// <summary>
		/// With isPool false, reuse is skipped and the instance comes from Pools.New; with true, it
		/// goes through the pool for T.
		/// </summary>
		public static T Take(bool isPool = true) 
		{
            return isPool ? Pools.Take(s_Type) as T : Pools.New(s_Type) as T;
		}
        
        public static void GC(GCCollectionMode mode = GCCollectionMode.Default)
        {
            Pools.GC(s_Type, mode);
        }

		public static void Debug()
        {
            Log.Warning(Pools.Show(s_Type));
        }

		public virtual void Dispose() 
		{
            // Releases under s_Type, the generic argument, rather than this.GetType(), so a
            // derived instance lands in T's pool.
            Pools.Release(s_Type, this);
		}
	}
	
    public abstract class ConcurrentPool<T> : IDisposable where T : class, new()
    {
        /// <summary>
        /// As a static field of a generic class, this list exists once per closed
        /// ConcurrentPool&lt;T&gt; and is shared across threads through the lock.
        /// </summary>
        protected static readonly List<IDisposable> s_Pool = new List<IDisposable>();

        public static T Take()
        {
            lock (s_Pool)
            {
                int count = s_Pool.Count;
                if (count == 0)
                {
                    return new T();
                }
                // Taking from the end avoids shifting the rest of the list.
                int index = count - 1;
                T value = s_Pool[index] as T;
                s_Pool.RemoveAt(index);
                return value;
            }
        }

        public static void GC(GCCollectionMode mode = GCCollectionMode.Default)
        {
            lock (s_Pool)
            {
            switch (mode)
            {
            case GCCollectionMode.Forced:
                s_Pool.Clear();
                break;
                
            case GCCollectionMode.Optimized:
                {
                    var count = s_Pool.Count;
                    if (count > 1)
                    {
                        // Keeps count >> 1 items. With 5 stored, index is 2 and RemoveRange(2, 3)
                        // leaves 2; with 1 stored, nothing is removed.
                        var index = count >> 1; // 优化的方法为保留一半
                        s_Pool.RemoveRange(index, count - index);
                    }
                }
                break;
                
            default:
                {
                    var count = s_Pool.Count;
                    if (count > 1)
                    {
                        s_Pool.RemoveRange(1, count - 1);
                    }
                }
                break;
            }
            }
        }

        public virtual void Dispose()
        {
            lock (s_Pool)
            {
                // The limit here is a fixed 100, separate from Pools.PoolSize; past it, the
                // disposed object is simply not stored.
                if (s_Pool.Count < 100)
                {
                    s_Pool.Add(this);
                }
            }
        }
    }

    public partial class Pools
    {
        /// <summary>
        /// One cap is shared by every APool store and read on each Release, so changing it affects
        /// all types at once.
        /// </summary>
        public static int PoolSize = 100; // List池  Queue池 Dict池 随机类型池 最大的池的容量

        private static readonly Dictionary<Type, IPool> s_Pools = new Dictionary<Type, IPool>(); // 池子   不同的类型以实现字典池

        private abstract class IPool  // 内部类
        {
            protected readonly List<object> m_Stack = new List<object>(); // 存储所有的实例
            /// <summary>
            /// Take increments this and Release decrements it, even when the released value is
            /// dropped for being over the cap. UsedCount therefore tracks handed-out instances
            /// rather than stored ones.
            /// </summary>
            protected int m_UsedCount; // 当前正在使用计数

            public int Count { get { return m_Stack.Count; } }
            public int UsedCount { get { return m_UsedCount; } }

            public abstract object Take();
            public abstract void Release(object value);
            public abstract void GC(GCCollectionMode mode);
        }

        private class APool : IPool  // 只有一个类型
        {
            protected Type m_Type;

            public APool(Type type) { m_Type = type; }

            public override object Take()
            {
                lock (m_Stack)
                {
                    m_UsedCount++;
                    var count = m_Stack.Count;
                    object value = null;
                    if (count == 0)
                    {
                        value = Activator.CreateInstance(m_Type);
                    }
                    else
                    {
                        var index = count - 1;
                        value = m_Stack[index];
                        m_Stack.RemoveAt(index);
                    }
                    return value;
                }
            }

            public override void Release(object value)
            {
                // A null release returns before the used count changes.
                if (value == null) return;

                lock (m_Stack)
                {
                    m_UsedCount--;
                    if (Count >= PoolSize) return; // 超出最大容量
                    m_Stack.Add(value);
                }
            }

            public override void GC(GCCollectionMode mode)
            {
                lock (m_Stack)
                {
                    switch (mode)
                    {
                    case GCCollectionMode.Forced:
                        m_Stack.Clear();
                        break;

                    case GCCollectionMode.Optimized:
                        {
                            var count = m_Stack.Count;
                            if (count > 1)
                            {
                                // With 5 stored, index is 2 and 3 are removed, leaving 2; the
                                // Default branch below would leave 1.
                                var index = count / 2; // 优化的方法为保留一半
                                m_Stack.RemoveRange(index, count - index);
                            }
                        }
                        break;

                    default:
                        {
                            var count = m_Stack.Count;
                            if (count > 1)
                            {
                                m_Stack.RemoveRange(1, count - 1);
                            }
                        }
                        break;
                    }
                }

            }

            public override string ToString()
            {
                return $"{m_Type.Name}: Used({UsedCount}), Available({Count})";
            }
        }

        private class APool<T> : APool where T : class, new() //  Pool<List<int>>
        {
            protected Action<T> m_OnRelease;  // 列表清零的操作

            public APool(Action<T> onRelease = null) : base(typeof(T)) { m_OnRelease = onRelease; }

            public override void Release(object value)
            {
                if (value == null) return;

                lock (m_Stack)
                {
                    m_UsedCount--;
                    if (Count >= PoolSize) return;

                    // The reset callback runs after the cap check, so only values that will be
                    // stored are reset. It receives value as T, which is null for a value of
                    // another type.
                    m_OnRelease?.Invoke(value as T);
                    m_Stack.Add(value);
                }
            }
        }
    }
}
