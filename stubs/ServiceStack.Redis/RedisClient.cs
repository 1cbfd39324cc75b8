// Stands in for ServiceStack.Redis's RedisClient: each call is handed on to a StackExchange.Redis database of the pool's connection.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using System.Threading.Tasks;
using ServiceStack.Caching;
using StackExchange.Redis;

namespace ServiceStack.Redis
{
	/// <summary>
	/// In these stubs, async members ignore their cancellation token. The exception is the key
	/// listing, where SearchKeysAsync passes the token to the key scan, reached also through
	/// GetAllKeysAsync and the pattern and regex removals. ServiceStack.Redis's async client
	/// observes the token. Outside the Lua evaluation members, a server error reply reaches the
	/// caller as StackExchange.Redis's RedisServerException, where ServiceStack.Redis raises
	/// RedisResponseException.
	/// </summary>
	public class RedisClient : IRedisClient, IRedisNativeClient, IRedisNativeClientAsync
	{
		private readonly PooledRedisClientManager manager;
		private readonly int dbNo;
		internal readonly IDatabase Db;
		// The async members go here: the database itself, or a transaction that sends them on commit.
		private readonly IDatabaseAsync adb;

		internal RedisClient(PooledRedisClientManager manager, IDatabase db, int dbNo, IDatabaseAsync adb = null)
		{
			this.manager = manager;
			this.Db = db;
			this.dbNo = dbNo;
			this.adb = adb ?? db;
		}

		private IServer Server => this.manager.Server;

		// The connection is shared, so giving a client back has nothing to close.
		public void Dispose()
		{
		}

		public ValueTask DisposeAsync() => ValueTask.CompletedTask;

		internal static RedisKey[] Keys(IEnumerable<string> ids) => ids.Select(id => (RedisKey)id).ToArray();
		internal static RedisValue[] Values(IEnumerable<string> values) => values.Select(v => (RedisValue)v).ToArray();
		private static List<string> ToList(RedisValue[] values) => values.Select(v => (string)v).ToList();
		private static HashSet<string> ToSet(RedisValue[] values) => new HashSet<string>(values.Select(v => (string)v));
		private static Dictionary<string, string> ToDictionary(HashEntry[] entries) => entries.ToDictionary(e => (string)e.Name, e => (string)e.Value);
		private static HashEntry[] ToEntries(IEnumerable<KeyValuePair<string, string>> pairs) => pairs.Select(kv => new HashEntry(kv.Key, kv.Value)).ToArray();

		private static IDictionary<string, double> ToScores(SortedSetEntry[] entries)
		{
			// Kept in the server's order.
			var dict = new Dictionary<string, double>(entries.Length);
			foreach (SortedSetEntry e in entries)
				dict[(string)e.Element] = e.Score;
			return dict;
		}

		#region keys and strings
		public List<string> GetAllKeys() => this.SearchKeys("*");
		public Task<List<string>> GetAllKeysAsync(CancellationToken token = default) => this.SearchKeysAsync("*", token);
		/// <summary>
		/// StackExchange.Redis's IServer.Keys walks the keyspace with SCAN, page by page, when the
		/// server supports it. A key that changes during the walk may therefore come back more than
		/// once. ServiceStack.Redis's SearchKeys instead sends one KEYS command.
		/// </summary>
		private List<string> SearchKeys(string pattern) => this.Server.Keys(this.dbNo, pattern).Select(k => (string)k).ToList();

		public async Task<List<string>> SearchKeysAsync(string pattern, CancellationToken token = default)
		{
			var keys = new List<string>();
			await foreach (RedisKey key in this.Server.KeysAsync(this.dbNo, pattern).WithCancellation(token))
				keys.Add(key);
			return keys;
		}

		public bool ContainsKey(string key) => this.Db.KeyExists(key);
		public Task<bool> ContainsKeyAsync(string key, CancellationToken token = default) => this.adb.KeyExistsAsync(key);
		public string GetValue(string key) => this.Db.StringGet(key);
		public async Task<string> GetValueAsync(string key, CancellationToken token = default) => await this.adb.StringGetAsync(key);
		public List<string> GetValues(List<string> keys) => ToList(this.Db.StringGet(Keys(keys)));
		public async Task<List<string>> GetValuesAsync(List<string> keys, CancellationToken token = default) => ToList(await this.adb.StringGetAsync(Keys(keys)));
		public Task SetValueAsync(string key, string value, CancellationToken token = default) => this.adb.StringSetAsync(key, value);
		public Task<bool> SetAsync(string key, string value, CancellationToken token = default) => this.adb.StringSetAsync(key, value);
		public void SetValues(IDictionary<string, string> map) => this.Db.StringSet(map.Select(kv => new KeyValuePair<RedisKey, RedisValue>(kv.Key, kv.Value)).ToArray());
		public Task SetValuesAsync(IDictionary<string, string> map, CancellationToken token = default) => this.adb.StringSetAsync(map.Select(kv => new KeyValuePair<RedisKey, RedisValue>(kv.Key, kv.Value)).ToArray());
		public bool SetValueIfNotExists(string key, string value) => this.Db.StringSet(key, value, null, When.NotExists);
		public Task<bool> SetValueIfNotExistsAsync(string key, string value, TimeSpan? expireIn = null, CancellationToken token = default) => this.adb.StringSetAsync(key, value, expireIn, When.NotExists);
		public bool SetValueIfExists(string key, string value) => this.Db.StringSet(key, value, null, When.Exists);
		public Task<bool> SetValueIfExistsAsync(string key, string value, TimeSpan? expireIn = null, CancellationToken token = default) => this.adb.StringSetAsync(key, value, expireIn, When.Exists);
		public string GetAndSetValue(string key, string value) => this.Db.StringGetSet(key, value);
		public async Task<string> GetAndSetValueAsync(string key, string value, CancellationToken token = default) => await this.adb.StringGetSetAsync(key, value);
		public long IncrementValue(string key) => this.Db.StringIncrement(key);
		public Task<long> IncrementValueAsync(string key, CancellationToken token = default) => this.adb.StringIncrementAsync(key);
		public long IncrementValueBy(string key, int count) => this.Db.StringIncrement(key, count);
		public Task<long> IncrementValueByAsync(string key, int count, CancellationToken token = default) => this.adb.StringIncrementAsync(key, count);
		public long DecrementValue(string key) => this.Db.StringDecrement(key);
		public Task<long> DecrementValueAsync(string key, CancellationToken token = default) => this.adb.StringDecrementAsync(key);
		public long DecrementValueBy(string key, int count) => this.Db.StringDecrement(key, count);
		public Task<long> DecrementValueByAsync(string key, int count, CancellationToken token = default) => this.adb.StringDecrementAsync(key, count);
		public Task<bool> RemoveKeyAsync(string key, CancellationToken token = default) => this.adb.KeyDeleteAsync(key);
		public void RenameKey(string fromName, string toName) => this.Db.KeyRename(fromName, toName);
		public Task RenameKeyAsync(string fromName, string toName, CancellationToken token = default) => this.adb.KeyRenameAsync(fromName, toName);
		public string Type(string key) => this.Db.Execute("TYPE", key).ToString();
		public async Task<string> TypeAsync(string key, CancellationToken token = default) => (await this.adb.ExecuteAsync("TYPE", key)).ToString();

		public bool Set<T>(string key, T value) => this.Db.StringSet(key, value as string ?? value.ToJson());
		public bool Remove(string key) => this.Db.KeyDelete(key);
		public Task<bool> RemoveAsync(string key, CancellationToken token = default) => this.adb.KeyDeleteAsync(key);
		public void RemoveAll(IEnumerable<string> keys) => this.Db.KeyDelete(Keys(keys));
		public Task RemoveAllAsync(IEnumerable<string> keys, CancellationToken token = default) => this.adb.KeyDeleteAsync(Keys(keys));
		public IEnumerable<string> GetKeysByPattern(string pattern) => this.SearchKeys(pattern);
		// The server drops expired keys by itself: nothing is left to remove.
		public void RemoveExpiredEntries()
		{
		}
		public Task RemoveExpiredEntriesAsync(CancellationToken token = default) => Task.CompletedTask;
		public void RemoveByPattern(string pattern) => this.RemoveAll(this.SearchKeys(pattern));
		public async Task RemoveByPatternAsync(string pattern, CancellationToken token = default) => await this.RemoveAllAsync(await this.SearchKeysAsync(pattern, token), token);
		public void RemoveByRegex(string regex) => this.RemoveAll(this.GetAllKeys().Where(k => Regex.IsMatch(k, regex)));
		public async Task RemoveByRegexAsync(string regex, CancellationToken token = default) => await this.RemoveAllAsync((await this.GetAllKeysAsync(token)).Where(k => Regex.IsMatch(k, regex)), token);
		#endregion

		#region hashes
		public Dictionary<string, string> GetAllEntriesFromHash(string hashId) => ToDictionary(this.Db.HashGetAll(hashId));
		public async Task<Dictionary<string, string>> GetAllEntriesFromHashAsync(string hashId, CancellationToken token = default) => ToDictionary(await this.adb.HashGetAllAsync(hashId));
		public string GetValueFromHash(string hashId, string key) => this.Db.HashGet(hashId, key);
		public async Task<string> GetValueFromHashAsync(string hashId, string key, CancellationToken token = default) => await this.adb.HashGetAsync(hashId, key);
		public List<string> GetValuesFromHash(string hashId, params string[] keys) => ToList(this.Db.HashGet(hashId, Values(keys)));
		public async Task<List<string>> GetValuesFromHashAsync(string hashId, string[] keys, CancellationToken token = default) => ToList(await this.adb.HashGetAsync(hashId, Values(keys)));

		public async Task<Dictionary<string, string>[]> GetValuesFromHashAsync(string[] hashIds, CancellationToken token = default)
		{
			// All reads are sent before the first answer is awaited.
			var reads = hashIds.Select(id => this.adb.HashGetAllAsync(id)).ToArray();
			return (await Task.WhenAll(reads)).Select(ToDictionary).ToArray();
		}

		public bool SetEntryInHash(string hashId, string key, string value) => this.Db.HashSet(hashId, key, value);
		public Task<bool> SetEntryInHashAsync(string hashId, string key, string value, CancellationToken token = default) => this.adb.HashSetAsync(hashId, key, value);
		public bool SetEntryInHashIfNotExists(string hashId, string key, string value) => this.Db.HashSet(hashId, key, value, When.NotExists);
		public Task<bool> SetEntryInHashIfNotExistsAsync(string hashId, string key, string value, CancellationToken token = default) => this.adb.HashSetAsync(hashId, key, value, When.NotExists);
		public void SetRangeInHash(string hashId, IEnumerable<KeyValuePair<string, string>> keyValuePairs) => this.Db.HashSet(hashId, ToEntries(keyValuePairs));
		public Task SetRangeInHashAsync(string hashId, IEnumerable<KeyValuePair<string, string>> keyValuePairs, CancellationToken token = default) => this.adb.HashSetAsync(hashId, ToEntries(keyValuePairs));
		public bool RemoveEntryFromHash(string hashId, string key) => this.Db.HashDelete(hashId, key);
		public Task<bool> RemoveEntryFromHashAsync(string hashId, string key, CancellationToken token = default) => this.adb.HashDeleteAsync(hashId, key);
		public Task<long> RemoveEntryFromHashAsync(string hashId, IEnumerable<string> keys, CancellationToken token = default) => this.adb.HashDeleteAsync(hashId, Values(keys));
		public Task RemoveAllFromHashAsync(string hashId, CancellationToken token = default) => this.adb.KeyDeleteAsync(hashId);
		public bool HashContainsEntry(string hashId, string key) => this.Db.HashExists(hashId, key);
		public Task<bool> HashContainsEntryAsync(string hashId, string key, CancellationToken token = default) => this.adb.HashExistsAsync(hashId, key);
		public long GetHashCount(string hashId) => this.Db.HashLength(hashId);
		public Task<long> GetHashCountAsync(string hashId, CancellationToken token = default) => this.adb.HashLengthAsync(hashId);
		public List<string> GetHashKeys(string hashId) => ToList(this.Db.HashKeys(hashId));
		public async Task<List<string>> GetHashKeysAsync(string hashId, CancellationToken token = default) => ToList(await this.adb.HashKeysAsync(hashId));
		public long IncrementValueInHash(string hashId, string key, int incrementBy) => this.Db.HashIncrement(hashId, key, incrementBy);
		public double IncrementValueInHash(string hashId, string key, double incrementBy) => this.Db.HashIncrement(hashId, key, incrementBy);
		public Task<long> IncrementValueInHashAsync(string hashId, string key, int incrementBy, CancellationToken token = default) => this.adb.HashIncrementAsync(hashId, key, incrementBy);
		public Task<double> IncrementValueInHashAsync(string hashId, string key, double incrementBy, CancellationToken token = default) => this.adb.HashIncrementAsync(hashId, key, incrementBy);
		#endregion

		#region lists
		// Add and Push append on the right, Prepend and Enqueue on the left; Pop and Dequeue take from the right.
		public void AddItemToList(string listId, string value) => this.Db.ListRightPush(listId, value);
		public Task AddItemToListAsync(string listId, string value, CancellationToken token = default) => this.adb.ListRightPushAsync(listId, value);
		public void AddRangeToList(string listId, List<string> values) => this.Db.ListRightPush(listId, Values(values));
		public Task AddRangeToListAsync(string listId, List<string> values, CancellationToken token = default) => this.adb.ListRightPushAsync(listId, Values(values));
		public void PrependItemToList(string listId, string value) => this.Db.ListLeftPush(listId, value);
		public Task PrependItemToListAsync(string listId, string value, CancellationToken token = default) => this.adb.ListLeftPushAsync(listId, value);
		// Pushed last to first, so the list starts with values in their own order.
		public void PrependRangeToList(string listId, List<string> values) => this.Db.ListLeftPush(listId, Values(Enumerable.Reverse(values)));
		public Task PrependRangeToListAsync(string listId, List<string> values, CancellationToken token = default) => this.adb.ListLeftPushAsync(listId, Values(Enumerable.Reverse(values)));
		public void EnqueueItemOnList(string listId, string value) => this.Db.ListLeftPush(listId, value);
		public Task EnqueueItemOnListAsync(string listId, string value, CancellationToken token = default) => this.adb.ListLeftPushAsync(listId, value);
		public string DequeueItemFromList(string listId) => this.Db.ListRightPop(listId);
		public async Task<string> DequeueItemFromListAsync(string listId, CancellationToken token = default) => await this.adb.ListRightPopAsync(listId);
		public void PushItemToList(string listId, string value) => this.Db.ListRightPush(listId, value);
		public Task PushItemToListAsync(string listId, string value, CancellationToken token = default) => this.adb.ListRightPushAsync(listId, value);
		public string PopItemFromList(string listId) => this.Db.ListRightPop(listId);
		public async Task<string> PopItemFromListAsync(string listId, CancellationToken token = default) => await this.adb.ListRightPopAsync(listId);
		public List<string> GetAllItemsFromList(string listId) => ToList(this.Db.ListRange(listId));
		public async Task<List<string>> GetAllItemsFromListAsync(string listId, CancellationToken token = default) => ToList(await this.adb.ListRangeAsync(listId));
		public List<string> GetRangeFromList(string listId, int startingFrom, int endingAt) => ToList(this.Db.ListRange(listId, startingFrom, endingAt));
		public async Task<List<string>> GetRangeFromListAsync(string listId, int startingFrom, int endingAt, CancellationToken token = default) => ToList(await this.adb.ListRangeAsync(listId, startingFrom, endingAt));
		public long GetListCount(string listId) => this.Db.ListLength(listId);
		public Task<long> GetListCountAsync(string listId, CancellationToken token = default) => this.adb.ListLengthAsync(listId);
		public long RemoveItemFromList(string listId, string value) => this.Db.ListRemove(listId, value);
		public Task<long> RemoveItemFromListAsync(string listId, string value, CancellationToken token = default) => this.adb.ListRemoveAsync(listId, value);
		public void TrimList(string listId, int keepStartingFrom, int keepEndingAt) => this.Db.ListTrim(listId, keepStartingFrom, keepEndingAt);
		public Task TrimListAsync(string listId, int keepStartingFrom, int keepEndingAt, CancellationToken token = default) => this.adb.ListTrimAsync(listId, keepStartingFrom, keepEndingAt);
		public Task LTrimAsync(string listId, int keepStartingFrom, int keepEndingAt, CancellationToken token = default) => this.adb.ListTrimAsync(listId, keepStartingFrom, keepEndingAt);
		#endregion

		#region sets
		public void AddItemToSet(string setId, string item) => this.Db.SetAdd(setId, item);
		public Task AddItemToSetAsync(string setId, string item, CancellationToken token = default) => this.adb.SetAddAsync(setId, item);
		public void AddRangeToSet(string setId, List<string> items) => this.Db.SetAdd(setId, Values(items));
		public Task AddRangeToSetAsync(string setId, List<string> items, CancellationToken token = default) => this.adb.SetAddAsync(setId, Values(items));
		public HashSet<string> GetAllItemsFromSet(string setId) => ToSet(this.Db.SetMembers(setId));
		public async Task<HashSet<string>> GetAllItemsFromSetAsync(string setId, CancellationToken token = default) => ToSet(await this.adb.SetMembersAsync(setId));
		public string GetRandomItemFromSet(string setId) => this.Db.SetRandomMember(setId);
		public async Task<string> GetRandomItemFromSetAsync(string setId, CancellationToken token = default) => await this.adb.SetRandomMemberAsync(setId);
		public HashSet<string> GetDifferencesFromSet(string fromSetId, params string[] withSetIds) => ToSet(this.Db.SetCombine(SetOperation.Difference, Keys(withSetIds.Prepend(fromSetId))));
		public async Task<HashSet<string>> GetDifferencesFromSetAsync(string fromSetId, string[] withSetIds, CancellationToken token = default) => ToSet(await this.adb.SetCombineAsync(SetOperation.Difference, Keys(withSetIds.Prepend(fromSetId))));
		public HashSet<string> GetIntersectFromSets(params string[] setIds) => ToSet(this.Db.SetCombine(SetOperation.Intersect, Keys(setIds)));
		public async Task<HashSet<string>> GetIntersectFromSetsAsync(string[] setIds, CancellationToken token = default) => ToSet(await this.adb.SetCombineAsync(SetOperation.Intersect, Keys(setIds)));
		public HashSet<string> GetUnionFromSets(params string[] setIds) => ToSet(this.Db.SetCombine(SetOperation.Union, Keys(setIds)));
		public async Task<HashSet<string>> GetUnionFromSetsAsync(string[] setIds, CancellationToken token = default) => ToSet(await this.adb.SetCombineAsync(SetOperation.Union, Keys(setIds)));
		public string PopItemFromSet(string setId) => this.Db.SetPop(setId);
		public async Task<string> PopItemFromSetAsync(string setId, CancellationToken token = default) => await this.adb.SetPopAsync(setId);
		public List<string> PopItemsFromSet(string setId, int count) => ToList(this.Db.SetPop(setId, count));
		public async Task<List<string>> PopItemsFromSetAsync(string setId, int count, CancellationToken token = default) => ToList(await this.adb.SetPopAsync(setId, count));
		public long GetSetCount(string setId) => this.Db.SetLength(setId);
		public Task<long> GetSetCountAsync(string setId, CancellationToken token = default) => this.adb.SetLengthAsync(setId);
		public bool SetContainsItem(string setId, string item) => this.Db.SetContains(setId, item);
		public Task<bool> SetContainsItemAsync(string setId, string item, CancellationToken token = default) => this.adb.SetContainsAsync(setId, item);
		public void RemoveItemFromSet(string setId, string item) => this.Db.SetRemove(setId, item);
		public Task RemoveItemFromSetAsync(string setId, string item, CancellationToken token = default) => this.adb.SetRemoveAsync(setId, item);
		public Task<bool> SetRemoveItemAsync(string setId, string item, CancellationToken token = default) => this.adb.SetRemoveAsync(setId, item);
		#endregion

		#region sorted sets
		internal static SortedSetEntry[] ToEntries<T>(IEnumerable<KeyValuePair<string, T>> items) => items.Select(kv => new SortedSetEntry(kv.Key, Convert.ToDouble(kv.Value))).ToArray();

		public bool AddItemToSortedSet(string setId, string value, double score) => this.Db.SortedSetAdd(setId, value, score);
		public Task<bool> AddItemToSortedSetAsync(string setId, string value, double score, CancellationToken token = default) => this.adb.SortedSetAddAsync(setId, value, score);
		public Task<long> AddRangeToSortedSetAsync(string setId, IEnumerable<KeyValuePair<string, double>> items, CancellationToken token = default) => this.adb.SortedSetAddAsync(setId, ToEntries(items));
		public Task<long> AddRangeToSortedSetAsync(string setId, IEnumerable<KeyValuePair<string, long>> items, CancellationToken token = default) => this.adb.SortedSetAddAsync(setId, ToEntries(items));
		public double IncrementItemInSortedSet(string setId, string value, double incrementBy) => this.Db.SortedSetIncrement(setId, value, incrementBy);
		public long IncrementItemInSortedSet(string setId, string value, long incrementBy) => (long)this.Db.SortedSetIncrement(setId, value, incrementBy);
		public Task<double> IncrementItemInSortedSetAsync(string setId, string value, double incrementBy, CancellationToken token = default) => this.adb.SortedSetIncrementAsync(setId, value, incrementBy);
		public async Task<long> IncrementItemInSortedSetAsync(string setId, string value, long incrementBy, CancellationToken token = default) => (long)await this.adb.SortedSetIncrementAsync(setId, value, incrementBy);
		public List<string> GetAllItemsFromSortedSet(string setId) => ToList(this.Db.SortedSetRangeByRank(setId));
		public async Task<List<string>> GetAllItemsFromSortedSetAsync(string setId, CancellationToken token = default) => ToList(await this.adb.SortedSetRangeByRankAsync(setId));
		public List<string> GetAllItemsFromSortedSetDesc(string setId) => ToList(this.Db.SortedSetRangeByRank(setId, order: Order.Descending));
		public async Task<List<string>> GetAllItemsFromSortedSetDescAsync(string setId, CancellationToken token = default) => ToList(await this.adb.SortedSetRangeByRankAsync(setId, order: Order.Descending));
		public IDictionary<string, double> GetAllWithScoresFromSortedSet(string setId) => ToScores(this.Db.SortedSetRangeByRankWithScores(setId));
		public async Task<IDictionary<string, double>> GetAllWithScoresFromSortedSetAsync(string setId, CancellationToken token = default) => ToScores(await this.adb.SortedSetRangeByRankWithScoresAsync(setId));
		// An item that is not in the set has index -1 and score NaN.
		public long GetItemIndexInSortedSet(string setId, string value) => this.Db.SortedSetRank(setId, value) ?? -1;
		public async Task<long> GetItemIndexInSortedSetAsync(string setId, string value, CancellationToken token = default) => await this.adb.SortedSetRankAsync(setId, value) ?? -1;
		public long GetItemIndexInSortedSetDesc(string setId, string value) => this.Db.SortedSetRank(setId, value, Order.Descending) ?? -1;
		public async Task<long> GetItemIndexInSortedSetDescAsync(string setId, string value, CancellationToken token = default) => await this.adb.SortedSetRankAsync(setId, value, Order.Descending) ?? -1;
		public double GetItemScoreInSortedSet(string setId, string value) => this.Db.SortedSetScore(setId, value) ?? double.NaN;
		public async Task<double> GetItemScoreInSortedSetAsync(string setId, string value, CancellationToken token = default) => await this.adb.SortedSetScoreAsync(setId, value) ?? double.NaN;
		public List<string> GetRangeFromSortedSet(string setId, int fromRank, int toRank) => ToList(this.Db.SortedSetRangeByRank(setId, fromRank, toRank));
		public async Task<List<string>> GetRangeFromSortedSetAsync(string setId, int fromRank, int toRank, CancellationToken token = default) => ToList(await this.adb.SortedSetRangeByRankAsync(setId, fromRank, toRank));
		public List<string> GetRangeFromSortedSetDesc(string setId, int fromRank, int toRank) => ToList(this.Db.SortedSetRangeByRank(setId, fromRank, toRank, Order.Descending));
		public async Task<List<string>> GetRangeFromSortedSetDescAsync(string setId, int fromRank, int toRank, CancellationToken token = default) => ToList(await this.adb.SortedSetRangeByRankAsync(setId, fromRank, toRank, Order.Descending));
		public IDictionary<string, double> GetRangeWithScoresFromSortedSet(string setId, int fromRank, int toRank) => ToScores(this.Db.SortedSetRangeByRankWithScores(setId, fromRank, toRank));
		public async Task<IDictionary<string, double>> GetRangeWithScoresFromSortedSetAsync(string setId, int fromRank, int toRank, CancellationToken token = default) => ToScores(await this.adb.SortedSetRangeByRankWithScoresAsync(setId, fromRank, toRank));
		public IDictionary<string, double> GetRangeWithScoresFromSortedSetDesc(string setId, int fromRank, int toRank) => ToScores(this.Db.SortedSetRangeByRankWithScores(setId, fromRank, toRank, Order.Descending));
		public async Task<IDictionary<string, double>> GetRangeWithScoresFromSortedSetDescAsync(string setId, int fromRank, int toRank, CancellationToken token = default) => ToScores(await this.adb.SortedSetRangeByRankWithScoresAsync(setId, fromRank, toRank, Order.Descending));
		public IDictionary<string, double> GetRangeWithScoresFromSortedSetByLowestScore(string setId, double fromScore, double toScore) => ToScores(this.Db.SortedSetRangeByScoreWithScores(setId, fromScore, toScore));
		public async Task<IDictionary<string, double>> GetRangeWithScoresFromSortedSetByLowestScoreAsync(string setId, double fromScore, double toScore, CancellationToken token = default) => ToScores(await this.adb.SortedSetRangeByScoreWithScoresAsync(setId, fromScore, toScore));
		public IDictionary<string, double> GetRangeWithScoresFromSortedSetByHighestScore(string setId, double fromScore, double toScore) => ToScores(this.Db.SortedSetRangeByScoreWithScores(setId, fromScore, toScore, order: Order.Descending));
		public async Task<IDictionary<string, double>> GetRangeWithScoresFromSortedSetByHighestScoreAsync(string setId, double fromScore, double toScore, CancellationToken token = default) => ToScores(await this.adb.SortedSetRangeByScoreWithScoresAsync(setId, fromScore, toScore, order: Order.Descending));
		public long GetSortedSetCount(string setId) => this.Db.SortedSetLength(setId);
		public Task<long> GetSortedSetCountAsync(string setId, CancellationToken token = default) => this.adb.SortedSetLengthAsync(setId);
		public long GetSortedSetCount(string setId, double fromScore, double toScore) => this.Db.SortedSetLength(setId, fromScore, toScore);
		public Task<long> GetSortedSetCountAsync(string setId, double fromScore, double toScore, CancellationToken token = default) => this.adb.SortedSetLengthAsync(setId, fromScore, toScore);
		public bool RemoveItemFromSortedSet(string setId, string value) => this.Db.SortedSetRemove(setId, value);
		public Task<bool> RemoveItemFromSortedSetAsync(string setId, string value, CancellationToken token = default) => this.adb.SortedSetRemoveAsync(setId, value);
		public long RemoveItemsFromSortedSet(string setId, List<string> values) => this.Db.SortedSetRemove(setId, Values(values));
		public Task<long> RemoveItemsFromSortedSetAsync(string setId, List<string> values, CancellationToken token = default) => this.adb.SortedSetRemoveAsync(setId, Values(values));
		public long RemoveRangeFromSortedSet(string setId, int minRank, int maxRank) => this.Db.SortedSetRemoveRangeByRank(setId, minRank, maxRank);
		public Task<long> RemoveRangeFromSortedSetAsync(string setId, int minRank, int maxRank, CancellationToken token = default) => this.adb.SortedSetRemoveRangeByRankAsync(setId, minRank, maxRank);
		public long RemoveRangeFromSortedSetByScore(string setId, double fromScore, double toScore) => this.Db.SortedSetRemoveRangeByScore(setId, fromScore, toScore);
		public Task<long> RemoveRangeFromSortedSetByScoreAsync(string setId, double fromScore, double toScore, CancellationToken token = default) => this.adb.SortedSetRemoveRangeByScoreAsync(setId, fromScore, toScore);
		public bool SortedSetContainsItem(string setId, string value) => this.Db.SortedSetScore(setId, value).HasValue;
		public async Task<bool> SortedSetContainsItemAsync(string setId, string value, CancellationToken token = default) => (await this.adb.SortedSetScoreAsync(setId, value)).HasValue;
		public Task<long> StoreUnionFromSortedSetsAsync(string intoSetId, string[] setIds, CancellationToken token = default) => this.adb.SortedSetCombineAndStoreAsync(SetOperation.Union, intoSetId, Keys(setIds));
		#endregion

		#region server
		public void FlushDb() => this.Server.FlushDatabase(this.dbNo);
		public Task FlushDbAsync(CancellationToken token = default) => this.Server.FlushDatabaseAsync(this.dbNo);
		public void Save() => this.Server.Execute("SAVE");
		public Task ForegroundSaveAsync(CancellationToken token = default) => this.Server.ExecuteAsync("SAVE");
		public void SaveAsync() => this.Server.Save(SaveType.BackgroundSave);
		public Task BackgroundSaveAsync(CancellationToken token = default) => this.Server.SaveAsync(SaveType.BackgroundSave);
		public void RewriteAppendOnlyFileAsync() => this.Server.Save(SaveType.BackgroundRewriteAppendOnlyFile);
		public Task BackgroundRewriteAppendOnlyFileAsync(CancellationToken token = default) => this.Server.SaveAsync(SaveType.BackgroundRewriteAppendOnlyFile);
		public string GetConfig(string item) => this.Server.ConfigGet(item).Select(kv => kv.Value).FirstOrDefault();
		public async Task<string> GetConfigAsync(string item, CancellationToken token = default) => (await this.Server.ConfigGetAsync(item)).Select(kv => kv.Value).FirstOrDefault();
		public void SetConfig(string item, string value) => this.Server.ConfigSet(item, value);
		public Task SetConfigAsync(string item, string value, CancellationToken token = default) => this.Server.ConfigSetAsync(item, value);
		public void SaveConfig() => this.Server.ConfigRewrite();
		public Task SaveConfigAsync(CancellationToken token = default) => this.Server.ConfigRewriteAsync();
		public void Shutdown() => this.Server.Shutdown();
		public async Task ShutdownAsync(CancellationToken token = default) => this.Server.Shutdown();
		public void ShutdownNoSave() => this.Server.Shutdown(ShutdownMode.Never);
		public async Task ShutdownNoSaveAsync(CancellationToken token = default) => this.Server.Shutdown(ShutdownMode.Never);
		public Task<long> PublishMessageAsync(string toChannel, string message, CancellationToken token = default) => this.adb.PublishAsync(RedisChannel.Literal(toChannel), message);

		public byte[] Dump(string key) => this.Db.KeyDump(key);
		public Task<byte[]> DumpAsync(string key, CancellationToken token = default) => this.adb.KeyDumpAsync(key);
		public byte[] Restore(string key, long expireMs, byte[] dumpValue) => Encoding.UTF8.GetBytes(this.Db.Execute("RESTORE", key, expireMs, dumpValue).ToString());
		public async Task<byte[]> RestoreAsync(string key, long expireMs, byte[] dumpValue, CancellationToken token = default) => Encoding.UTF8.GetBytes((await this.adb.ExecuteAsync("RESTORE", key, expireMs, dumpValue)).ToString());

		public Task<IRedisTransactionAsync> CreateTransactionAsync(CancellationToken token = default)
		{
			ITransaction transaction = this.Db.CreateTransaction();
			return Task.FromResult<IRedisTransactionAsync>(new RedisTransaction(transaction, new RedisClient(this.manager, this.Db, this.dbNo, transaction)));
		}
		#endregion

		#region scripts
		public string LoadLuaScript(string body) => Convert.ToHexString(this.Server.ScriptLoad(body)).ToLowerInvariant();
		public async Task<string> LoadLuaScriptAsync(string body, CancellationToken token = default) => Convert.ToHexString(await this.Server.ScriptLoadAsync(body)).ToLowerInvariant();
		public async Task<byte[]> LoadLuaScriptAsync(string body) => Encoding.UTF8.GetBytes(await this.LoadLuaScriptAsync(body, default));
		public bool HasLuaScript(string sha1Ref) => this.Server.ScriptExists(Convert.FromHexString(sha1Ref));
		public Task<bool> HasLuaScriptAsync(string sha1Ref, CancellationToken token = default) => this.Server.ScriptExistsAsync(Convert.FromHexString(sha1Ref));

		// Error replies (e.g. NOSCRIPT for a digest the server no longer holds) come out as RedisResponseException.
		private RedisResult EvalSha(string sha1, string[] keys, string[] args)
		{
			try
			{
				return this.Db.ScriptEvaluate(Convert.FromHexString(sha1), Keys(keys ?? []), Values(args));
			}
			catch (RedisServerException e)
			{
				throw new RedisResponseException(e.Message);
			}
		}

		private async Task<RedisResult> EvalShaAsync(string sha1, string[] keys, string[] args)
		{
			try
			{
				return await this.adb.ScriptEvaluateAsync(Convert.FromHexString(sha1), Keys(keys ?? []), Values(args));
			}
			catch (RedisServerException e)
			{
				throw new RedisResponseException(e.Message);
			}
		}

		private async Task<RedisResult> EvalAsync(string body, string[] keys, string[] args)
		{
			try
			{
				return await this.adb.ScriptEvaluateAsync(body, Keys(keys ?? []), Values(args));
			}
			catch (RedisServerException e)
			{
				throw new RedisResponseException(e.Message);
			}
		}

		private static List<string> ToList(RedisResult result) => ToList((RedisValue[])result);

		public long ExecLuaShaAsInt(string sha1, params string[] args) => (long)this.EvalSha(sha1, null, args);
		public long ExecLuaShaAsInt(string sha1, string[] keys, string[] args) => (long)this.EvalSha(sha1, keys, args);
		public string ExecLuaShaAsString(string sha1, params string[] args) => (string)this.EvalSha(sha1, null, args);
		public string ExecLuaShaAsString(string sha1, string[] keys, string[] args) => (string)this.EvalSha(sha1, keys, args);
		public List<string> ExecLuaShaAsList(string sha1, params string[] args) => ToList(this.EvalSha(sha1, null, args));
		public List<string> ExecLuaShaAsList(string sha1, string[] keys, string[] args) => ToList(this.EvalSha(sha1, keys, args));
		public async Task<long> ExecLuaShaAsIntAsync(string sha1, string[] args, CancellationToken token = default) => (long)await this.EvalShaAsync(sha1, null, args);
		public async Task<long> ExecLuaShaAsIntAsync(string sha1, string[] keys, string[] args, CancellationToken token = default) => (long)await this.EvalShaAsync(sha1, keys, args);
		public async Task<string> ExecLuaShaAsStringAsync(string sha1, string[] args, CancellationToken token = default) => (string)await this.EvalShaAsync(sha1, null, args);
		public async Task<string> ExecLuaShaAsStringAsync(string sha1, string[] keys, string[] args, CancellationToken token = default) => (string)await this.EvalShaAsync(sha1, keys, args);
		public async Task<List<string>> ExecLuaShaAsListAsync(string sha1, string[] args, CancellationToken token = default) => ToList(await this.EvalShaAsync(sha1, null, args));
		public async Task<List<string>> ExecLuaShaAsListAsync(string sha1, string[] keys, string[] args, CancellationToken token = default) => ToList(await this.EvalShaAsync(sha1, keys, args));
		public async Task<long> EvalAsIntAsync(string body, string[] args, CancellationToken token = default) => (long)await this.EvalAsync(body, null, args);
		public async Task<long> EvalAsIntAsync(string body, string[] keys, string[] args, CancellationToken token = default) => (long)await this.EvalAsync(body, keys, args);
		public async Task<string> EvalAsStringAsync(string body, string[] args, CancellationToken token = default) => (string)await this.EvalAsync(body, null, args);
		public async Task<string> EvalAsStringAsync(string body, string[] keys, string[] args, CancellationToken token = default) => (string)await this.EvalAsync(body, keys, args);
		public async Task<List<string>> EvalAsListAsync(string body, string[] args, CancellationToken token = default) => ToList(await this.EvalAsync(body, null, args));
		public async Task<List<string>> EvalAsListAsync(string body, string[] keys, string[] args, CancellationToken token = default) => ToList(await this.EvalAsync(body, keys, args));
		#endregion
	}

	internal class RedisTransaction : IRedisTransactionAsync
	{
		private readonly ITransaction transaction;
		private readonly RedisClient client;
		private readonly List<Task> queued = new List<Task>();

		public RedisTransaction(ITransaction transaction, RedisClient client)
		{
			this.transaction = transaction;
			this.client = client;
		}

		// The command is issued on the transaction now; it reaches the server with the others on commit.
		public void QueueCommand(Func<IRedisClientAsync, Task> command) => this.queued.Add(command(this.client));

		public async Task<bool> CommitAsync(CancellationToken token = default)
		{
			if (!await this.transaction.ExecuteAsync())
				return false;
			await Task.WhenAll(this.queued);
			return true;
		}
	}
}
