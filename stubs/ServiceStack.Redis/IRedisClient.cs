// Stands in for ServiceStack.Redis's client interfaces, with the members the model calls on them.
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using ServiceStack.Caching;
using ServiceStack.Redis.Pipeline;

namespace ServiceStack.Redis
{
	/// <summary>
	/// ServiceStack's IRedisClientAsync returns ValueTask from these members, but this stub returns
	/// Task, so a result here can be awaited more than once, which a real ValueTask does not allow.
	/// </summary>
	public interface IRedisClientAsync : IAsyncDisposable, IDisposable, ICacheClientAsync, IRemoveByPatternAsync
	{
		// keys and strings
		Task<List<string>> GetAllKeysAsync(CancellationToken token = default);
		Task<List<string>> SearchKeysAsync(string pattern, CancellationToken token = default);
		Task<bool> ContainsKeyAsync(string key, CancellationToken token = default);
		Task<string> GetValueAsync(string key, CancellationToken token = default);
		Task<List<string>> GetValuesAsync(List<string> keys, CancellationToken token = default);
		Task SetValueAsync(string key, string value, CancellationToken token = default);
		Task<bool> SetAsync(string key, string value, CancellationToken token = default);
		Task SetValuesAsync(IDictionary<string, string> map, CancellationToken token = default);
		Task<bool> SetValueIfNotExistsAsync(string key, string value, TimeSpan? expireIn = null, CancellationToken token = default);
		Task<bool> SetValueIfExistsAsync(string key, string value, TimeSpan? expireIn = null, CancellationToken token = default);
		Task<string> GetAndSetValueAsync(string key, string value, CancellationToken token = default);
		Task<long> IncrementValueAsync(string key, CancellationToken token = default);
		Task<long> IncrementValueByAsync(string key, int count, CancellationToken token = default);
		Task<long> DecrementValueAsync(string key, CancellationToken token = default);
		Task<long> DecrementValueByAsync(string key, int count, CancellationToken token = default);
		Task<bool> RemoveKeyAsync(string key, CancellationToken token = default);
		Task RenameKeyAsync(string fromName, string toName, CancellationToken token = default);
		Task<string> TypeAsync(string key, CancellationToken token = default);
		// hashes
		Task<Dictionary<string, string>> GetAllEntriesFromHashAsync(string hashId, CancellationToken token = default);
		Task<string> GetValueFromHashAsync(string hashId, string key, CancellationToken token = default);
		Task<List<string>> GetValuesFromHashAsync(string hashId, string[] keys, CancellationToken token = default);
		Task<Dictionary<string, string>[]> GetValuesFromHashAsync(string[] hashIds, CancellationToken token = default);
		Task<bool> SetEntryInHashAsync(string hashId, string key, string value, CancellationToken token = default);
		Task<bool> SetEntryInHashIfNotExistsAsync(string hashId, string key, string value, CancellationToken token = default);
		Task SetRangeInHashAsync(string hashId, IEnumerable<KeyValuePair<string, string>> keyValuePairs, CancellationToken token = default);
		Task<bool> RemoveEntryFromHashAsync(string hashId, string key, CancellationToken token = default);
		Task<long> RemoveEntryFromHashAsync(string hashId, IEnumerable<string> keys, CancellationToken token = default);
		Task RemoveAllFromHashAsync(string hashId, CancellationToken token = default);
		Task<bool> HashContainsEntryAsync(string hashId, string key, CancellationToken token = default);
		Task<long> GetHashCountAsync(string hashId, CancellationToken token = default);
		Task<List<string>> GetHashKeysAsync(string hashId, CancellationToken token = default);
		Task<long> IncrementValueInHashAsync(string hashId, string key, int incrementBy, CancellationToken token = default);
		Task<double> IncrementValueInHashAsync(string hashId, string key, double incrementBy, CancellationToken token = default);
		// lists
		Task AddItemToListAsync(string listId, string value, CancellationToken token = default);
		Task AddRangeToListAsync(string listId, List<string> values, CancellationToken token = default);
		Task PrependItemToListAsync(string listId, string value, CancellationToken token = default);
		Task PrependRangeToListAsync(string listId, List<string> values, CancellationToken token = default);
		Task EnqueueItemOnListAsync(string listId, string value, CancellationToken token = default);
		Task<string> DequeueItemFromListAsync(string listId, CancellationToken token = default);
		Task PushItemToListAsync(string listId, string value, CancellationToken token = default);
		Task<string> PopItemFromListAsync(string listId, CancellationToken token = default);
		Task<List<string>> GetAllItemsFromListAsync(string listId, CancellationToken token = default);
		Task<List<string>> GetRangeFromListAsync(string listId, int startingFrom, int endingAt, CancellationToken token = default);
		Task<long> GetListCountAsync(string listId, CancellationToken token = default);
		Task<long> RemoveItemFromListAsync(string listId, string value, CancellationToken token = default);
		Task TrimListAsync(string listId, int keepStartingFrom, int keepEndingAt, CancellationToken token = default);
		Task LTrimAsync(string listId, int keepStartingFrom, int keepEndingAt, CancellationToken token = default);
		// sets
		Task AddItemToSetAsync(string setId, string item, CancellationToken token = default);
		Task AddRangeToSetAsync(string setId, List<string> items, CancellationToken token = default);
		Task<HashSet<string>> GetAllItemsFromSetAsync(string setId, CancellationToken token = default);
		Task<string> GetRandomItemFromSetAsync(string setId, CancellationToken token = default);
		Task<HashSet<string>> GetDifferencesFromSetAsync(string fromSetId, string[] withSetIds, CancellationToken token = default);
		Task<HashSet<string>> GetIntersectFromSetsAsync(string[] setIds, CancellationToken token = default);
		Task<HashSet<string>> GetUnionFromSetsAsync(string[] setIds, CancellationToken token = default);
		Task<string> PopItemFromSetAsync(string setId, CancellationToken token = default);
		Task<List<string>> PopItemsFromSetAsync(string setId, int count, CancellationToken token = default);
		Task<long> GetSetCountAsync(string setId, CancellationToken token = default);
		Task<bool> SetContainsItemAsync(string setId, string item, CancellationToken token = default);
		Task RemoveItemFromSetAsync(string setId, string item, CancellationToken token = default);
		/// <summary>Like RemoveItemFromSetAsync, answering whether the item was there.</summary>
		Task<bool> SetRemoveItemAsync(string setId, string item, CancellationToken token = default);
		// sorted sets
		Task<bool> AddItemToSortedSetAsync(string setId, string value, double score, CancellationToken token = default);
		Task<long> AddRangeToSortedSetAsync(string setId, IEnumerable<KeyValuePair<string, double>> items, CancellationToken token = default);
		Task<long> AddRangeToSortedSetAsync(string setId, IEnumerable<KeyValuePair<string, long>> items, CancellationToken token = default);
		Task<double> IncrementItemInSortedSetAsync(string setId, string value, double incrementBy, CancellationToken token = default);
		Task<long> IncrementItemInSortedSetAsync(string setId, string value, long incrementBy, CancellationToken token = default);
		Task<List<string>> GetAllItemsFromSortedSetAsync(string setId, CancellationToken token = default);
		Task<List<string>> GetAllItemsFromSortedSetDescAsync(string setId, CancellationToken token = default);
		Task<IDictionary<string, double>> GetAllWithScoresFromSortedSetAsync(string setId, CancellationToken token = default);
		Task<long> GetItemIndexInSortedSetAsync(string setId, string value, CancellationToken token = default);
		Task<long> GetItemIndexInSortedSetDescAsync(string setId, string value, CancellationToken token = default);
		Task<double> GetItemScoreInSortedSetAsync(string setId, string value, CancellationToken token = default);
		Task<List<string>> GetRangeFromSortedSetAsync(string setId, int fromRank, int toRank, CancellationToken token = default);
		Task<List<string>> GetRangeFromSortedSetDescAsync(string setId, int fromRank, int toRank, CancellationToken token = default);
		Task<IDictionary<string, double>> GetRangeWithScoresFromSortedSetAsync(string setId, int fromRank, int toRank, CancellationToken token = default);
		Task<IDictionary<string, double>> GetRangeWithScoresFromSortedSetDescAsync(string setId, int fromRank, int toRank, CancellationToken token = default);
		Task<IDictionary<string, double>> GetRangeWithScoresFromSortedSetByLowestScoreAsync(string setId, double fromScore, double toScore, CancellationToken token = default);
		Task<IDictionary<string, double>> GetRangeWithScoresFromSortedSetByHighestScoreAsync(string setId, double fromScore, double toScore, CancellationToken token = default);
		Task<long> GetSortedSetCountAsync(string setId, CancellationToken token = default);
		Task<long> GetSortedSetCountAsync(string setId, double fromScore, double toScore, CancellationToken token = default);
		Task<bool> RemoveItemFromSortedSetAsync(string setId, string value, CancellationToken token = default);
		Task<long> RemoveItemsFromSortedSetAsync(string setId, List<string> values, CancellationToken token = default);
		Task<long> RemoveRangeFromSortedSetAsync(string setId, int minRank, int maxRank, CancellationToken token = default);
		Task<long> RemoveRangeFromSortedSetByScoreAsync(string setId, double fromScore, double toScore, CancellationToken token = default);
		Task<bool> SortedSetContainsItemAsync(string setId, string value, CancellationToken token = default);
		Task<long> StoreUnionFromSortedSetsAsync(string intoSetId, string[] setIds, CancellationToken token = default);
		// server
		Task FlushDbAsync(CancellationToken token = default);
		Task ForegroundSaveAsync(CancellationToken token = default);
		Task BackgroundSaveAsync(CancellationToken token = default);
		Task BackgroundRewriteAppendOnlyFileAsync(CancellationToken token = default);
		Task<string> GetConfigAsync(string item, CancellationToken token = default);
		Task SetConfigAsync(string item, string value, CancellationToken token = default);
		Task SaveConfigAsync(CancellationToken token = default);
		Task ShutdownAsync(CancellationToken token = default);
		Task ShutdownNoSaveAsync(CancellationToken token = default);
		Task<long> PublishMessageAsync(string toChannel, string message, CancellationToken token = default);
		// scripts
		Task<string> LoadLuaScriptAsync(string body, CancellationToken token = default);
		Task<bool> HasLuaScriptAsync(string sha1Ref, CancellationToken token = default);
		Task<long> ExecLuaShaAsIntAsync(string sha1, string[] args, CancellationToken token = default);
		Task<long> ExecLuaShaAsIntAsync(string sha1, string[] keys, string[] args, CancellationToken token = default);
		Task<string> ExecLuaShaAsStringAsync(string sha1, string[] args, CancellationToken token = default);
		Task<string> ExecLuaShaAsStringAsync(string sha1, string[] keys, string[] args, CancellationToken token = default);
		Task<List<string>> ExecLuaShaAsListAsync(string sha1, string[] args, CancellationToken token = default);
		Task<List<string>> ExecLuaShaAsListAsync(string sha1, string[] keys, string[] args, CancellationToken token = default);
		Task<long> EvalAsIntAsync(string body, string[] args, CancellationToken token = default);
		Task<long> EvalAsIntAsync(string body, string[] keys, string[] args, CancellationToken token = default);
		Task<string> EvalAsStringAsync(string body, string[] args, CancellationToken token = default);
		Task<string> EvalAsStringAsync(string body, string[] keys, string[] args, CancellationToken token = default);
		Task<List<string>> EvalAsListAsync(string body, string[] args, CancellationToken token = default);
		Task<List<string>> EvalAsListAsync(string body, string[] keys, string[] args, CancellationToken token = default);
		Task<IRedisTransactionAsync> CreateTransactionAsync(CancellationToken token = default);
	}

	/// <summary>
	/// The blocking client. The model also awaits async members on it, so it carries the async
	/// interface too; LoadLuaScriptAsync without a token answers the digest as UTF-8 bytes.
	/// </summary>
	public interface IRedisClient : IRedisClientAsync, ICacheClientExtended, IRemoveByPattern
	{
		// keys and strings
		List<string> GetAllKeys();
		bool ContainsKey(string key);
		string GetValue(string key);
		List<string> GetValues(List<string> keys);
		void SetValues(IDictionary<string, string> map);
		bool SetValueIfNotExists(string key, string value);
		bool SetValueIfExists(string key, string value);
		string GetAndSetValue(string key, string value);
		long IncrementValue(string key);
		long IncrementValueBy(string key, int count);
		long DecrementValue(string key);
		long DecrementValueBy(string key, int count);
		void RenameKey(string fromName, string toName);
		string Type(string key);
		// hashes
		Dictionary<string, string> GetAllEntriesFromHash(string hashId);
		string GetValueFromHash(string hashId, string key);
		List<string> GetValuesFromHash(string hashId, params string[] keys);
		bool SetEntryInHash(string hashId, string key, string value);
		bool SetEntryInHashIfNotExists(string hashId, string key, string value);
		void SetRangeInHash(string hashId, IEnumerable<KeyValuePair<string, string>> keyValuePairs);
		bool RemoveEntryFromHash(string hashId, string key);
		bool HashContainsEntry(string hashId, string key);
		long GetHashCount(string hashId);
		List<string> GetHashKeys(string hashId);
		long IncrementValueInHash(string hashId, string key, int incrementBy);
		double IncrementValueInHash(string hashId, string key, double incrementBy);
		// lists
		void AddItemToList(string listId, string value);
		void AddRangeToList(string listId, List<string> values);
		void PrependItemToList(string listId, string value);
		void PrependRangeToList(string listId, List<string> values);
		void EnqueueItemOnList(string listId, string value);
		string DequeueItemFromList(string listId);
		void PushItemToList(string listId, string value);
		string PopItemFromList(string listId);
		List<string> GetAllItemsFromList(string listId);
		List<string> GetRangeFromList(string listId, int startingFrom, int endingAt);
		long GetListCount(string listId);
		long RemoveItemFromList(string listId, string value);
		void TrimList(string listId, int keepStartingFrom, int keepEndingAt);
		// sets
		void AddItemToSet(string setId, string item);
		void AddRangeToSet(string setId, List<string> items);
		HashSet<string> GetAllItemsFromSet(string setId);
		string GetRandomItemFromSet(string setId);
		HashSet<string> GetDifferencesFromSet(string fromSetId, params string[] withSetIds);
		HashSet<string> GetIntersectFromSets(params string[] setIds);
		HashSet<string> GetUnionFromSets(params string[] setIds);
		string PopItemFromSet(string setId);
		List<string> PopItemsFromSet(string setId, int count);
		long GetSetCount(string setId);
		bool SetContainsItem(string setId, string item);
		void RemoveItemFromSet(string setId, string item);
		// sorted sets
		bool AddItemToSortedSet(string setId, string value, double score);
		double IncrementItemInSortedSet(string setId, string value, double incrementBy);
		long IncrementItemInSortedSet(string setId, string value, long incrementBy);
		List<string> GetAllItemsFromSortedSet(string setId);
		List<string> GetAllItemsFromSortedSetDesc(string setId);
		IDictionary<string, double> GetAllWithScoresFromSortedSet(string setId);
		long GetItemIndexInSortedSet(string setId, string value);
		long GetItemIndexInSortedSetDesc(string setId, string value);
		double GetItemScoreInSortedSet(string setId, string value);
		List<string> GetRangeFromSortedSet(string setId, int fromRank, int toRank);
		List<string> GetRangeFromSortedSetDesc(string setId, int fromRank, int toRank);
		IDictionary<string, double> GetRangeWithScoresFromSortedSet(string setId, int fromRank, int toRank);
		IDictionary<string, double> GetRangeWithScoresFromSortedSetDesc(string setId, int fromRank, int toRank);
		IDictionary<string, double> GetRangeWithScoresFromSortedSetByLowestScore(string setId, double fromScore, double toScore);
		IDictionary<string, double> GetRangeWithScoresFromSortedSetByHighestScore(string setId, double fromScore, double toScore);
		long GetSortedSetCount(string setId);
		long GetSortedSetCount(string setId, double fromScore, double toScore);
		bool RemoveItemFromSortedSet(string setId, string value);
		long RemoveItemsFromSortedSet(string setId, List<string> values);
		long RemoveRangeFromSortedSet(string setId, int minRank, int maxRank);
		long RemoveRangeFromSortedSetByScore(string setId, double fromScore, double toScore);
		bool SortedSetContainsItem(string setId, string value);
		// server
		void FlushDb();
		void Save();
		/// <summary>BGSAVE: returns at once, the server saves in the background.</summary>
		void SaveAsync();
		/// <summary>BGREWRITEAOF, in the background like SaveAsync.</summary>
		void RewriteAppendOnlyFileAsync();
		string GetConfig(string item);
		void SetConfig(string item, string value);
		void SaveConfig();
		void Shutdown();
		void ShutdownNoSave();
		// scripts
		string LoadLuaScript(string body);
		Task<byte[]> LoadLuaScriptAsync(string body);
		bool HasLuaScript(string sha1Ref);
		long ExecLuaShaAsInt(string sha1, params string[] args);
		long ExecLuaShaAsInt(string sha1, string[] keys, string[] args);
		string ExecLuaShaAsString(string sha1, params string[] args);
		string ExecLuaShaAsString(string sha1, string[] keys, string[] args);
		List<string> ExecLuaShaAsList(string sha1, params string[] args);
		List<string> ExecLuaShaAsList(string sha1, string[] keys, string[] args);
	}

	public interface IRedisNativeClient
	{
		byte[] Dump(string key);
		/// <summary>RESTORE; answers the server's status reply ("OK") as UTF-8 bytes.</summary>
		byte[] Restore(string key, long expireMs, byte[] dumpValue);
	}

	public interface IRedisNativeClientAsync
	{
		Task<byte[]> DumpAsync(string key, CancellationToken token = default);
		Task<byte[]> RestoreAsync(string key, long expireMs, byte[] dumpValue, CancellationToken token = default);
	}

	/// <summary>MULTI/EXEC: queued commands are sent together and run as one on CommitAsync.</summary>
	public interface IRedisTransactionAsync : IRedisQueueableOperationAsync
	{
		Task<bool> CommitAsync(CancellationToken token = default);
	}
}

namespace ServiceStack.Redis.Pipeline
{
	public interface IRedisQueueableOperationAsync
	{
		/// <summary>
		/// This stub's QueueCommand takes only a Task-returning command, while ServiceStack's takes
		/// a ValueTask-returning one and also accepts success and error callbacks.
		/// </summary>
		void QueueCommand(Func<IRedisClientAsync, Task> command);
	}
}
