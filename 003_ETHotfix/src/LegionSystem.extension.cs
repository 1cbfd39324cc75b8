/*
 * Boss damage rankings, kept as one Redis sorted set per legion and difficulty under the key from
 * BossTopKey. Each write has an Async form that returns the Redis result and a plain form that
 * starts it with Coroutine() and ignores the result. Reads go through the private QueryAsync and
 * ResolveAsync helpers, which turn 0-based sorted-set positions into 1-based ranks and, when
 * members are requested, copy name, icon and power from player figures.
 */
using System.Runtime.CompilerServices;
using ETModel;

namespace ETHotfix
{
    public static partial class LegionSystem
    {
        /// <summary>
        /// Fire-and-forget form of IncrementBossRankAsync. The returned score and any failure are
        /// not observed by the caller.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static void IncrementBossRank(this LegionComponent self, string legion, int difficulty, string role, long damage) => self.IncrementBossRankAsync(legion, difficulty, role, damage).Coroutine();

        /// <summary>
        /// Passes damage to SafeIncrementItemInSortedSetAsync on this legion and difficulty's key
        /// and returns the long that call yields.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static ETTask<long> IncrementBossRankAsync(this LegionComponent self, string legion, int difficulty, string role, long damage) => Redis.COMMON.SafeIncrementItemInSortedSetAsync(BossTopKey(legion, difficulty), role, damage);

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static void InsertBossRank(this LegionComponent self, string legion, int difficulty, string role, long damage) => self.InsertBossRankAsync(legion, difficulty, role, damage).Coroutine();

        /// <summary>
        /// Unlike the increment, this uses SafeAddItemToSortedSetAsync with the damage as the value
        /// for the role's entry.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static ETTask<bool> InsertBossRankAsync(this LegionComponent self, string legion, int difficulty, string role, long damage) => Redis.COMMON.SafeAddItemToSortedSetAsync(BossTopKey(legion, difficulty), role, damage);

        /// <summary>
        /// Batch form that writes many role scores to one legion and difficulty key in a single
        /// call and returns the long from SafeAddRangeToSortedSetAsync.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static ETTask<long> InsertBossRankAsync(this LegionComponent self, string legion, int difficulty, System.Collections.Generic.Dictionary<string, long> scores) => Redis.COMMON.SafeAddRangeToSortedSetAsync(BossTopKey(legion, difficulty), scores);

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static void DeleteBossRank(this LegionComponent self, string legion, int difficulty, string role) => self.DeleteBossRankAsync(legion, difficulty, role).Coroutine();

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static ETTask<bool> DeleteBossRankAsync(this LegionComponent self, string legion, int difficulty, string role) => Redis.COMMON.RemoveItemFromSortedSetAsync(BossTopKey(legion, difficulty), role);

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static void DropBossRank(this LegionComponent self, string legion, int difficulty) => self.DropBossRankAsync(legion, difficulty).Coroutine();

        /// <summary>
        /// Deletes a single difficulty's ranking key, leaving the other difficulties of the same
        /// legion in place.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static ETTask<bool> DropBossRankAsync(this LegionComponent self, string legion, int difficulty) => Redis.COMMON.RemoveKeyAsync(BossTopKey(legion, difficulty));

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static void DropBossRank(this LegionComponent self, string legion) => self.DropBossRankAsync(legion).Coroutine();

        /// <summary>
        /// Removes every "legion:boss:*" key through the pattern overload of BossTopKey. Dropping a
        /// single difficulty needs the two-argument form.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static ETTask DropBossRankAsync(this LegionComponent self, string legion) => Redis.COMMON.RemoveByRegexAsync(BossTopKey(legion));

        /// <summary>
        /// The Redis count is narrowed to int.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static async ETTask<int> CountBossRankAsync(this LegionComponent self, string legion, int difficulty) => (int)await Redis.COMMON.GetSortedSetCountAsync(BossTopKey(legion, difficulty));

        /// <summary>
        /// Reads without member data and returns the 1-based rank, or 0 when the role has no entry
        /// in that ranking.
        /// </summary>
        public static async ETTask<int> QueryBossRankIndexAsync(this LegionComponent self, string legion, int difficulty, string role)
        {
            var entry = await self.QueryBossRankAsync(legion, difficulty, role, false);
            return entry == null ? 0 : entry.Rank;
        }

        /// <summary>
        /// When withMember is true, the entry is a RankMember and the player's figure is copied
        /// onto it. If no figure is found, only guid, score and rank are filled.
        /// </summary>
        public static async ETTask<IRankEntry> QueryBossRankAsync(this LegionComponent self, string legion, int difficulty, string role, bool withMember = false)
        {
            var entry = await QueryAsync(BossTopKey(legion, difficulty), role, withMember);
            if (withMember && entry != null)
                await ResolveAsync(entry as RankMember);
            return entry;
        }

        /// <summary>
        /// Rank is 1-based: rank 1 reads sorted-set index 0, the highest score.
        /// </summary>
        public static async ETTask<IRankEntry> QueryBossRankAsync(this LegionComponent self, string legion, int difficulty, int rank, bool withMember = false)
        {
            var entry = await QueryAsync(BossTopKey(legion, difficulty), rank, withMember);
            if (withMember && entry != null)
                await ResolveAsync(entry as RankMember);
            return entry;
        }

        /// <summary>
        /// from is a 1-based rank. The private helper turns from 1 and count 10 into the index
        /// range 0 to 10, and the result is null when that range is empty.
        /// </summary>
        public static async ETTask<RankRecord[]> QueryBossRankRecordsAsync(this LegionComponent self, string legion, int difficulty, int from, int count) => await QueryBossRankAsync(legion, difficulty, from, count, false) as RankRecord[];

        public static async ETTask<RankMember[]> QueryBossRankMembersAsync(this LegionComponent self, string legion, int difficulty, int from, int count) => await QueryBossRankAsync(legion, difficulty, from, count, true) as RankMember[];

        /// <summary>
        /// Starts at rank 1 and adds the "mine" entry for the given role guid when one is passed.
        /// </summary>
        public static ETTask<DData> QueryBossTopAsync(this LegionComponent self, string legion, int difficulty, int count, string me = null) => self.QueryBossRankWithMeAsync(legion, difficulty, 1, count, me);

        public static ETTask<DData> QueryBossTopRangeAsync(this LegionComponent self, string legion, int difficulty, int from, int count, string me = null) => self.QueryBossRankWithMeAsync(legion, difficulty, from, count, me);
    }
}
