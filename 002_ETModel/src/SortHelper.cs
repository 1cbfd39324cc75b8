using System;
using System.Collections.Generic;

namespace ETModel
{
	/// <summary>
	/// Sorting by packed ulong keys: SetSortValueBits writes a field into a key, a descending
	/// field stored as its complement so that one ascending sort of the keys orders every field;
	/// SortQ sorts a list by such keys or by a comparison; FloorIndex and Ceiling search sorted
	/// lists.
	/// </summary>
	public static class SortHelper
	{
		/// <summary>
		/// The width of a plain value field.
		/// </summary>
		public const int BIT_FOR_VALUE = 32;

		/// <summary>
		/// Writes value, clamped to 0..2^bits-1, into bits bits at offset of the key; with
		/// ascending false the field holds 2^bits-1-value, so larger values sort first.
		/// </summary>
		public static void SetSortValueBits(this ref ulong key, int offset, int bits, long value, bool ascending = true)
		{
			ulong max = bits >= 64 ? ulong.MaxValue : (1UL << bits) - 1;
			ulong field = value <= 0 ? 0 : Math.Min((ulong)value, max);
			if (!ascending)
			{
				field = max - field;
			}
			key = (key & ~(max << offset)) | (field << offset);
		}

		/// <summary>
		/// Sets or clears the single bit at offset of the key.
		/// </summary>
		public static void SetSortValueBits(this ref ulong key, int offset, bool value)
		{
			key = value ? key | (1UL << offset) : key & ~(1UL << offset);
		}

		public static void SortQ<T>(this IList<T> list, Func<T, ulong> selector, bool ascending = true)
		{
			int count = list.Count;
			if (count <= 1)
			{
				return;
			}
			var keys = new ulong[count];
			for (int i = 0; i < count; i++)
			{
				keys[i] = selector(list[i]);
			}
			SortQ(list, (a, b) => keys[a].CompareTo(keys[b]), ascending, count);
		}

		public static void SortQ<T>(this IList<T> list, Comparison<T> comparison, bool ascending = true)
		{
			int count = list.Count;
			if (count <= 1)
			{
				return;
			}
			SortQ(list, (a, b) => comparison(list[a], list[b]), ascending, count);
		}

		/// <summary>
		/// Orders the indexes of the list (equal items keep their order) and then moves the items
		/// into that order.
		/// </summary>
		private static void SortQ<T>(IList<T> list, Comparison<int> byIndex, bool ascending, int count)
		{
			var order = new int[count];
			for (int i = 0; i < count; i++)
			{
				order[i] = i;
			}
			Array.Sort(order, (a, b) =>
			{
				int c = ascending ? byIndex(a, b) : byIndex(b, a);
				return c != 0 ? c : a.CompareTo(b);
			});
			var items = new T[count];
			for (int i = 0; i < count; i++)
			{
				items[i] = list[order[i]];
			}
			for (int i = 0; i < count; i++)
			{
				list[i] = items[i];
			}
		}

		/// <summary>
		/// Sorts list[left..right] by the scores of the items: scores[k] holds the score of the
		/// item at index scores[k].Index.
		/// </summary>
		public static void ExtendQuickSort<T>(IList<T> list, List<ScoreInfo> scores, Comparison<ScoreInfo> comparison, int left, int right, bool ascending)
		{
			if (right <= left)
			{
				return;
			}
			scores.Sort(left, right - left + 1, Comparer<ScoreInfo>.Create((a, b) =>
			{
				int c = ascending ? comparison(a, b) : comparison(b, a);
				return c != 0 ? c : a.Index.CompareTo(b.Index);
			}));
			var items = new T[right - left + 1];
			for (int k = left; k <= right; k++)
			{
				items[k - left] = list[scores[k].Index];
			}
			for (int k = left; k <= right; k++)
			{
				list[k] = items[k - left];
			}
		}

		/// <summary>
		/// The index of the last key not above value in an ascending list, or -1.
		/// </summary>
		public static int FloorIndex(this IList<int> keys, int value)
		{
			int index = -1;
			for (int lo = 0, hi = keys.Count - 1; lo <= hi;)
			{
				int mid = (lo + hi) >> 1;
				if (keys[mid] <= value)
				{
					index = mid;
					lo = mid + 1;
				}
				else
				{
					hi = mid - 1;
				}
			}
			return index;
		}

		/// <summary>
		/// The last key not above value in an ascending list, or 0 when there is none.
		/// </summary>
		public static int Floor(this IList<int> keys, int value)
		{
			int index = FloorIndex(keys, value);
			return index < 0 ? 0 : keys[index];
		}

		/// <summary>
		/// The first key not below value in an ascending list, or 0 when there is none.
		/// </summary>
		public static int Ceiling(this IList<int> keys, int value)
		{
			int index = FloorIndex(keys, value - 1) + 1;
			return index < keys.Count ? keys[index] : 0;
		}

		/// <summary>
		/// The score of the item at Index, pooled for a sort.
		/// </summary>
		public class ScoreInfo
		{
			public static readonly Comparison<ScoreInfo> Comparer = (a, b) => a.Score.CompareTo(b.Score);

			public int Index;

			public ulong Score;

			public static ScoreInfo Create(int index, ulong score)
			{
				var info = Pools.Take<ScoreInfo>();
				info.Index = index;
				info.Score = score;
				return info;
			}

			/// <summary>
			/// Returns the scores and the list to their pools.
			/// </summary>
			public static void Release(List<ScoreInfo> scores)
			{
				foreach (var info in scores)
				{
					Pools.Release(info);
				}
				Pools.Release(scores);
			}
		}
	}
}
