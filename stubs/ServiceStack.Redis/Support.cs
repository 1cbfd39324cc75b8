// Stands in for the small ServiceStack helpers the model calls: RedisResponseException, RedisStats, RedisExtensions, FromUtf8Bytes, ToJson.
using System.Collections.Generic;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using ServiceStack.Redis;

namespace ServiceStack.Redis
{
	/// <summary>An error reply of the server, e.g. "NOSCRIPT No matching script".</summary>
	public class RedisResponseException : RedisException
	{
		public RedisResponseException(string message) : base(message)
		{
		}
	}

	public class RedisException : System.Exception
	{
		public RedisException(string message) : base(message)
		{
		}
	}

	public static class RedisStats
	{
		internal static long TotalClientsCreated;

		public static Dictionary<string, long> ToDictionary()
		{
			// Only TotalClientsCreated is reported here, while ServiceStack's
			// RedisStats.ToDictionary also gives its other counters.
			return new Dictionary<string, long> { [nameof(TotalClientsCreated)] = Interlocked.Read(ref TotalClientsCreated) };
		}
	}

	public static class RedisExtensions
	{
		public static long RemoveEntriesFromHash(this RedisClient client, string hashId, ICollection<string> keys) => client.Db.HashDelete(hashId, RedisClient.Values(keys));

		public static Task<long> RemoveEntriesFromHashAsync(this RedisClient client, string hashId, ICollection<string> keys, CancellationToken token = default) => client.RemoveEntryFromHashAsync(hashId, keys, token);

		public static long AddRangeToSortedSet(this RedisClient client, string setId, IEnumerable<KeyValuePair<string, double>> items) => client.Db.SortedSetAdd(setId, RedisClient.ToEntries(items));

		public static long AddRangeToSortedSet(this RedisClient client, string setId, IEnumerable<KeyValuePair<string, long>> items) => client.Db.SortedSetAdd(setId, RedisClient.ToEntries(items));
	}
}

namespace ServiceStack
{
	public static class StringExtensions
	{
		public static string FromUtf8Bytes(this byte[] bytes) => bytes == null ? null : Encoding.UTF8.GetString(bytes);

		public static string ToJson<T>(this T obj) => Text.JsonSerializer.SerializeToString(obj);
	}
}

namespace ServiceStack.Text
{
	public static class JsonSerializer
	{
		/// <summary>
		/// System.Text.Json writes null properties, which ServiceStack.Text leaves out by default.
		/// </summary>
		public static string SerializeToString<T>(T value) => System.Text.Json.JsonSerializer.Serialize(value, value?.GetType() ?? typeof(T));
	}
}

namespace ServiceStack.Redis.Generic
{
	/// <summary>The model names this namespace in a using; nothing in it is called.</summary>
	internal static class NamespaceAnchor
	{
	}
}
