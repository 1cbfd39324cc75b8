/*
 * Base for leaderboards kept as Redis sorted sets behind a Redis proxy. Subclasses supply the
 * type, rank kind, period and proxy; TOPKEY turns a sub-type and timestamp into a key per period,
 * BuildSortValue packs score and join time into the stored score, and ResolveScore unpacks it
 * again when entries are read. The query methods fetch single members or ranges, wrap them as
 * RankMember or RankRecord entries, sort them with Comparer and give them 1-based ranks.
 * SupportSameRank must be the same when writing and reading, since it changes both the encoding of
 * the stored score and how tied entries are ranked.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using MongoDB.Bson;
using ETModel;

namespace ETHotfix
{
    public abstract class AIRankHandler
    {
        /// <summary>
        /// Orders by SortValue from high to low; when sort values are equal, the entry whose Guid
        /// compares greater by ordinal comes first.
        /// </summary>
        protected static readonly Comparison<IRankEntry> Comparer = Compare;
        /// <summary>
        /// Maps a member to its Guid, for use wherever members need to be keyed or looked up by
        /// Guid.
        /// </summary>
        public static readonly Func<RankMember, string> Selector = member => member.Guid;

        /// <summary>
        /// RankKind values tested by IsDistKind, IsZoneKind and IsAreaKind.
        /// </summary>
        protected const int RANK_KIND_DIST = 1;
        protected const int RANK_KIND_ZONE = 2;
        protected const int RANK_KIND_AREA = 3;
        /// <summary>
        /// Join times are stored as an offset from this value in the low 30 bits of the sort value.
        /// </summary>
        protected const int BaseJoinTime = 1704038400;
        /// <summary>
        /// Largest score BuildSortValue accepts, 2^33-1; shifted left by 30 bits it still fits in a
        /// signed long together with the join-time bits.
        /// </summary>
        protected const long MaxSupportScore = 8589934591;

        public abstract int Type { get; }
        public abstract ETModel.RedisProxyComponent Redis { get; }

        protected abstract int RankKind { get; }
        protected abstract int Period { get; }

        public bool IsDistKind => RankKind == RANK_KIND_DIST;
        public bool IsZoneKind => RankKind == RANK_KIND_ZONE;
        public bool IsAreaKind => RankKind == RANK_KIND_AREA;

        /// <summary>
        /// When true, the stored score is the raw score, so equal scores share a rank; when false,
        /// the join time breaks ties.
        /// </summary>
        public virtual bool SupportSameRank => false;

        public virtual void Dispose()
        {
        }

        /// <summary>
        /// With distinct Guids the result is never zero, so each pair of entries has a fixed order.
        /// </summary>
        protected static int Compare(IRankEntry lhs, IRankEntry rhs)
        {
            long result = lhs.SortValue - rhs.SortValue;
            if (result != 0)
                return result > 0 ? -1 : 1;

            result = String.CompareOrdinal(lhs.Guid, rhs.Guid);
            return result > 0 ? -1 : 1;
        }

        /// <summary>
        /// Period 99 has no date part in its key, so every date maps to the same key; every other
        /// period appends the start of the period containing rankDate.
        /// </summary>
        protected string TOPKEY(int subType, long rankDate)
        {
            if (Period == 99)
                return $"rank_{Type}_{subType}";

            return BuildTopKey(subType, rankDate);
        }

        protected string BuildTopKey(int subType, long rankDate)
        {
            rankDate = GetRankDate(subType, rankDate);
            return $"rank_{Type}_{subType}_{BuildRankDateKey(rankDate)}";
        }

        /// <summary>
        /// A rankDate of zero or less is replaced by GetDefaultRankDate. Periods 0 to 3 round down
        /// to the start of the day, week, month or year, and 98 asks the subclass; any other period
        /// keeps the time unchanged.
        /// </summary>
        protected long GetRankDate(int subType, long rankDate)
        {
            if (rankDate <= 0)
                rankDate = GetDefaultRankDate();

            switch (Period)
            {
                case 0:
                    rankDate = DateMgr.Game.GetDayStartTime(rankDate);
                    break;
                case 1:
                    rankDate = DateMgr.Game.GetWeekStartTime(rankDate);
                    break;
                case 2:
                    rankDate = DateMgr.Game.GetMonthStartTime(rankDate);
                    break;
                case 3:
                    rankDate = DateMgr.Game.GetYearStartTime(rankDate);
                    break;
                case 98:
                    rankDate = GetLimitedStartTime(subType, rankDate);
                    break;
            }

            return rankDate;
        }

        protected virtual long GetDefaultRankDate()
        {
            // For period 98 the default is 0, so GetLimitedStartTime receives 0 and must pick the
            // period itself.
            return Period == 98 ? 0 : DateMgr.Game.Now;
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        protected static string BuildRankDateKey(long rankDate)
        {
            return DateMgr.Game.GetTimeDesc(rankDate, "yyyyMMdd");
        }

        /// <summary>
        /// Subclasses whose Period is 98 must override this; the base version throws.
        /// </summary>
        protected virtual long GetLimitedStartTime(int subType, long time)
        {
            throw new NotImplementedException($"{GetType().Name}排行时效类型为Limited，必须实现排行有效起始时间。");
        }

        /// <summary>
        /// The score goes in the high bits and 2^30-1 minus the join offset in the low 30 bits, so
        /// for equal scores an earlier join sorts higher. Example: score 5 with joinTime
        /// BaseJoinTime+100 gives 5&lt;&lt;30 = 5368709120 plus 1073741723 = 6442450843. A joinTime
        /// of zero or less uses the current time, and scores above MaxSupportScore are logged and
        /// capped.
        /// </summary>
        protected virtual long BuildSortValue(int subType, long score, long joinTime)
        {
            if (SupportSameRank)
                return score;

            if (joinTime <= 0)
                joinTime = DateMgr.Game.Now;

            if (score > MaxSupportScore)
            {
                Log.Error($"{GetType().Name}排行积分{score}超过最大值{MaxSupportScore}");
                score = MaxSupportScore;
            }

            score <<= 30;
            score += 1073741823 - (joinTime - BaseJoinTime);
            return score;
        }

        /// <summary>
        /// Reverses BuildSortValue: 6442450843 &gt;&gt; 30 gives back 5. With SupportSameRank the
        /// stored value is already the score.
        /// </summary>
        protected virtual void ResolveScore(IRankEntry entry, int subType, double sortValue)
        {
            if (SupportSameRank)
                entry.Score = (long)sortValue;
            else
                entry.Score = ((long)sortValue) >> 30;
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        protected RankMember CreateMember(int subType, string guid, double sortValue)
        {
            var member = new RankMember {Guid = guid, SortValue = (long) sortValue};
            ResolveScore(member, subType, sortValue);
            return member;
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        protected RankRecord CreateRecord(int subType, string guid, double sortValue)
        {
            var record = new RankRecord {Guid = guid, SortValue = (long) sortValue};
            ResolveScore(record, subType, sortValue);
            return record;
        }

        /// <summary>
        /// Builds entries from Redis scores and sorts them with Comparer. If rank is 0 or more,
        /// entries are numbered from rank+1. With SupportSameRank, tied scores share the rank of
        /// the first of them and the next score takes its position: starting at 0 with scores 10,
        /// 10, 8 the ranks are 1, 1, 3. When rank is negative no rank is set.
        /// </summary>
        protected IEnumerable<IRankEntry> CreateMembers(int subType, IDictionary<string, double> sources, int rank = -1)
        {
            int k = 0;
            RankMember[] ranks = new RankMember[sources.Count];
            foreach (KeyValuePair<string, double> it in sources)
                ranks[k++] = CreateMember(subType, it.Key, it.Value);
            SortHelper.SortQ<IRankEntry>(ranks, Comparer, true);

            if (rank >= 0)
            {
                if (SupportSameRank)
                {
                    long lastScore = -1;
                    int o = rank;
                    foreach (var member in ranks)
                    {
                        o++;
                        if (member.Score != lastScore)
                        {
                            rank = o;
                            lastScore = member.Score;
                        }
                        member.Rank = rank;
                    }
                }
                else
                {
                    foreach (var member in ranks)
                        member.Rank = ++rank;
                }
            }

            return ranks;
        }

        /// <summary>
        /// Same as CreateMembers but produces RankRecord entries.
        /// </summary>
        protected IEnumerable<IRankEntry> CreateRecords(int subType, IDictionary<string, double> sources, int rank = -1)
        {
            int k = 0;
            var records = new RankRecord[sources.Count];
            foreach (KeyValuePair<string, double> it in sources)
                records[k++] = CreateRecord(subType, it.Key, it.Value);
            SortHelper.SortQ<IRankEntry>(records, Comparer, true);

            if (rank >= 0)
            {
                if (SupportSameRank)
                {
                    long lastScore = -1;
                    int o = rank;
                    foreach (var record in records)
                    {
                        o++;
                        if (record.Score != lastScore)
                        {
                            rank = o;
                            lastScore = record.Score;
                        }
                        record.Rank = rank;
                    }
                }
                else
                {
                    foreach (var record in records)
                        record.Rank = ++rank;
                }
            }

            return records;
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        protected ETTask<bool> InsertAsync(string key, string guid, long sortValue)
        {
            // The insert, increment, delete and drop helpers below pass straight through to the
            // proxy; DeleteAsync removes one member, while DropAsync removes the whole key.
            return Redis.SafeAddItemToSortedSetAsync(key, guid, sortValue);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        protected ETTask<long> InsertAsync(string key, IDictionary<string, long> scores)
        {
            return Redis.SafeAddRangeToSortedSetAsync(key, scores);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        protected ETTask<long> InsertAsync(string key, IDictionary<string, double> scores)
        {
            return Redis.SafeAddRangeToSortedSetAsync(key, scores);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        protected ETTask<long> IncrementAsync(string key, string guid, long incrementValue)
        {
            return Redis.SafeIncrementItemInSortedSetAsync(key, guid, incrementValue);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        protected ETTask<bool> DeleteAsync(string key, string guid)
        {
            return Redis.RemoveItemFromSortedSetAsync(key, guid);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        protected ETTask<bool> DropAsync(string key)
        {
            return Redis.RemoveKeyAsync(key);
        }

        /// <summary>
        /// Finds a member's rank from its 0-based index in descending order, returning null if it
        /// is absent. With SupportSameRank it loads every entry with the same score, sorts them and
        /// subtracts the member's position among them, so it gets the rank of the first tied entry:
        /// index 4 (rank 5) at position 2 becomes rank 3, clamped to at least 1.
        /// </summary>
        protected async ETTask<IRankEntry> QueryAsync(string key, int subType, string guid, bool withMember = false)
        {
            var index = await Redis.GetItemIndexInSortedSetDescAsync(key, guid);
            if (index < 0)
                return null;
            var rank = (int)index + 1;

            var score = await Redis.GetItemScoreInSortedSetAsync(key, guid);
            IRankEntry entry = withMember ? (IRankEntry)CreateMember(subType, guid, score) : CreateRecord(subType, guid, score);
            if (SupportSameRank)
            {
                var others = await Redis.GetRangeWithScoresFromSortedSetByHighestScoreAsync(key, score, score);
                if (others != null && others.Count > 1)
                {
                    var i = 0;
                    var model = (CreateRecords(subType, others) as RankRecord[])!;
                    foreach (var member in model)
                    {
                        if (member.Guid == guid)
                            break;
                        i++;
                    }

                    if (i < model.Length)
                    {
                        rank -= i;
                        rank = Math.Max(1, rank);
                    }

                }
            }

            entry.Rank = rank;
            return entry;
        }

        /// <summary>
        /// Takes a 1-based rank, reads the single entry at index rank-1 and returns it, or null if
        /// nothing is there.
        /// </summary>
        protected async ETTask<IRankEntry> QueryAsync(string key, int subType, int rank, bool withMember = false)
        {
            var scores = await Redis.GetRangeWithScoresFromSortedSetDescAsync(key, rank - 1, rank - 1);
            if (scores != null && scores.Count > 0)
            {
                foreach (KeyValuePair<string, double> it in scores)
                {
                    IRankEntry entry = withMember ? (IRankEntry)CreateMember(subType, it.Key, it.Value) : CreateRecord(subType, it.Key, it.Value);
                    entry.Rank = rank;
                    return entry;
                }
            }

            return null;
        }

        /// <summary>
        /// from and to are 0-based descending indices; entries are numbered from from+1 by
        /// CreateMembers or CreateRecords, so ties are handled as described there. Returns null for
        /// an empty range.
        /// </summary>
        protected async ETTask<IEnumerable<IRankEntry>> QueryAsync(string key, int subType, int from, int to, bool withMember = false)
        {
            var scores = await Redis.GetRangeWithScoresFromSortedSetDescAsync(key, from, to);
            if (scores == null || scores.Count == 0)
                return null;

            return withMember ? CreateMembers(subType, scores, from) : CreateRecords(subType, scores, from);
        }

        /// <summary>
        /// Reads entries whose scores lie between from and to, sorts them, then numbers them one
        /// after another starting just after the descending index of the first entry. Ties here get
        /// consecutive ranks whatever SupportSameRank is.
        /// </summary>
        protected async ETTask<IEnumerable<IRankEntry>> QueryByScoreAsync(string key, int subType, double from, double to, bool withMember = false)
        {
            var scores = await Redis.GetRangeWithScoresFromSortedSetByHighestScoreAsync(key, from, to);
            if (scores == null || scores.Count == 0)
                return null;

            var entries = withMember ? CreateMembers(subType, scores) : CreateRecords(subType, scores);
            var index = (int)await Redis.GetItemIndexInSortedSetDescAsync(key, entries.First().Guid);
            foreach (var entry in entries)
                entry.Rank = ++index;

            return entries;
        }

        protected async ETTask<int> CountAsync(string key)
        {
            return (int)await Redis.GetSortedSetCountAsync(key);
        }

        /// <summary>
        /// Leaves capacity entries by removing positions 0 through num-capacity-1 through the
        /// proxy: 105 entries with capacity 100 removes positions 0 to 4. Returns 0 without
        /// touching Redis when the set is already within capacity.
        /// </summary>
        protected async ETTask<int> TruncateAsync(string key, int capacity)
        {
            var num = (int)await Redis.GetSortedSetCountAsync(key);
            if (num <= capacity)
                return 0;
            return (int)await Redis.RemoveRangeFromSortedSetAsync(key, 0, num - capacity - 1);
        }

        /// <summary>
        /// fromRank is 1-based: fromRank 1 with count 10 reads indices 0 to 9. Returns null instead
        /// of an empty dictionary.
        /// </summary>
        protected async ETTask<IDictionary<string, double>> GetRangeAsync(string key, int fromRank, int count)
        {
            var minRank = fromRank - 1;
            var maxRank = minRank + count - 1;
            var scores = await Redis.GetRangeWithScoresFromSortedSetDescAsync(key, minRank, maxRank);
            if (scores == null || scores.Count == 0)
                return null;

            return scores;
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        protected ETTask<IDictionary<string, double>> GetAllAsync(string key)
        {
            return Redis.GetAllWithScoresFromSortedSetAsync(key);
        }

        protected async ETTask<int> CopyAsync(string fromKey, string toKey)
        {
            // The proxy call takes the destination key first, so the arguments are swapped here.
            return (int)await Redis.CopySortedSetAsync(toKey, fromKey);
        }

        /// <summary>
        /// Copies a set under the same key from another proxy into this handler's Redis; returns 0
        /// when the source is missing or empty.
        /// </summary>
        protected async ETTask<int> CopyFromAsync(RedisProxyComponent redis, string key)
        {
            var scores = await redis.GetAllWithScoresFromSortedSetAsync(key);
            if (scores != null && scores.Count > 0)
                return (int)await Redis.SafeAddRangeToSortedSetAsync(key, scores);
            return 0;
        }

        /// <summary>
        /// Reverse of CopyFromAsync: pushes this handler's set to the given proxy under the same
        /// key.
        /// </summary>
        protected async ETTask<int> CopyToAsync(RedisProxyComponent redis, string key)
        {
            var scores = await Redis.GetAllWithScoresFromSortedSetAsync(key);
            if (scores != null && scores.Count > 0)
                return (int)await redis.SafeAddRangeToSortedSetAsync(key, scores);
            return 0;
        }

        /// <summary>
        /// Fills a member's display fields from the figure data using short field keys; subclasses
        /// can override to read more.
        /// </summary>
        protected virtual void Resolve(RankMember member, DData figure)
        {
            member.Name = figure.QueryString("n");
            member.Icon = figure.QueryInt("ic");
            member.Frame = figure.QueryLong("hf");
            member.Title = figure.QueryLong("tl");
            member.Power = figure.QueryLong("mpw");
        }
    }
}
