/*
 * Reads legion boss leaderboards out of a Redis sorted set ordered by descending score and turns
 * the raw (guid, score) pairs into rank entries. Range lookups go through QueryAsync, which builds
 * RankRecord or RankMember arrays via CreateRankMembers or CreateRankRecords, sorts them with
 * Compare and numbers them. When member details are requested, ResolveAsync fills each RankMember
 * from the player's figure data. QueryBossRankWithMeAsync adds the caller's own entry to a page,
 * so a "mine" entry is present whenever a guid is supplied. Public ranks are 1-based while Redis
 * indices are 0-based, and these helpers convert between the two.
 */
using System.Collections.Generic;
using System.Linq;
using ETModel;

namespace ETHotfix
{
    public static partial class LegionSystem
	{
        /// <summary>
        /// from is a 1-based rank and count is a page size. They become the 0-based inclusive Redis
        /// range from-1..from+count-2, so from 1 and count 80 give indices 0..79.
        /// </summary>
        private static async ETTask<IEnumerable<IRankEntry>> QueryBossRankAsync(string legion, int difficulty, int from, int count, bool withMember)
        {
            var list = await QueryAsync(BossTopKey(legion, difficulty), from - 1, (from + count) - 2, withMember);
            // The cast works because withMember makes QueryAsync return a RankMember array.
            if (withMember && list != null)
                await ResolveAsync(list as RankMember[]);
            return list;
        }

        private static async ETTask<DData> QueryBossRankWithMeAsync(this LegionComponent self, string legion, int difficulty, int from, int count, string me)
        {
            var result = new DData(2);
            var list = await QueryBossRankAsync(legion, difficulty, from, count, true);
            if (list != null)
            {
                result.Set("list", list);
                if (!string.IsNullOrEmpty(me))
                {
                    bool find = false;
                    foreach (var item in list)
                    {
                        if (item.Guid == me)
                        {
                            find = true;
                            result.Set("mine", item); break;
                        }
                    }
                    // The caller is outside the fetched page, so their entry is looked up
                    // separately by guid.
                    if (!find)
                    {
                        var entry = await self.QueryBossRankAsync(legion, difficulty, me, true);
                        if (entry != null)
                            result.Set("mine", entry);
                    }
                }
            }
            // Also reached when the page came back empty; an entry holding only the guid stands
            // for a caller who has no rank.
            if (!string.IsNullOrEmpty(me) && !result.ContainsKey("mine"))
            {
                result.Set("mine", new RankMember { Guid = me });
            }
            return result;
        }

        private static async ETTask ResolveAsync(RankMember member)
        {
            // When no figure is found, the member keeps only its guid, score and rank.
            var figure = await Api.Figure.GetAsync(member.Guid);
            if (figure != null)
                Resolve(member, figure);
        }

        /// <summary>
        /// Batch form that hands the whole array to Api.Figure.ResolveAsync, with the guid as the
        /// lookup key and Resolve as the callback for each member.
        /// </summary>
        private static ETTask ResolveAsync(RankMember[] members) => Api.Figure.ResolveAsync(members, member => member.Guid, Resolve);

        private static void Resolve(RankMember member, DData figure)
        {
            member.Name = figure.QueryString("n");
            member.Icon = figure.QueryInt("ic");
            member.Frame = figure.QueryLong("hf");
            member.Title = figure.QueryLong("tl");
            member.Power = figure.QueryLong("mpw");
            member.Payload = figure.QueryInt("sp", 100);
        }

        /// <summary>
        /// Orders by SortValue descending, then by Guid ordinal ascending, and never returns 0.
        /// Example: SortValues 500 and 300 differ by 200, so the result is -1 and the 500 entry
        /// comes first.
        /// </summary>
        private static int Compare(IRankEntry lhs, IRankEntry rhs)
        {
            long value = (long)(lhs.SortValue - rhs.SortValue);
            if (value != 0)
                return value <= 0 ? 1 : -1;
            value = string.CompareOrdinal(lhs.Guid, rhs.Guid);
            return value >= 0 ? 1 : -1;
        }

        /// <summary>
        /// The double score is truncated to long and stored as both the sort key and the displayed
        /// score.
        /// </summary>
        private static RankMember CreateRankMember(string guid, double score) => new RankMember { Guid = guid, SortValue = (long)score, Score = (long)score };
        private static RankRecord CreateRankRecord(string guid, double score) => new RankRecord { Guid = guid, SortValue = (long)score, Score = (long)score };

        private static async ETTask<IRankEntry> QueryAsync(string key, string guid, bool withMember = false)
        {
            // A negative index means the guid is not in the set, so no entry is built. Otherwise
            // the rank is index + 1.
            var index = await Redis.COMMON.GetItemIndexInSortedSetDescAsync(key, guid);
            if (index < 0)
                return null;
            var score = await Redis.COMMON.GetItemScoreInSortedSetAsync(key, guid);
            IRankEntry entry = !withMember ? CreateRankRecord(guid, score) : CreateRankMember(guid, score);
            entry.Rank = (int)index + 1;
            return entry;
        }

        private static async ETTask<IRankEntry> QueryAsync(string key, int rank, bool withMember = false)
        {
            // The 1-based rank becomes a one-element range at index rank - 1.
            var sources = await Redis.COMMON.GetRangeWithScoresFromSortedSetDescAsync(key, rank - 1, rank - 1);
            if (sources != null && sources.Count > 0)
            {
                foreach (var kv in sources)
                {
                    IRankEntry entry = !withMember ? CreateRankRecord(kv.Key, kv.Value) : CreateRankMember(kv.Key, kv.Value);
                    entry.Rank = rank;
                    return entry;
                }
            }
            return null;
        }

        private static async ETTask<IEnumerable<IRankEntry>> QueryAsync(string key, int from, int to, bool withMember = false)
        {
            var sources = await Redis.COMMON.GetRangeWithScoresFromSortedSetDescAsync(key, from, to);
            if (sources == null || sources.Count == 0)
                return null;
            // The 0-based start is passed as the numbering seed, so entries are ranked from+1
            // onward; from 0 gives ranks 1, 2, 3.
            return withMember ? CreateRankMembers(sources, from) : CreateRankRecords(sources, from);
        }

        private static async ETTask<IEnumerable<IRankEntry>> QueryByScoreAsync(string key, double from, double to, bool withMember = false)
        {
            var sources = await Redis.COMMON.GetRangeWithScoresFromSortedSetByHighestScoreAsync(key, from, to);
            if (sources == null || sources.Count == 0)
                return null;

            var entries = withMember ? CreateRankMembers(sources) : CreateRankRecords(sources);
            // Ranks in a score window are anchored on the index of the first sorted entry. If it
            // sits at index 4, the entries become ranks 5, 6, 7 and so on.
            int rank = (int)await Redis.COMMON.GetItemIndexInSortedSetDescAsync(key, entries.First().Guid);
            foreach (var entry in entries)
            {
                entry.Rank = ++rank;
            }
            return entries;
        }

        private static IEnumerable<IRankEntry> CreateRankMembers(IDictionary<string, double> sources, int rank = -1)
        {
            int index = 0;
            var entries = new RankMember[sources.Count];
            foreach (var item in sources)
            {
                entries[index++] = CreateRankMember(item.Key, item.Value);
            }
            // Entries are sorted with Compare before numbering, so ranks follow score order
            // whatever order the dictionary enumerates in. With the default rank of -1 no Rank is
            // set; otherwise the first entry gets rank + 1.
            SortHelper.SortQ(entries, Compare, true);
            if (rank >= 0) {
                foreach (var entry in entries) {
                    entry.Rank = ++rank;
                }
            }
            return entries;
        }

        /// <summary>
        /// Works the same as CreateRankMembers but builds RankRecord entries; it is used when
        /// member details are not requested.
        /// </summary>
        private static IEnumerable<IRankEntry> CreateRankRecords(IDictionary<string, double> sources, int rank = -1)
        {
            int index = 0;
            var entries = new RankRecord[sources.Count];
            foreach (var item in sources)
            {
                entries[index++] = CreateRankRecord(item.Key, item.Value);
            }
            SortHelper.SortQ(entries, Compare, true);
            if (rank >= 0) {
                foreach (var entry in entries) {
                    entry.Rank = ++rank;
                }
            }
            return entries;
        }
    }
}
