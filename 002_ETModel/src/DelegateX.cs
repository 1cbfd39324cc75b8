/*
 * A delegate array built on ArrayX<Delegate>. Its instances come from and return to the shared
 * Pools registry under the DelegateX type.
 */
using System;

namespace ETModel
{
    public class DelegateX : ArrayX<Delegate>
    {
        /// <summary>
        /// One shared zero-length instance that is marked as not pooled.
        /// </summary>
        public static DelegateX Empty = new DelegateX {Array = System.Array.Empty<Delegate>(), m_Size = 0, m_IsPool = false};
        protected static readonly Type s_Type = typeof(DelegateX);

        public static DelegateX Take()
        {
            return (DelegateX) Pools.Take(s_Type);
        }

        public static void GC(GCCollectionMode mode = GCCollectionMode.Optimized)
        {
            Pools.GC(s_Type, mode);
        }

        public static void Debug()
        {
            Log.Warning(Pools.Show(s_Type));
        }

        public override void Dispose()
        {
            // Read-only instances and instances with no backing array are left alone and are not
            // released to the pool.
            if (IsReadonly) return;
            if (Array == null) return;
            DoDispose();
            Pools.Release(s_Type, this);
        }

        /// <summary>
        /// Copies into a fresh pooled instance, so the caller must dispose both the copy and the
        /// source.
        /// </summary>
        public DelegateX Copy()
        {
            var items = Take();
            CopyTo(items);
            return items;
        }

        public static DelegateX Create(int len)
        {
            var items = Take();
            items.Init(len, true);
            return items;
        }
    }
}
