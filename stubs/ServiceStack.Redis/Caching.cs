// Stands in for ServiceStack.Caching's cache-client interfaces that the model casts its Redis clients to.
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace ServiceStack.Caching
{
	/// <summary>
	/// Unlike ServiceStack's ICacheClient, this one does not extend IDisposable; IRedisClient gets
	/// Dispose through IRedisClientAsync instead.
	/// </summary>
	public interface ICacheClient
	{
		bool Set<T>(string key, T value);
		bool Remove(string key);
		void RemoveAll(IEnumerable<string> keys);
	}

	public interface ICacheClientExtended : ICacheClient
	{
		IEnumerable<string> GetKeysByPattern(string pattern);
		void RemoveExpiredEntries();
	}

	public interface ICacheClientAsync
	{
		Task<bool> RemoveAsync(string key, CancellationToken token = default);
		Task RemoveAllAsync(IEnumerable<string> keys, CancellationToken token = default);
		Task RemoveExpiredEntriesAsync(CancellationToken token = default);
	}

	public interface IRemoveByPattern
	{
		void RemoveByPattern(string pattern);
		void RemoveByRegex(string regex);
	}

	public interface IRemoveByPatternAsync
	{
		Task RemoveByPatternAsync(string pattern, CancellationToken token = default);
		Task RemoveByRegexAsync(string regex, CancellationToken token = default);
	}
}
