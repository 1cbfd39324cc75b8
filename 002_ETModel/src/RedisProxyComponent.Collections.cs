/*
 * Async wrappers that expose Redis hash-delete, set, sorted-set and list commands as ETTask
 * methods on the component. Each method passes a key to RedisManager.Get to pick a client, awaits
 * one client call and sometimes reshapes the reply: arrays become lists, a missing rank becomes
 * -1, and a removal count becomes a bool. Multi-key set operations pick the client by the first id
 * in the array, and the union store picks it by the destination. Several rank-based reads and
 * removals pass their bounds through GetNormalizedIndex before the call. No fields are used here,
 * so calls have no required order.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using StackExchange.Redis;

namespace ETModel
{
    public partial class RedisProxyComponent : Component
    {
        public async ETTask<bool> RemoveHashAsync(string hashId, string key, CancellationToken token = default)
        {
            // A single field is deleted, so the reply count can only be 0 or 1.
            var r = await RedisManager.Get(hashId).HDelAsync(hashId, key);

            // True only when exactly one field was removed, so a missing field or hash gives false
            // instead of an error.
            return r == 1;
        }      

        public async ETTask<long> RemoveMultiHashAsync(string hashId, ICollection<string> keys, CancellationToken token = default)
        {
            // The collection is copied to an array, and the reply is the number of fields actually
            // deleted. Keys that were absent do not count, so the result can be lower than
            // keys.Count.
            var r = await RedisManager.Get(hashId).HDelAsync(hashId, keys.ToArray());

            return r;
        }      

        #region Set methods

        public async ETTask AddItemToSetAsync(string setId, string item, CancellationToken token = default)
        {
            await RedisManager.Get(setId).SAddAsync(setId, item);
        }

        public async ETTask AddRangeToSetAsync(string setId, List<string> items, CancellationToken token = default)
        {
            // The reply, which counts how many items were new to the set, is awaited and then
            // discarded.
            await RedisManager.Get(setId).SAddAsync(setId, items);
        }

        public async ETTask<HashSet<string>> GetAllItemsFromSetAsync(string setId, CancellationToken token = default)
        {
            return await RedisManager.Get(setId).SMembersAsync(setId);
        }

        public async ETTask<string> GetRandomItemFromSetAsync(string setId, CancellationToken token = default)
        {
            return await RedisManager.Get(setId).SRandMemberAsync(setId);
        }

        public async ETTask<HashSet<string>> GetDifferencesFromSetAsync(string fromSetId, string[] withSetIds, CancellationToken token = default)
        {
            // Returns members of fromSetId that appear in none of withSetIds. The client is chosen
            // by fromSetId alone.
            return await RedisManager.Get(fromSetId).SDiffAsync(fromSetId, withSetIds);
        }

        public async ETTask<HashSet<string>> GetDifferencesFromSetAsync(string fromSetId, params string[] withSetIds)
        {
            return await RedisManager.Get(fromSetId).SDiffAsync(fromSetId, withSetIds);
        }

        public async ETTask<HashSet<string>> GetIntersectFromSetsAsync(string[] setIds, CancellationToken token = default)
        {
            // The client is chosen by the first id, so an empty array throws
            // IndexOutOfRangeException before any command is sent.
            return await RedisManager.Get(setIds[0]).SInterAsync(setIds);
        }

        public async ETTask<HashSet<string>> GetIntersectFromSetsAsync(params string[] setIds)
        {
            return await RedisManager.Get(setIds[0]).SInterAsync(setIds);
        }

        public async ETTask<HashSet<string>> GetUnionFromSetsAsync(string[] setIds, CancellationToken token = default)
        {
            // As with the intersection, setIds[0] picks the client, so the array must hold at
            // least one id.
            return await RedisManager.Get(setIds[0]).SUnionAsync(setIds);
        }

        public async ETTask<HashSet<string>> GetUnionFromSetsAsync(params string[] setIds)
        {
            return await RedisManager.Get(setIds[0]).SUnionAsync(setIds);
        }

        public async ETTask<string> PopItemFromSetAsync(string setId, CancellationToken token = default)
        {
            // Removes the member it returns, unlike GetRandomItemFromSetAsync, which leaves the
            // set unchanged.
            return await RedisManager.Get(setId).SPopAsync(setId);
        }

        public async ETTask<List<string>> PopItemsFromSetAsync(string setId, int count, CancellationToken token = default)
        {
            // Removes and returns up to count random members, so a set with fewer members returns
            // them all.
            return (await RedisManager.Get(setId).SPopAsync(setId, count)).ToList();
        }

        public async ETTask<long> GetSetCountAsync(string setId, CancellationToken token = default)
        {
            return await RedisManager.Get(setId).SCardAsync(setId);
        }

        public async ETTask<bool> ContainsSetItemAsync(string setId, string item, CancellationToken token = default)
        {
            return await RedisManager.Get(setId).SIsMemberAsync(setId, item);
        }

        public async ETTask RemoveItemFromSetAsync(string setId, string item, CancellationToken token = default)
        {
            await RedisManager.Get(setId).SRemAsync(setId, item);
        }

        #endregion

        #region SortedSet methods

        public async ETTask<bool> AddItemToSortedSetAsync(string setId, string item, double score, CancellationToken token = default)
        {
            // The client takes the score before the member, which is the reverse of this method's
            // parameter order.
            return await RedisManager.Get(setId).ZAddAsync(setId, score, item);
        }

        public async ETTask<double> IncrementItemInSortedSetAsync(string setId, string item, double incrementBy, CancellationToken token = default)
        {
            // Returns the member's score after the increment.
            return await RedisManager.Get(setId).ZIncrByAsync(setId, incrementBy, item);
        }

        public async ETTask<double> IncrementItemInSortedSetAsync(string setId, string item, long incrementBy, CancellationToken token = default)
        {
            // Same as the double overload, except that the increment is passed as a long. The new
            // score still comes back as a double.
            return await RedisManager.Get(setId).ZIncrByAsync(setId, incrementBy, item);
        }

        public async ETTask<long> AddRangeToSortedSetAsync(string setId, IEnumerable<KeyValuePair<string, double>> items, CancellationToken token = default)
        {
            // ToDictionary throws ArgumentException if the sequence holds the same member twice,
            // so callers must pass each member once.
            return await RedisManager.Get(setId).ZAddAsync(setId, items.ToDictionary(x => x.Key, x => x.Value));
        }

        public async ETTask<long> AddRangeToSortedSetAsync(string setId, IEnumerable<KeyValuePair<string, long>> items, CancellationToken token = default)
        {
            // The long scores are widened to double and put in a hash set. Pairs that are exactly
            // equal collapse into one, so ("a",1),("a",1) becomes a single entry, but
            // ("a",1),("a",2) still reaches ToDictionary and throws. Longs beyond 2^53 cannot be
            // held exactly as doubles.
            ISet<KeyValuePair<string, double>> set = items.Select(p => new KeyValuePair<string, double>(p.Key, p.Value)).ToHashSet();

            return await RedisManager.Get(setId).ZAddAsync(setId, set.ToDictionary(x => x.Key, x => x.Value));
        }

        public async ETTask<List<string>> GetAllItemsFromSortedSetAsync(string setId, CancellationToken token = default)
        {
            // Range 0 to -1 covers every member, from the first to the last, in ascending score
            // order.
            return (await RedisManager.Get(setId).ZRangeAsync(setId, 0, -1)).ToList();
        }

        public async ETTask<List<string>> GetAllItemsFromSortedSetDescAsync(string setId, CancellationToken token = default)
        {
            return (await RedisManager.Get(setId).ZRevRangeAsync(setId, 0, -1)).ToList();
        }

        public async ETTask<IDictionary<string, double>> GetAllWithScoresFromSortedSetAsync(string setId, CancellationToken token = default)
        {
            // No rank bounds are given here, so the client's defaults decide the range.
            return await RedisManager.Get(setId).ZRangeWithScoresAsync(setId);
        }

        public async ETTask<long> GetItemIndexInSortedSetAsync(string setId, string item, CancellationToken token = default)
        {
            // ZRankAsync gives null for a member that is not in the set, which maps to -1. A
            // member with rank 0 still returns 0.
            return await RedisManager.Get(setId).ZRankAsync(setId, item) ?? -1;
        }

        public async ETTask<long> GetItemIndexInSortedSetDescAsync(string setId, string item, CancellationToken token = default)
        {
            return await RedisManager.Get(setId).ZRevRankAsync(setId, item) ?? -1;
        }

        public async ETTask<double> GetItemScoreInSortedSetAsync(string setId, string item, CancellationToken token = default)
        {
            return await RedisManager.Get(setId).ZScoreAsync(setId, item);
        }

        /// <summary>
        /// Both bounds go through GetNormalizedIndex before the range call. The WithScores variants
        /// below pass their ranks through unchanged.
        /// </summary>
        public async ETTask<List<string>> GetRangeFromSortedSetAsync(string setId, int fromRank, int toRank, CancellationToken token = default)
        {
            fromRank = GetNormalizedIndex(fromRank, setId);
            toRank = GetNormalizedIndex(toRank, setId);

            return (await RedisManager.Get(setId).ZRangeAsync(setId, fromRank, toRank)).ToList();
        }

        public async ETTask<List<string>> GetRangeFromSortedSetDescAsync(string setId, int fromRank, int toRank, CancellationToken token = default)
        {
            fromRank = GetNormalizedIndex(fromRank, setId);
            toRank = GetNormalizedIndex(toRank, setId);

            return (await RedisManager.Get(setId).ZRevRangeAsync(setId, fromRank, toRank)).ToList();
        }

        /// <summary>
        /// Ranks go to the client as given, without the GetNormalizedIndex step used by
        /// GetRangeFromSortedSetAsync.
        /// </summary>
        public async ETTask<IDictionary<string, double>> GetRangeWithScoresFromSortedSetAsync(string setId, int fromRank, int toRank, CancellationToken token = default)
        {
            return await RedisManager.Get(setId).ZRangeWithScoresAsync(setId, fromRank, toRank);
        }

        public async ETTask<IDictionary<string, double>> GetRangeWithScoresFromSortedSetDescAsync(string setId, int fromRank, int toRank, CancellationToken token = default)
        {
            return await RedisManager.Get(setId).ZRevRangeWithScoresAsync(setId, fromRank, toRank);
        }

        public async ETTask<IDictionary<string, double>> GetRangeWithScoresFromSortedSetByHighestScoreAsync(string setId, long fromScore, long toScore, CancellationToken token = default)
        {
            // Returns members ordered from highest to lowest score. The long bounds overload sits
            // beside the double one below.
            return await RedisManager.Get(setId).ZRevRangeByScoreWithScoresAsync(setId, fromScore, toScore);
        }

        public async ETTask<IDictionary<string, double>> GetRangeWithScoresFromSortedSetByHighestScoreAsync(string setId, double fromScore, double toScore, CancellationToken token = default)
        {
            return await RedisManager.Get(setId).ZRevRangeByScoreWithScoresAsync(setId, fromScore, toScore);
        }

        public async ETTask<IDictionary<string, double>> GetRangeWithScoresFromSortedSetByLowestScoreAsync(string setId, long fromScore, long toScore, CancellationToken token = default)
        {
            // Returns members ordered from lowest to highest score within the given bounds.
            return await RedisManager.Get(setId).ZRangeByScoreWithScoresAsync(setId, fromScore, toScore);
        }

        public async ETTask<IDictionary<string, double>> GetRangeWithScoresFromSortedSetByLowestScoreAsync(string setId, double fromScore, double toScore, CancellationToken token = default)
        {
            return await RedisManager.Get(setId).ZRangeByScoreWithScoresAsync(setId, fromScore, toScore);
        }

        public async ETTask<long> GetSortedSetCountAsync(string setId, CancellationToken token = default)
        {
            return await RedisManager.Get(setId).ZCardAsync(setId);
        }

        public async ETTask<long> GetSortedSetCountAsync(string setId, long fromScore, long toScore, CancellationToken token = default)
        {
            // Counts only members whose scores fall between the two bounds, unlike the
            // one-argument overload, which counts the whole set.
            return await RedisManager.Get(setId).ZCountAsync(setId, fromScore, toScore);
        }

        public async ETTask<long> GetSortedSetCountAsync(string setId, double fromScore, double toScore, CancellationToken token = default)
        {
            return await RedisManager.Get(setId).ZCountAsync(setId, fromScore, toScore);
        }

        public async ETTask<bool> ContainsSortedSetItemAsync(string setId, string item, CancellationToken token = default)
        {
            // Membership is tested by asking for the rank: a null rank means the item is absent.
            return await RedisManager.Get(setId).ZRankAsync(setId, item) != null;
        }

        public async ETTask<bool> RemoveItemFromSortedSetAsync(string setId, string item, CancellationToken token = default)
        {
            // True only when the one member was actually removed.
            return await RedisManager.Get(setId).ZRemAsync(setId, item) == 1;
        }
        
        public async ETTask<long> RemoveItemsFromSortedSetAsync(string setId, List<string> items, CancellationToken token = default)
        {
            return await RedisManager.Get(setId).ZRemAsync(setId, items.ToArray());
        }   

        public async ETTask<long> RemoveRangeFromSortedSetAsync(string setId, int minRank, int maxRank, CancellationToken token = default)
        {
            // Rank bounds are adjusted the same way as in GetRangeFromSortedSetAsync before the
            // removal.
            minRank = GetNormalizedIndex(minRank, setId);
            maxRank = GetNormalizedIndex(maxRank, setId);

            return await RedisManager.Get(setId).ZRemRangeByRankAsync(setId, minRank, maxRank);
        }

        public async ETTask<long> RemoveRangeFromSortedSetByScoreAsync(string setId, double fromScore, double toScore, CancellationToken token = default)
        {
            return await RedisManager.Get(setId).ZRemRangeByScoreAsync(setId, fromScore, toScore);
        }

        public async ETTask<long> RemoveRangeFromSortedSetByScoreAsync(string setId, long fromScore, long toScore, CancellationToken token = default)
        {
            return await RedisManager.Get(setId).ZRemRangeByScoreAsync(setId, fromScore, toScore);
        }

        /// <summary>
        /// A union with a single source writes the source's members and scores into destination.
        /// </summary>
        public ETTask<long> CopySortedSetAsync(string destination, string source, CancellationToken token = default)
        {
            return StoreUnionFromSortedSetsAsync(destination, new string[] { source }, token);
        }

        /// <summary>
        /// Unions the sources into destination with a weight of 1 for each key and SUM aggregation,
        /// so a member's stored score is the sum of its scores across the sources. The client is
        /// chosen by destination.
        /// </summary>
        public async ETTask<long> StoreUnionFromSortedSetsAsync(string destination, string[] sources, CancellationToken token = default)
        {
            if (sources.Length >= 2)
            {
                string firstSetId = sources[0];
                string secondSetId = sources[1];

                IEnumerable<string> remainingSetIds = sources.Skip(2);

                // Union removes duplicate ids and keeps the first-seen order. For example,
                // ["a","b","a"] becomes ["a","b"] with weights [1,1], so set a is counted once and
                // its scores are not doubled.
                string[] keys = new string[] { firstSetId, secondSetId }.Union(remainingSetIds).ToArray();

                return await RedisManager.Get(destination).ZUnionStoreAsync(destination, weights: Enumerable.Repeat(1.0, keys.Length).ToArray(),
                    aggregate: SetOperation.SUM, keys: keys);
            }

            // One source is stored with weight 1, which keeps its scores unchanged. An empty
            // sources array throws IndexOutOfRangeException here.
            return (await RedisManager.Get(destination).ZUnionStoreAsync(destination, weights: new double[] { 1 }, aggregate: SetOperation.SUM, keys: new string[] { sources[0] }).ConfigureAwait(false));
        }

        #endregion SortedSet methods


        #region List methods

        public async ETTask AddItemToListAsync(string listId, string value, CancellationToken token = default)
        {
            // Appends the value at the tail of the list.
            await RedisManager.Get(listId).RPushAsync(listId, value);
        }

        public async ETTask AddRangeToListAsync(string listId, List<string> values, CancellationToken token = default)
        {
            // Each string is converted to a StackExchange.Redis RedisValue so that the whole batch
            // goes out in one push to the tail, keeping the given order.
            await RedisManager.Get(listId).RPushAsync(listId, values.Select(value => (RedisValue)value).ToArray());
        }

        public async ETTask PrependItemToListAsync(string listId, string value, CancellationToken token = default)
        {
            await RedisManager.Get(listId).LPushAsync(listId, value);
        }

        public async ETTask PrependRangeToListAsync(string listId, List<string> values, CancellationToken token = default)
        {
            // A multi-value LPUSH inserts the values one after another at the head, so [x,y,z]
            // leaves the list starting z,y,x.
            await RedisManager.Get(listId).LPushAsync(listId, values.Select(value => (RedisValue)value).ToArray());
        }

        public async ETTask<List<string>> GetAllItemsFromListAsync(string listId, CancellationToken token = default)
        {
            // Range 0 to -1 returns the whole list from head to tail.
            return (await RedisManager.Get(listId).LRangeAsync(listId, 0, -1)).ToList();
        }

        public async ETTask<List<string>> GetRangeFromListAsync(string listId, int startingFrom, int endingAt, CancellationToken token = default)
        {
            // Both indices are adjusted by GetNormalizedIndex before the range call, as for the
            // sorted-set rank ranges.
            startingFrom = GetNormalizedIndex(startingFrom, listId);
            endingAt = GetNormalizedIndex(endingAt, listId);

            return (await RedisManager.Get(listId).LRangeAsync(listId, startingFrom, endingAt)).ToList();
        }
        #endregion
    }
}
