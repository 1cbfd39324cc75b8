using System.Collections.Generic;

namespace ETModel
{
	/// <summary>
	/// Helpers for dictionaries that group values: a list or an inner dictionary per key, counters
	/// per key, and lookups that give default instead of throwing.
	/// </summary>
	public static class CollectionHelper
	{
		/// <summary>
		/// Appends value to the list of key, creating the list on first use.
		/// </summary>
		public static void Add<K, V>(this Dictionary<K, List<V>> dict, K key, V value)
		{
			if (!dict.TryGetValue(key, out List<V> list))
			{
				list = new List<V>();
				dict.Add(key, list);
			}
			list.Add(value);
		}

		/// <summary>
		/// Sets value under key2 in the inner dictionary of key1, creating it on first use.
		/// </summary>
		public static void Add<K1, K2, V>(this Dictionary<K1, Dictionary<K2, V>> dict, K1 key1, K2 key2, V value)
		{
			if (!dict.TryGetValue(key1, out Dictionary<K2, V> inner))
			{
				inner = new Dictionary<K2, V>();
				dict.Add(key1, inner);
			}
			inner[key2] = value;
		}

		/// <summary>
		/// Copies the entries of from that to lacks; entries already in to are kept.
		/// </summary>
		public static void AddRange<K, V>(this Dictionary<K, V> to, Dictionary<K, V> from)
		{
			foreach (var kv in from)
			{
				to.TryAdd(kv.Key, kv.Value);
			}
		}

		public static void AddValue<K>(this Dictionary<K, int> dict, K key, int value = 1)
		{
			dict[key] = GetValue(dict, key) + value;
		}

		public static void AddValue<K>(this Dictionary<K, long> dict, K key, long value)
		{
			dict[key] = GetValue(dict, key) + value;
		}

		public static void AddValue<K>(this Dictionary<K, Fix64> dict, K key, Fix64 value)
		{
			dict[key] = GetValue(dict, key) + value;
		}

		/// <summary>
		/// Scales the value under key by factor (EquipHelper multiplies flat attributes by the star and awake bonus).
		/// </summary>
		public static void PlusValue<K>(this Dictionary<K, Fix64> dict, K key, Fix64 factor)
		{
			dict[key] = GetValue(dict, key) * factor;
		}

		/// <summary>
		/// The same keys holding equal values on both sides.
		/// </summary>
		public static bool IsSame<K, V>(this Dictionary<K, V> dict, Dictionary<K, V> other)
		{
			if (dict.Count != other.Count)
			{
				return false;
			}
			foreach (var kv in dict)
			{
				if (!other.TryGetValue(kv.Key, out V value) || !EqualityComparer<V>.Default.Equals(kv.Value, value))
				{
					return false;
				}
			}
			return true;
		}

		public static V GetValue<K, V>(this Dictionary<K, V> dict, K key)
		{
			return dict.TryGetValue(key, out V value) ? value : default;
		}

		/// <summary>
		/// The list stored under key (the same instance, not a copy), or an empty list.
		/// </summary>
		public static List<V> Get<K, V>(this Dictionary<K, List<V>> dict, K key)
		{
			return dict.TryGetValue(key, out List<V> list) ? list : new List<V>();
		}

		public static V Get<K1, K2, V>(this Dictionary<K1, Dictionary<K2, V>> dict, K1 key1, K2 key2)
		{
			return dict.TryGetValue(key1, out Dictionary<K2, V> inner) && inner.TryGetValue(key2, out V value) ? value : default;
		}

		public static bool Contains<K1, K2, V>(this Dictionary<K1, Dictionary<K2, V>> dict, K1 key1, K2 key2)
		{
			return dict.TryGetValue(key1, out Dictionary<K2, V> inner) && inner.ContainsKey(key2);
		}

		/// <summary>
		/// Appends every item of from to the end of to.
		/// </summary>
		public static void Copy<T>(List<T> to, IEnumerable<T> from)
		{
			to.AddRange(from);
		}

		public static bool Remove<K, V>(this Dictionary<K, List<V>> dict, K key, V value)
		{
			return dict.TryGetValue(key, out List<V> list) && list.Remove(value);
		}

		public static bool Remove<K1, K2, V>(this Dictionary<K1, Dictionary<K2, V>> dict, K1 key1, K2 key2)
		{
			return dict.TryGetValue(key1, out Dictionary<K2, V> inner) && inner.Remove(key2);
		}
	}
}
