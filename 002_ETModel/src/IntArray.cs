/*
 * ArrayX specialised for int that pools instances under its own type. Take, Create and Copy get
 * instances from Pools keyed by s_Type. Dispose releases the backing array, then returns the
 * instance under that key. GC and Debug trim and report that pool.
 */
using System;

namespace ETModel
{
public class IntArray : ArrayX<int>
{
    protected static readonly Type s_Type = typeof(IntArray);
    
    public static new IntArray Empty = new IntArray()
    {
        Array = System.Array.Empty<int>(),
        m_Size = 0,
        m_IsPool = false
    };

    public static new IntArray Take(bool isPool)
    {
        return (IntArray)(isPool ? Pools.Take(s_Type): Pools.New(s_Type));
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

    public IntArray Copy()
    {
        IntArray array = Take(m_IsPool);
        CopyTo(array);
        return array;
    }

    /// <summary>
    /// Storage size and pooling come from len and isPool.
    /// </summary>
    public static new IntArray Create(int len, bool debug = true, bool isPool = true)
    {
        var array = Take(isPool);
        array.Init(len, isPool);
        return array;
    }
}
}
