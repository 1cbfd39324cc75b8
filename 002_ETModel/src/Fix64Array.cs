/*
 * ArrayX specialised for Fix64 that pools instances under its own type. Take, Create and Copy get
 * instances from Pools keyed by s_Type. Dispose releases the backing array, then returns the
 * instance under that key. GC and Debug trim and report that pool.
 */
using System;

namespace ETModel
{
public class Fix64Array : ArrayX<global::Fix64>
{
	protected static readonly Type s_Type = typeof(Fix64Array);
	
	/// <summary>
	/// Its own read-only sentinel, hiding the base Empty so it has the derived type.
	/// </summary>
	public static new Fix64Array Empty = new Fix64Array()
	{
		Array = System.Array.Empty<global::Fix64>(),
		m_Size = 0,
		m_IsPool = false
	};

	public static new Fix64Array Take(bool isPool)
	{
		return (Fix64Array)(isPool ? Pools.Take(s_Type): Pools.New(s_Type));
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

	public Fix64Array Copy()
	{
		Fix64Array array = Take(m_IsPool);
		CopyTo(array);
		return array;
	}

	public static new Fix64Array Create(int len, bool isPool = true)
	{
		var array = Take(isPool);
		array.Init(len, isPool);
		return array;
	}
}
}
