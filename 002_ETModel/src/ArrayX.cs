/*
 * Growable list over a plain array that can be taken from and returned to Pools, with its live
 * length kept separately in m_Size. Adds grow the backing array on demand. Removals either shift
 * items left or leave a default-valued hole that Filter or Refresh can compact later. Instances
 * are taken from and released to a pool, and the shared Empty instance is never disposed.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace ETModel
{
public class ArrayX<T> : Pool<ArrayX<T>>, IList<T>
{
	/// <summary>
	/// Shared zero-length instance. Dispose skips it through IsReadonly.
	/// </summary>
	public static ArrayX<T> Empty = new ArrayX<T>()
	{
		Array = System.Array.Empty<T>(),
		m_Size = 0,
		m_IsPool = false
	};
	
	public bool IsReadonly { get { return this == ArrayX<T>.Empty; } }

	protected int m_Size;

	protected bool m_IsPool;
	/// <summary>
	/// Length and Count report the items in use; Capacity reports the size of the backing array.
	/// </summary>
	public int Length { get { return m_Size; } }
	public int Count { get { return m_Size; } }
	public int Capacity { get { return Array.Length; } }
	public T[] Array;

	public T this[int index]
	{
		get { return Array[index]; }
		// Assigning at index m_Size appends and grows the array if needed. Any other index is
		// overwritten in place.
		set
		{
			if (index == m_Size)
			{
				Add(value);
				return;
			}
			Array[index] = value;
		}
	}

	/// <summary>
	/// Pooled storage comes from Pools.GetArray. Unpooled storage of length 0 shares the runtime's
	/// empty array. The size always restarts at 0.
	/// </summary>
	protected void Init(int length, bool isPool = true)
	{
		m_IsPool = isPool;
		if (isPool)
		{
			Array = Pools.GetArray<T>(length);
		}
		else
		{
			Array = length == 0 ? System.Array.Empty<T>() : new T[length];
		}
		m_Size = 0;
	}

	public override void Dispose()
	{
		if (this.IsReadonly)
		{
			return;
		}
		
		if (this.Array != null)
		{
			DoDispose();
			base.Dispose();
		}
	}

	/// <summary>
	/// Pooled arrays go back to Pools. Afterwards Array is null, which makes a second Dispose do
	/// nothing.
	/// </summary>
	protected void DoDispose()
	{
		if (m_IsPool)
		{
			Pools.Release(Array);
		}
		Array = null;
		m_Size = 0;
		m_IsPool = false;
	}

	/// <summary>
	/// For unpooled storage, a length of 0 or less means grow: 0 becomes 1, and otherwise capacity
	/// doubles, for example from 4 to 8. Only the first m_Size items are copied. Pooled storage is
	/// handed to Pools.Resize instead.
	/// </summary>
	public void Resize(int length)
	{
		if (m_IsPool)
		{
			Pools.Resize(ref Array, length);
			return;
		}

		if (length <= 0)
		{
			length = Array.Length;
			if (length == 0)
			{
				length = 1;
			}
			else
			{
				length *= 2;
			}
		}
		T[] newArray = new T[length];
		if (m_Size > 0)
		{
			System.Array.Copy(Array, 0, newArray, 0, m_Size);
		}
		Array = newArray;
	}

	public int IndexOf(T item, int start)
	{
		EqualityComparer<T> comparer = s_DefaultComparer;
		for (int i = start; i < m_Size; i++)
		{
			if (comparer.Equals(item, Array[i]))
			{
				return i;
			}
		}
		return -1;
	}

	/// <summary>
	/// n counts from 1. IndexOfN(x, 2) returns the index of the second x, or -1 when there are
	/// fewer than two.
	/// </summary>
	public int IndexOfN(T item, int n)
	{
		int nn = 1;
		EqualityComparer<T> comparer = s_DefaultComparer;
		for (int i = 0; i < m_Size; i++)
		{
			if (comparer.Equals(item, Array[i]))
			{
				if (nn == n)
				{
					return i;
				}
				nn++;
			}
		}
		return -1;
	}

	public void Insert(int index, T item)
	{
		if (Array.Length <= m_Size)
		{
			Resize(0);
		}
		// Shifts the tail right by one. For example, inserting at 1 with size 3 moves items 1..2
		// to 2..3.
		if (index < m_Size)
		{
			System.Array.Copy(Array, index, Array, index + 1, m_Size - index);
		}
		Array[index] = item;
		m_Size++;
	}

	public void InsertRange(int index, IEnumerable<T> collection)
	{
		if (collection == null)
		{
			return;
		}
		// A collection with a known count makes the array grow once and is copied in bulk. Any
		// other sequence is inserted one item at a time, with index advancing so its order is
		// kept.
		var c = collection as ICollection<T>;
		if (c != null)
		{
			int count = c.Count;
			if (count > 0)
			{
				EnsureCapacity(m_Size + count);
				if (index < m_Size)
				{
					System.Array.Copy(Array, index, Array, index + count, m_Size - index);
				}
				c.CopyTo(Array, index);
				m_Size += count;
			}
		}
		else
		{
			using (var enumerator = collection.GetEnumerator())
			{
				while (enumerator.MoveNext())
				{
					Insert(index++, enumerator.Current);
				}
			}
		}
	}

	public void Add(T item)
	{
		if (Array.Length <= m_Size)
		{
			Resize(0);
		}
		Array[m_Size++] = item;
	}

	public void AddRange(ArrayX<T> array, bool skipDefault = true)
	{
		if (array == null || array.Length == 0)
		{
			return;
		}
		// When skipDefault is true, items equal to default(T), such as 0 or null, are dropped.
		if (skipDefault)
		{
			EqualityComparer<T> comparer = s_DefaultComparer;
			for (int i = 0; i < array.Length; i++)
			{
				T item = array[i];
				if(skipDefault && comparer.Equals(item, default(T)))
				{
					continue;
				}
				Add(item);
			}
			return;
		}
		// ArrayX is an ICollection, so this call takes InsertRange's bulk-copy path.
		InsertRange(m_Size, array);
	}

	public void AddRange(List<T> array, bool skipDefault = true)
	{
		if (array == null || array.Count == 0)
		{
			return;
		}
		if (skipDefault)
		{
			EqualityComparer<T> comparer = s_DefaultComparer;
			for (int i = 0; i < array.Count; i++)
			{
				T item = array[i];
				if(skipDefault && comparer.Equals(item, default(T)))
				{
					continue;
				}
				Add(item);
			}
			return;
		}
		InsertRange(m_Size, array);
	}

	protected void EnsureCapacity(int length)
	{
		if (Capacity < length)
		{
			Resize(length);
		}
	}
	
	/// <summary>
	/// Removes from the front by shifting every remaining item left, so it costs time proportional
	/// to Count.
	/// </summary>
	public T Dequeue()
	{
		if (m_Size == 0)
		{
			return default;
		}

		T result = Array[0];
		m_Size--;
		if (m_Size > 0)
		{
			System.Array.Copy(Array, 1, Array, 0, m_Size);
		}
		// The vacated slot is cleared so it doesn't keep a reference alive.
		Array[m_Size] = default;
		return result;
	}

	public T Pop()
	{
		if (m_Size == 0)
		{
			return default;
		}

		T result = Array[--m_Size];
		Array[m_Size] = default;
		return result;
	}

	public bool Remove(T item, bool trim)
	{
		int num = IndexOf(item);
		if (num >= 0)
		{
			RemoveAt(num, trim);
			return true;
		}
		return false;
	}

	public bool Remove(T item)
	{
		return Remove(item, true);
	}

	/// <summary>
	/// Without trim, the slot is set to default and Count stays the same. This leaves a hole that
	/// Refresh removes.
	/// </summary>
	public void RemoveAt(int index, bool trim)
	{
		if (trim)
		{
			m_Size--;
			if (index < m_Size)
			{
				System.Array.Copy(Array, index + 1, Array, index, m_Size - index);
			}
			Array[m_Size] = default;
		}
		else
		{
			Array[index] = default;
		}
	}

	public void RemoveAt(int index)
	{
		RemoveAt(index, true);
	}

	public void Clear()
	{
		// Only the used range is cleared; the capacity is kept.
		System.Array.Clear(Array, 0, m_Size);
		m_Size = 0;
	}

	private static EqualityComparer<T> s_DefaultComparer = EqualityComparer<T>.Default;
	
	public ArrayX<T>.Enumerator GetEnumerator()
	{
		return new ArrayX<T>.Enumerator(this);
	}
		
	public int IndexOf(T item)
	{
		return IndexOf(item, 0);
	}

	public bool Contains(T item)
	{
		return IndexOf(item) >= 0;
	}

	public void CopyTo(int index, T[] array, int arrayIndex, int count)
	{
		System.Array.Copy(Array, index, array, arrayIndex, count);
	}
	
	public void CopyTo(T[] array, int arrayIndex)
	{
		System.Array.Copy(Array, 0, array, arrayIndex, m_Size);
	}

	public void CopyTo(T[] array)
	{
		System.Array.Copy(Array, 0, array, 0, m_Size);
	}

	private static Func<T, bool> s_DefaultFilter = FilterDefault;

	private static bool FilterDefault(T value)
	{
		return !s_DefaultComparer.Equals(value, default(T));
	}

	public void Refresh()
	{
		Filter((Func<T, bool>) null);
	}

	/// <summary>
	/// Stable in-place compaction that keeps the items for which filter returns true. With no
	/// filter, non-default items are kept. For example, [1,0,3] becomes [1,3] and slot 2 is
	/// cleared.
	/// </summary>
	public void Filter(Func<T, bool> filter = null)
	{
		if (filter == null)
		{
			filter = s_DefaultFilter;
		}
		int current = 0;
		for (int i = 0; i < m_Size; i++)
		{
			if (filter(Array[i]))
			{
				if (i != current)
				{
					Array[current] = Array[i];
				}
				current++;
			}
		}
		if (m_Size != current)
		{
			System.Array.Clear(Array, current, m_Size - current);
			m_Size = current;
		}
	}

	//这种自动装箱的方式不会有GC
	public void Filter(FuncWrapper<T, bool> filter)
	{
		int current = 0;
		for (int i = 0; i < m_Size; i++)
		{
			if (filter.Invoke(Array[i]))
			{
				if (i != current)
				{
					Array[current] = Array[i];
				}
				current++;
			}
		}
		if (m_Size != current)
		{
			System.Array.Clear(Array, current, m_Size - current);
			m_Size = current;
		}
	}

	/// <summary>
	/// The target gets pooled storage sized to Length and is then filled by AddRange with its
	/// default skipDefault. Default items are therefore not copied, so [5,0,7] copies as [5,7].
	/// </summary>
	protected void CopyTo(ArrayX<T> array)
	{
		array.Init(Length, true);
		array.AddRange(this);
	}

	/// <summary>
	/// Take comes from the Pool base class; Init then gives the instance storage with len slots.
	/// </summary>
	public static ArrayX<T> Create(int len = 1, bool isPool = true)
	{
		var array = ArrayX<T>.Take(isPool);
		array.Init(len, isPool);
		return array;
	}

	bool ICollection<T>.IsReadOnly => this == ArrayX<T>.Empty;

	IEnumerator<T> IEnumerable<T>.GetEnumerator()
    {
		return GetEnumerator();
    }

    IEnumerator IEnumerable.GetEnumerator()
    {
        return GetEnumerator();
    }

    public struct Enumerator : IEnumerator<T>, IEnumerator, IDisposable
	{
		internal Enumerator(ArrayX<T> array)
		{
			m_Array = array;
			m_Index = 0;
			m_Current = default(T);
		}

		/// <summary>
		/// The bound is the live m_Size at each step, so the enumerator reads whatever the list
		/// holds at that moment.
		/// </summary>
		public bool MoveNext()
		{
			if (m_Index < m_Array.m_Size)
			{
				m_Current = m_Array.Array[m_Index];
				m_Index++;
				return true;
			}
			m_Current = default(T);
			return false;
		}
		private ArrayX<T> m_Array;
		private int m_Index;
		private T m_Current;
		public T Current
		{
			get
			{
				return m_Current;
			}
		}
		object IEnumerator.Current
		{
			get
			{
				return m_Current;
			}
		}
		public void Reset()
		{
			m_Index = 0;
			m_Current = default(T);
		}

		public void Dispose()
		{
		}
	}
}
}
