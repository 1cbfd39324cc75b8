/*
 * Static entry point to the pool registry for each type, shared with Pool.cs, plus array renting
 * through CustomArrayPool. Each Get or Take method looks up the pool for the exact requested type
 * under a lock on s_Pools, creates it on first use, and then takes from it. Collection pools are
 * created with a Clear callback, so lists, queues and dictionaries come back empty. Release finds
 * the same pool by type and hands the value back, and GC trims one pool or all of them by the
 * chosen mode.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Text;

namespace ETModel
{
	public partial class Pools
	{
		#region ArrayPool
        public static T[] GetArray<T>(int minLength)
        {
            // Array requests go to CustomArrayPool<T>.Instance, one for each element type.
            return CustomArrayPool<T>.Instance.Rent(minLength);
        }

        public static void Resize<T>(ref T[] array, int length)
        {
            CustomArrayPool<T>.Instance.Resize(ref array, length);
        }

        public static void Release<T>(T[] array)
		{
            CustomArrayPool<T>.Instance.Return(array, true);
		}
		#endregion

		#region List
        public static List<T> GetList<T>()
		{
            // 类型同则取对象池
            System.Type type = typeof(List<T>);
            // Only the lookup and insert hold the s_Pools lock; the Take that follows relies on
            // the pool's own lock on its stack.
            IPool pool = null;
            lock (s_Pools) // 多线程
            {
                if (!s_Pools.TryGetValue(type, out pool))
                {
                    // Clear runs when a list is stored back, so a list from GetList is empty when
                    // handed out, whether newly created or reused.
                    pool = new APool<List<T>>((v) => v.Clear());
                    s_Pools[type] = pool;
                }
            }
            return pool.Take() as List<T>;
        }

		/// <summary>
		/// The pool is also created on release, so a list made with new and released first is still
		/// stored; in that case UsedCount starts at -1.
		/// </summary>
		public static void Release<T>(List<T> value)
        {
            if (value == null) return;

            System.Type type = typeof(List<T>);
            IPool pool = null;
            lock (s_Pools)
            {
                if (!s_Pools.TryGetValue(type, out pool))
                {
                    pool = new APool<List<T>>((v) => v.Clear());
                    s_Pools[type] = pool;
                }
            }
            pool.Release(value);
        }
		#endregion

		#region Queue
		public static Queue<T> GetQueue<T>()
		{
            Type type = typeof(Queue<T>);
            IPool pool = null;
            lock (s_Pools)
            {
                if (!s_Pools.TryGetValue(type, out pool))
                {
                    pool = new APool<Queue<T>>((v) => v.Clear());
                    s_Pools[type] = pool;
                }
            }
            return pool.Take() as Queue<T>;
		}

		public static void Release<T>(Queue<T> value)
        {
            if (value == null) return;

            Type type = typeof(Queue<T>);
            IPool pool = null;
            lock (s_Pools)
            {
                if (!s_Pools.TryGetValue(type, out pool))
                {
                    pool = new APool<Queue<T>>((v) => v.Clear());
                    s_Pools[type] = pool;
                }
            }
            pool.Release(value);
        }
		#endregion

		#region Dictionary
		public static Dictionary<K, V> GetDict<K, V>()
		{
            Type type = typeof(Dictionary<K, V>);
            IPool pool = null;
            lock (s_Pools)
            {
                if (!s_Pools.TryGetValue(type, out pool))
                {
                    pool = new APool<Dictionary<K, V>>((v) => v.Clear());
                    s_Pools[type] = pool;
                }
            }
            return pool.Take() as Dictionary<K, V>;
		}

		public static void Release<K, V>(Dictionary<K, V> value)
        {
            if (value == null) return;
            
            Type type = typeof(Dictionary<K, V>);
            IPool pool = null;
            lock (s_Pools)
            {
                if (!s_Pools.TryGetValue(type, out pool))
                {
                    pool = new APool<Dictionary<K, V>>((v) => v.Clear());
                    s_Pools[type] = pool;
                }
            }
            pool.Release(value);
        }
		#endregion

		#region Default
        /// <summary>
        /// The onRelease callback counts only when this call creates the pool; later calls for the
        /// same T keep the first callback, and a pool first created by Take(Type) has none.
        /// </summary>
        public static T Take<T>(Action<T> onRelease = null) where T : class, new()
        {
            System.Type type = typeof(T);
            IPool pool = null;
            lock (s_Pools)
            {
                if (!s_Pools.TryGetValue(type, out pool))
                {
                    pool = new APool<T>(onRelease);
                    s_Pools[type] = pool;
                }
            }
            return pool.Take() as T;
        }

        /// <summary>
        /// A pool created here has no reset callback and builds instances with Activator, so the
        /// type needs a parameterless constructor.
        /// </summary>
        public static object Take(System.Type type)
        {
            IPool pool = null;
            lock (s_Pools)
            {
                if (!s_Pools.TryGetValue(type, out pool))
                {
                    pool = new APool(type);
                    s_Pools[type] = pool;
                }
            }
            return pool.Take();
        }

        public static object New(System.Type type)
        {
            return Activator.CreateInstance(type);
        }

        /// <summary>
        /// Unlike the Get methods, these two never create a pool, and a value of a type without a
        /// pool is dropped.
        /// </summary>
        public static void Release(System.Type type, object value)
        {
            if (value == null) return;
            
            if (s_Pools.TryGetValue(type, out var pools))
            {
                pools.Release(value); // 回收
            }
        }

        /// <summary>
        /// Looks up the runtime type, so a derived object goes to its own type's pool, not to its
        /// base type's.
        /// </summary>
        public static void Release(object value)
        {
            if (value == null) return;
            
            if (s_Pools.TryGetValue(value.GetType(), out var pools))
            {
                pools.Release(value);
            }
        }

        public static string Show()
        {
            StringBuilder sb = new StringBuilder();
            lock (s_Pools)
            {
                foreach (var kv in s_Pools) 
                    sb.AppendLine(kv.Value.ToString());
                return sb.ToString();
            }
        }

        /// <summary>
        /// Returns null for a type that has no pool.
        /// </summary>
        public static string Show(Type type)
        {
            if (s_Pools.TryGetValue(type, out var pools))
                return pools.ToString();
            return null;
        }

        public static void GC(GCCollectionMode mode = GCCollectionMode.Default)
        {
            lock (s_Pools)
            {
                foreach (var kv in s_Pools)
                    kv.Value.GC(mode);
            }
        }

        public static void GC(Type type, GCCollectionMode mode = GCCollectionMode.Default)
        {
            if (s_Pools.TryGetValue(type, out var pools))
                pools.GC(mode);
        }

        /// <summary>
        /// These trim only the pool for the exact closed collection type, e.g. GCList&lt;int&gt;
        /// affects List&lt;int&gt; but not List&lt;long&gt;.
        /// </summary>
        public static void GCList<T>(GCCollectionMode mode = GCCollectionMode.Default)
        {
            GC(typeof(List<T>), mode);
        }

        public static void GCQueue<T>(GCCollectionMode mode = GCCollectionMode.Default)
        {
            GC(typeof(Queue<T>), mode);
        }

        public static void GCDict<K, V>(GCCollectionMode mode = GCCollectionMode.Default)
        {
            GC(typeof(Dictionary<K, V>), mode);
        }
		#endregion
	}
}
