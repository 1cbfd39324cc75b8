/*
 * Keeps at most Capacity items ordered by an unsigned key taken from each item, in ascending or
 * descending order. Add finds the slot by binary search. When the list is full, Add admits a value
 * only if it ranks ahead of the current last item, which is then dropped. m_Threshold caches the
 * last item's key so the full-list check needs no lookup, and Add, RemoveAt and Clear keep it in
 * step. Items can enter only through Add, so IList.Insert and index assignment throw.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace ETModel
{
	/// <summary>
	/// 排序链表
	/// </summary>
	public class LimitSortedList<T> : IList<T>
	{
		public readonly int Capacity;
		private readonly List<T> m_List;
		private readonly Func<T, ulong> m_Selector;
		private readonly bool m_Ascend;
		/// <summary>
		/// Key of the last item, or 0 when the list is empty; once the list is full, a new value
		/// must rank ahead of it.
		/// </summary>
		private ulong m_Threshold;
		
		public int Count => m_List.Count;

		public T this[int index]
		{
			get => m_List[index];
			set => throw new NotSupportedException();
		}

		/// <summary>
		/// 构造函数
		/// </summary>
		/// <param name="capacity">容量</param>
		/// <param name="selector">值域选择器</param>
		public LimitSortedList(int capacity, Func<T, ulong> selector, bool ascend = true)
		{
			Capacity   = capacity;
			m_List     = new List<T>(capacity);
			m_Ascend   = ascend;
			m_Selector = selector;
		}

		/// <summary>
		/// 添加元素
		/// </summary>
		/// <param name="value">数据</param>
		/// <returns>是否添加成功</returns>
		public bool Add(T value)
		{
			ulong val = m_Selector(value);

			// When full, a key equal to or ranking after the last item's is rejected. For example,
			// ascending with capacity 3 and keys [1,5,9], Add(key 4) drops 9, and the search puts
			// 4 at index 1, giving [1,4,5].
			if (m_List.Count >= Capacity)
			{
				if (Compare(val, m_Threshold) >= 0)
					return false;

				// 移除末尾元素
				RemoveAt(Capacity - 1);
			}

			int pos = FindPosition(val);

			// Only an item placed at the end becomes the new last item, so only then does the
			// threshold change. In the example above, 4 lands at index 1 and the threshold stays
			// 5.
			bool isUpdateThreshold = pos == m_List.Count;
			m_List.Insert(pos, value);

			if (isUpdateThreshold) 
				m_Threshold = m_Selector(value);
			return true;
		}

		/// <summary>
		/// 添加范围数据
		/// </summary>
		/// <param name="values">数据</param>
		public void AddRange(IEnumerable<T> values)
		{
			foreach (var v in values)
			{
				Add(v);
			}
		}

		/// <summary>
		/// 移除指定下标元素
		/// </summary>
		/// <param name="index">下标</param>
		public void RemoveAt(int index)
		{
			// Removing the last item exposes a new last item, so the threshold is re-read from it,
			// or reset to 0 if the list is now empty.
			bool isResetThreshold = index == m_List.Count - 1;

			m_List.RemoveAt(index);

			if (isResetThreshold)
			{
				var count = m_List.Count;
				m_Threshold = count == 0 ? 0 : m_Selector(m_List[count - 1]);
			}
		}

		/// <summary>
		/// 移除指定元素
		/// </summary>
		/// <param name="value">元素值</param>
		/// <returns>元素是否存在</returns>
		public bool Remove(T value)
		{
			int index = m_List.IndexOf(value);
			if (index < 0)
				return false;

			RemoveAt(index);
			return true;
		}

		public bool Remove(Predicate<T> predicate)
		{
			int pos = m_List.FindIndex(predicate);
			if (pos < 0) return false;

			RemoveAt(pos);
			return true;
		}

		public int RemoveAll(Predicate<T> predicate)
		{
			int count = 0;
			// Each pass searches again from the start and removes the first match, so the returned
			// count equals the number of items removed.
			while (Remove(predicate))
				count++;
			return count;
		}

		/// <summary>
		/// 清空列表
		/// </summary>
		public void Clear()
		{
			m_Threshold = 0;
			m_List.Clear();
		}

		/// <summary>
		/// 判断是否存在符合要求的值
		/// </summary>
		/// <param name="match">匹配函数</param>
		/// <returns>是否存在</returns>
		public bool Exists(Predicate<T> match)
		{
			return m_List.Exists(match);
		}

		public (int, T) Find(Predicate<T> match)
		{
			int index = m_List.FindIndex(match);
			if (index < 0) return (index, default);
			return (index, m_List[index]);
		}

		public int FindIndex(Predicate<T> match)
		{
			return m_List.FindIndex(match);
		}

		public int FindIndex(int startIndex, Predicate<T> match)
		{
			return m_List.FindIndex(startIndex, match);
		}

		public int FindIndex(int startIndex, int count, Predicate<T> match)
		{
			return m_List.FindIndex(startIndex, count, match);
		}

		public (int, T) FindLast(Predicate<T> match)
		{
			int index = m_List.FindLastIndex(match);
			if (index < 0) return (index, default);
			return (index, m_List[index]);
		}

		public int FindLastIndex(Predicate<T> match)
		{
			return m_List.FindLastIndex(match);
		}

		public int FindLastIndex(int startIndex, Predicate<T> match)
		{
			return m_List.FindLastIndex(startIndex, match);
		}

		public int FindLastIndex(int startIndex, int count, Predicate<T> match)
		{
			return m_List.FindLastIndex(startIndex, count, match);
		}

		public void ForEach(Action<T> action)
		{
			m_List.ForEach(action);
		}

		public List<TOutput> ConvertAll<TOutput>(Converter<T, TOutput> converter)
		{
			return m_List.ConvertAll(converter);
		}

		/// <summary>
		/// 获取源列表
		/// </summary>
		/// <returns>源列表</returns>
		public List<T> GetRawList()
		{
			// Returns the internal list itself, so changes made through it bypass both the
			// ordering and the cached threshold.
			return m_List;
		}

		/// <summary>
		/// 转列表
		/// </summary>
		/// <returns>列表</returns>
		public T[] ToArray()
		{
			return m_List.ToArray();
		}

		/// <summary>
		/// 转列表
		/// </summary>
		/// <returns>列表</returns>
		public List<T> ToList()
		{
			// Returns a new list holding the same items, so changing it leaves this collection
			// untouched.
			return new List<T>(m_List);
		}

		/// <summary>
		/// Binary search for the insertion index of score under the current order. On an equal key
		/// it returns that item's index, so the new item goes before it; otherwise it returns the
		/// first index that ranks after score. For example, ascending [1,5,9] with score 6: middle
		/// 1 (key 5) sets begin to 2, middle 2 (key 9) sets end to 1, and the result is 2.
		/// </summary>
		private int FindPosition(ulong score)
		{
			int begin = 0;
			int end = m_List.Count - 1;

			while (begin <= end)
			{
				int middle = (begin + end) >> 1;
				int compare = Compare(score, m_Selector(m_List[middle]));

				if (compare == 1)
					begin = middle + 1;
				else if (compare == -1)
					end = middle - 1;
				else
					return middle;
			}

			return begin;
		}

		[MethodImpl(MethodImplOptions.AggressiveInlining)]
		private int Compare(ulong lhs, ulong rhs)
		{
			// Returns -1 when lhs ranks before rhs: the smaller value comes first when ascending
			// and the larger first when descending. For example, descending Compare(3,7) is 1, so
			// 3 goes after 7.
			if (lhs == rhs) return 0;

			int result;
			if (m_Ascend)
			{
				result = lhs < rhs ? -1 : 1;
			}
			else
			{
				result = lhs < rhs ? 1 : -1;
			}

			return result;
		}

		#region IList<T>

		public int IndexOf(T item)
		{
			return m_List.IndexOf(item);
		}

		public bool Contains(T item)
		{
			return m_List.Contains(item);
		}

		public void CopyTo(T[] array, int arrayIndex)
		{
			m_List.CopyTo(array, arrayIndex);
		}

		public IEnumerator<T> GetEnumerator()
		{
			return m_List.GetEnumerator();
		}

		IEnumerator IEnumerable.GetEnumerator()
		{
			return GetEnumerator();
		}

		bool ICollection<T>.IsReadOnly => false;

		void ICollection<T>.Add(T item)
		{
			// Routes ICollection.Add through the ordered Add and discards whether the value was
			// accepted.
			Add(item);
		}

		void IList<T>.Insert(int index, T item)
		{
			throw new NotSupportedException();
		}

		#endregion
	}
}
