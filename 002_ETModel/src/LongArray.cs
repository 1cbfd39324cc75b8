/*
 * ArrayX specialised for long that pools instances under its own type. Take, Create and Copy get
 * instances from Pools keyed by s_Type. Dispose releases the backing array, then returns the
 * instance under that key. GC and Debug trim and report that pool.
 */
using System;

namespace ETModel
{
public class LongArray : ArrayX<long>
{
    protected static readonly Type s_Type = typeof(LongArray);
    
    public static new LongArray Empty = new LongArray()
    {
        Array = System.Array.Empty<long>(),
        m_Size = 0,
        m_IsPool = false
    };

    public static new LongArray Take(bool isPool)
    {
        return (LongArray)(isPool ? Pools.Take(s_Type): Pools.New(s_Type));
    }

    public static void GC(GCCollectionMode mode = GCCollectionMode.Optimized)
    {
        Pools.GC(s_Type, mode);
    }

    public static void Debug()
    {
        // ?? "" means a null report is logged as an empty string.
        Log.Warning(Pools.Show(s_Type) ?? "");
    }

    public override void Dispose()
    {
        if (this.IsReadonly)
        {
            return;
        }
        if (Array != null)
        {
            DoDispose();
            Pools.Release(s_Type, this);
        }
    }

    /// <summary>
    /// The copy comes from the same kind of source as this instance; default (zero) items are not
    /// copied.
    /// </summary>
    public LongArray Copy()
    {
        LongArray array = Take(m_IsPool);
        CopyTo(array);
        return array;
    }

    public static new LongArray Create(int len = 1, bool isPool = true)
    {
        var array = Take(isPool);
        array.Init(len, isPool);
        return array;
    }
}
}
