/*
 * Sends Redis commands over one StackExchange.Redis connection to one server and database, opened
 * on the first command. Each command method reads Db, turns string keys and values into RedisKey
 * and RedisValue arrays, awaits the library call and turns the reply back into strings, sets or
 * score dictionaries. SCAN and DEBUG OBJECT go out as raw commands through ExecuteAsync, and their
 * replies are unpacked by hand.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using StackExchange.Redis;

namespace ETModel
{
    /// <summary>
    /// The client RedisProxyComponent's set, sorted-set and list members send their commands
    /// through, one per proxy, over the proxy's RedisConfig. Get picks the node that holds a key;
    /// a config names one server, so that is this client for every key.
    /// </summary>
    public class RedisManager
    {
        /// <summary>
        /// Lazy's default mode lets concurrent first callers share one multiplexer.
        /// </summary>
        private readonly Lazy<ConnectionMultiplexer> connection;
        private readonly int db;

        public RedisManager(RedisConfig config)
        {
            // Not connecting yet is no failure: the connection keeps trying.
            var options = new ConfigurationOptions { Password = config.Password, AbortOnConnectFail = false };
            options.EndPoints.Add(config.Host, config.Port);
            this.db = config.DbNo;
            // Connect runs inside the Lazy on the first read of Db, so constructing never touches
            // the network.
            this.connection = new Lazy<ConnectionMultiplexer>(() => ConnectionMultiplexer.Connect(options));
        }

        /// <summary>
        /// Looked up on every command against the configured database number, so all commands share
        /// that database.
        /// </summary>
        private IDatabase Db => this.connection.Value.GetDatabase(this.db);

        /// <summary>
        /// The key is not read; the proxy passes the SCAN match pattern here, which may be null.
        /// </summary>
        public RedisManager Get(string key) => this;

        private static RedisKey[] Keys(IEnumerable<string> keys) => keys.Select(k => (RedisKey)k).ToArray();
        private static RedisValue[] Values(IEnumerable<string> values) => values.Select(v => (RedisValue)v).ToArray();
        /// <summary>
        /// A null reply value, such as from an empty set, becomes a null string.
        /// </summary>
        private static string[] Strings(RedisValue[] values) => values.Select(v => (string)v).ToArray();
        private static HashSet<string> Set(RedisValue[] values) => new HashSet<string>(Strings(values));

        private static Dictionary<string, double> Scores(SortedSetEntry[] entries)
        {
            // In the server's order.
            var dict = new Dictionary<string, double>(entries.Length);
            // A repeated element would keep its last score; sorted-set replies hold each member
            // once.
            foreach (SortedSetEntry e in entries)
                dict[e.Element] = e.Score;
            return dict;
        }

        // hashes
        public Task<long> HDelAsync(string key, params string[] fields) => this.Db.HashDeleteAsync(key, Values(fields));

        // sets
        public Task<bool> SAddAsync(string key, string member) => this.Db.SetAddAsync(key, member);
        /// <summary>
        /// Returns how many members were new; ones already in the set are not counted.
        /// </summary>
        public Task<long> SAddAsync(string key, List<string> members) => this.Db.SetAddAsync(key, Values(members));
        public async Task<HashSet<string>> SMembersAsync(string key) => Set(await this.Db.SetMembersAsync(key));
        /// <summary>
        /// A missing or empty set gives null.
        /// </summary>
        public async Task<string> SRandMemberAsync(string key) => await this.Db.SetRandomMemberAsync(key);
        /// <summary>
        /// Prepend puts key first, so the result is key's members minus those of every other set;
        /// key {a,b,c} with others [{b}] gives {a,c}.
        /// </summary>
        public async Task<HashSet<string>> SDiffAsync(string key, string[] others) => Set(await this.Db.SetCombineAsync(StackExchange.Redis.SetOperation.Difference, Keys(others.Prepend(key))));
        public async Task<HashSet<string>> SInterAsync(string[] keys) => Set(await this.Db.SetCombineAsync(StackExchange.Redis.SetOperation.Intersect, Keys(keys)));
        public async Task<HashSet<string>> SUnionAsync(string[] keys) => Set(await this.Db.SetCombineAsync(StackExchange.Redis.SetOperation.Union, Keys(keys)));
        public async Task<string> SPopAsync(string key) => await this.Db.SetPopAsync(key);
        /// <summary>
        /// Asking for more than the set holds returns all of them.
        /// </summary>
        public async Task<string[]> SPopAsync(string key, int count) => Strings(await this.Db.SetPopAsync(key, count));
        public Task<long> SCardAsync(string key) => this.Db.SetLengthAsync(key);
        public Task<bool> SIsMemberAsync(string key, string member) => this.Db.SetContainsAsync(key, member);
        public Task<bool> SRemAsync(string key, string member) => this.Db.SetRemoveAsync(key, member);

        // sorted sets; a member that is not there has no rank, and score NaN
        public Task<bool> ZAddAsync(string key, double score, string member) => this.Db.SortedSetAddAsync(key, member, score);
        /// <summary>
        /// Existing members get the new score; the count returned covers only members that were
        /// added.
        /// </summary>
        public Task<long> ZAddAsync(string key, Dictionary<string, double> members) => this.Db.SortedSetAddAsync(key, members.Select(kv => new SortedSetEntry(kv.Key, kv.Value)).ToArray());
        /// <summary>
        /// A missing member starts from 0, so a first increment of 5 returns 5.
        /// </summary>
        public Task<double> ZIncrByAsync(string key, double increment, string member) => this.Db.SortedSetIncrementAsync(key, member, increment);
        /// <summary>
        /// Ranks are inclusive at both ends and negative ones count from the end; 0 and -1 return
        /// the whole set, lowest score first.
        /// </summary>
        public async Task<string[]> ZRangeAsync(string key, long start, long stop) => Strings(await this.Db.SortedSetRangeByRankAsync(key, start, stop));
        public async Task<string[]> ZRevRangeAsync(string key, long start, long stop) => Strings(await this.Db.SortedSetRangeByRankAsync(key, start, stop, Order.Descending));
        public async Task<Dictionary<string, double>> ZRangeWithScoresAsync(string key, long start = 0, long stop = -1) => Scores(await this.Db.SortedSetRangeByRankWithScoresAsync(key, start, stop));
        public async Task<Dictionary<string, double>> ZRevRangeWithScoresAsync(string key, long start, long stop) => Scores(await this.Db.SortedSetRangeByRankWithScoresAsync(key, start, stop, Order.Descending));
        public async Task<Dictionary<string, double>> ZRangeByScoreWithScoresAsync(string key, double min, double max) => Scores(await this.Db.SortedSetRangeByScoreWithScoresAsync(key, min, max));
        /// <summary>
        /// Arguments come max first but go to the library as min, max with descending order; max
        /// 10, min 1 lists scores from 10 down to 1.
        /// </summary>
        public async Task<Dictionary<string, double>> ZRevRangeByScoreWithScoresAsync(string key, double max, double min) => Scores(await this.Db.SortedSetRangeByScoreWithScoresAsync(key, min, max, order: Order.Descending));
        public Task<long?> ZRankAsync(string key, string member) => this.Db.SortedSetRankAsync(key, member);
        public Task<long?> ZRevRankAsync(string key, string member) => this.Db.SortedSetRankAsync(key, member, Order.Descending);
        public async Task<double> ZScoreAsync(string key, string member) => await this.Db.SortedSetScoreAsync(key, member) ?? double.NaN;
        public Task<long> ZCardAsync(string key) => this.Db.SortedSetLengthAsync(key);
        /// <summary>
        /// Both bounds are inclusive: min 1, max 3 counts scores 1, 2.5 and 3.
        /// </summary>
        public Task<long> ZCountAsync(string key, double min, double max) => this.Db.SortedSetLengthAsync(key, min, max);
        public Task<long> ZRemAsync(string key, params string[] members) => this.Db.SortedSetRemoveAsync(key, Values(members));
        public Task<long> ZRemRangeByRankAsync(string key, long start, long stop) => this.Db.SortedSetRemoveRangeByRankAsync(key, start, stop);
        public Task<long> ZRemRangeByScoreAsync(string key, double min, double max) => this.Db.SortedSetRemoveRangeByScoreAsync(key, min, max);

        /// <summary>
        /// Writes the weighted union of keys into destination and returns its size; the cast to
        /// Aggregate keeps the enum's number.
        /// </summary>
        public Task<long> ZUnionStoreAsync(string destination, double[] weights, SetOperation aggregate, string[] keys)
        {
            // SetOperation.SUM is Aggregate.Sum.
            return this.Db.SortedSetCombineAndStoreAsync(StackExchange.Redis.SetOperation.Union, destination, Keys(keys), weights, (Aggregate)aggregate);
        }

        // lists
        public Task<long> RPushAsync(string key, params RedisValue[] values) => this.Db.ListRightPushAsync(key, values);
        /// <summary>
        /// Each value is pushed to the head in turn, so values a, b leave the list starting b, a;
        /// the result is the new length.
        /// </summary>
        public Task<long> LPushAsync(string key, params RedisValue[] values) => this.Db.ListLeftPushAsync(key, values);
        public async Task<string[]> LRangeAsync(string key, long start, long stop) => Strings(await this.Db.ListRangeAsync(key, start, stop));

        // keys
        public async Task<(int Cursor, List<string> Results)> ScanAsync(int cursor, int count, string match)
        {
            // SCAN takes the cursor first, then its options.
            var args = new List<object> { cursor, "COUNT", count };
            if (match != null)
                args.AddRange(new object[] { "MATCH", match });
            // The reply is a two-element array: the next cursor and the keys found in this step.
            var reply = (RedisResult[])await this.Db.ExecuteAsync("SCAN", args.ToArray());
            // A cursor of 0 means the scan has gone round the whole keyspace.
            return ((int)reply[0], Strings((RedisValue[])reply[1]).ToList());
        }

        /// <summary>
        /// DEBUG OBJECT answers with one status line describing the key's stored value.
        /// </summary>
        public async Task<string> DebugObjectAsync(string key) => (string)await this.Db.ExecuteAsync("DEBUG", "OBJECT", key);
    }
}
