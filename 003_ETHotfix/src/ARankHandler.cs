/*
 * Implements leaderboard operations for boards on the "Common" Redis connection. Each public
 * method turns a sub-board and period (subType, rankDate) into a key with TOPKEY and forwards to a
 * key-based overload, encoding scores with BuildSortValue before they are stored or compared.
 * Reads that ask for members are completed by ResolveAsync, which fills each RankMember through
 * Resolve. Settlement mails configured bonuses per rank, and CopyToAsync moves a board into
 * another handler's board by a Redis-side copy or by reading and reinserting raw values.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using ETModel;

namespace ETHotfix
{
    /// <summary>
    /// 排行榜处理器抽象
    /// </summary>
    public abstract class ARankHandler : AIRankHandler, IRankHandler
    {
        #region HELPER
        /// <summary> 连接 </summary>
        public override RedisProxyComponent Redis => ETModel.Redis.GetConnection("Common");
        
        /// <summary> 榜类型 = 单条信息 </summary>
        protected override int RankKind => 1;
        #endregion
        
        #region IRankHandler
        /// <summary>
        /// Writes one entry with no rule check; the Role overload further down applies CheckRule
        /// first. The stored value is BuildSortValue of score and joinTime.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public virtual ETTask<bool> TryInsertAsync(int subType, string guid, long score, long rankDate, long joinTime)
        {
            return InsertAsync(TOPKEY(subType, rankDate), guid, BuildSortValue(subType, score, joinTime));
        }

        /// <summary>
        /// Bulk insert where every entry shares one joinTime; returns true once the insert has been
        /// awaited, whatever its result.
        /// </summary>
        public virtual async ETTask<bool> TryInsertAsync(int subType, Dictionary<string, int> scores, long rankDate, long joinTime)
        {
            var values = new Dictionary<string, long>(scores.Count);
            foreach (var kvp in scores)
            {
                values.Add(kvp.Key, BuildSortValue(subType, kvp.Value, joinTime));
            }
            await InsertAsync(TOPKEY(subType, rankDate), values);
            return true;
        }

        public virtual async ETTask<bool> TryInsertAsync(int subType, Dictionary<string, long> scores, long rankDate, long joinTime)
        {
            var values = new Dictionary<string, long>(scores.Count);
            foreach (var kvp in scores)
            {
                values.Add(kvp.Key, BuildSortValue(subType, kvp.Value, joinTime));
            }
            await InsertAsync(TOPKEY(subType, rankDate), values);
            return true;
        }

        /// <summary>
        /// Parallel lists: scores, and joinTimes when given, need at least guids.Count items, and a
        /// guid repeated in guids makes Dictionary.Add throw before anything is written.
        /// </summary>
        public virtual async ETTask<bool> TryInsertAsync(int subType, long rankDate, IList<string> guids, IList<int> scores, IList<int> joinTimes)
        {
            var values = new Dictionary<string, long>(guids.Count);

            if (joinTimes == null)
            {
                // Without joinTimes, every entry gets the same current game time.
                var joinTime = DateMgr.Game.Now;
                for (int i = 0, iEnd = guids.Count; i < iEnd; i++)
                {
                    values.Add(guids[i], BuildSortValue(subType, scores[i], joinTime));
                }
            }
            else
            {
                for (int i = 0, iEnd = guids.Count; i < iEnd; i++)
                {
                    values.Add(guids[i], BuildSortValue(subType, scores[i], joinTimes[i]));
                }
            }
            
            await InsertAsync(TOPKEY(subType, rankDate), values);
            return true;
        }

        /// <summary>
        /// The score is sent as the raw increment without BuildSortValue, and joinTime is not used.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public virtual ETTask<long> TryIncrementAsync(int subType, string guid, long score, long rankDate, long joinTime)
        {
            return IncrementAsync(TOPKEY(subType, rankDate), guid, score);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public virtual ETTask<bool> DeleteAsync(int subType, string guid, long rankDate)
        {
            return DeleteAsync(TOPKEY(subType, rankDate), guid);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public virtual ETTask<bool> DropAsync(int subType, long rankDate)
        {
            return DropAsync(TOPKEY(subType, rankDate));
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public virtual ETTask<int> CountAsync(int subType, long rankDate)
        {
            return CountAsync(TOPKEY(subType, rankDate));
        }
        
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public virtual ETTask<int> TruncateAsync(int subType, int capacity, long rankDate)
        {
            return TruncateAsync(TOPKEY(subType, rankDate), capacity);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public virtual ETTask<IRankEntry> QueryAsync(int subType, string guid, long rankDate, bool withMember)
        {
            return QueryAsync(TOPKEY(subType, rankDate), subType, guid, withMember);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public virtual ETTask<IRankEntry> QueryAsync(int subType, int rank, long rankDate, bool withMember)
        {
            return QueryAsync(TOPKEY(subType, rankDate), subType, rank, withMember);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public virtual ETTask<IEnumerable<IRankEntry>> QueryAsync(int subType, int from, int to, long rankDate, bool withMember)
        {
            return QueryAsync(TOPKEY(subType, rankDate), subType, from, to, withMember);
        }

        /// <summary>
        /// Bounds are encoded like stored values so the range compares in the same space; the lower
        /// bound uses joinTime 0 and the upper joinTime 1.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public virtual ETTask<IEnumerable<IRankEntry>> QueryByScoreAsync(int subType, long from, long to, long rankDate, bool withMember)
        {
            return QueryByScoreAsync(
                TOPKEY(subType, rankDate), subType,
                BuildSortValue(subType, from, 0),
                BuildSortValue(subType, to,   1),
                withMember
            );
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public virtual ETTask<IEnumerable<IRankEntry>> QueryAroundAsync(int subType, string guid, int above, int below, long rankDate, bool withMember)
        {
            return QueryAroundAsync(TOPKEY(subType, rankDate), subType, guid, above, below, withMember);
        }

        /// <summary>
        /// Returns up to above+below+1 entries around guid, the last above+below entries when guid
        /// is unranked, or null for an empty board. Ranks are 1-based, query indexes 0-based. The
        /// casts require the key-based query to return RankMember[] when withMember is true and
        /// RankRecord[] otherwise.
        /// </summary>
        protected virtual async ETTask<IEnumerable<IRankEntry>> QueryAroundAsync(string key, int subType, string guid, int above, int below, bool withMember)
        {
            while(true)
            {
                // I'm on rank?
                var target = await QueryAsync(key, subType, guid, false);

                // Query self rank
                var me = target?.Rank ?? 0;

                // Nobody on rank
                if (me <= 0)
                {
                    // Query tail by default
                    me = await CountAsync(key);
                    // An unranked guid is placed one past the tail: with 20 entries it is treated
                    // as rank 21.
                    if (me > 0) me++;
                }

                // rank's nobody
                if (me <= 0) break;

                // QueryAround Range
                var range = above + below;

                // Range Calculation
                var f = Math.Max(1, me - range);
                // Example: above 2, below 3, me 10 gives range 5, f 5, c 10, s 4, e 13, so ranks 5
                // to 14 are read; above 0 reads one extra. When me is at most range, ranks 1 to
                // me+range are read.
                var c = me > range ? range * 2 + (above == 0 ? 1 : 0) : me + range;
                var s = f - 1;
                var e = s + c - 1;

                // RankEntrys
                var rankEntrys = await QueryAsync(key, subType, s, e, withMember) as IList<IRankEntry>;

                // Find from rankEntrys
                var result = rankEntrys.FirstOrDefault(v => v.Guid == guid);
                
                // Me had Rank But not in range. Try recalculate it.
                if (target != null && result == null)  continue;

                // Unranked: keep only the last range entries. With 20 entries and range 5, ranks
                // 16 to 20 are read and all five returned.
                if (result == null)
                {
                    if (rankEntrys.Count > range)
                        return withMember
                            ? (IEnumerable<IRankEntry>)(rankEntrys as RankMember[]).Skip(rankEntrys.Count - range).ToArray()
                            : (rankEntrys as RankRecord[]).Skip(rankEntrys.Count - range).ToArray();
                    
                    return rankEntrys;
                }

                // A window no longer than range+1 is returned whole.
                if (rankEntrys.Count <= range + 1) return rankEntrys;
                
                var j = rankEntrys.IndexOf(result);

                // Start above entries before guid, then shift back when fewer than below entries
                // follow. Example: ranks 5 to 11 read (7 entries), guid at index 5, above 2, below
                // 3 gives r 3, v 8, shift 2, r 1, so ranks 6 to 11 are returned.
                var r = Math.Max(0, j - above);
                var v = j + below;
                if (v >= rankEntrys.Count)
                    r -= v - rankEntrys.Count + 1;

                // With the first example, index 5 of ranks 5 to 14 gives r 3, returning ranks 8 to
                // 13: two above, three below.
                return withMember
                    ? (IEnumerable<IRankEntry>)(rankEntrys as RankMember[]).Skip(r).Take(range + 1).ToArray()
                    : (rankEntrys as RankRecord[]).Skip(r).Take(range + 1).ToArray();
            }

            return null;
        }
        #endregion

        #region HELPER
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public async ETTask<bool> TryInsertAsync(Role role, int subType, long score, long rankDate, long joinTime)
        {
            // The rule check short-circuits, so nothing is written and false is returned when it
            // fails.
            return CheckRule(role, subType, score, rankDate, joinTime) && await TryInsertAsync(subType, role.Guid, score, rankDate, joinTime);
        }
        #endregion

        #region IRankHandler
        /// <summary>
        /// When no figure is found the member keeps only what the query filled.
        /// </summary>
        public virtual async ETTask ResolveAsync(RankMember member)
        {
            var data = await Api.Figure.GetAsync(member.Guid);
            if (data != null) Resolve(member, data);
        }

        public virtual ETTask ResolveAsync(RankMember[] members)
        {
            return Api.Figure.ResolveAsync(members, Selector, Resolve);
        }

        /// <summary>
        /// Uses sub-board 0, period 0 and joinTime 0, and still passes CheckRule; with the default
        /// GetUnlockScore of 0 it does nothing.
        /// </summary>
        public virtual async ETTask TryUnlockAsync(Role role)
        {
            var unlockScore = GetUnlockScore(role);
            if (unlockScore <= 0) return;

            await TryInsertAsync(role, 0, unlockScore, 0, 0);
        }

        /// <summary>
        /// balanceType picks the bonus table. The list is walked in its given order and stops at
        /// the first record whose rank has no bonus entry, so later records get nothing. All work
        /// is synchronous.
        /// </summary>
        public virtual async ETTask TryBalanceAsync(
            int                     subType,
            long                    rankDate,
            long                    balanceTime,
            IEnumerable<RankRecord> list,
            int                     balanceType
        )
        {
            // Config is looked up by this handler's Type; no config or no bonus table means no
            // mail.
            var config = RankConfigCategory.Instance.Get(Type);
            if (config == null) return;
            
            var category = GetBalanceBonusCategory(config, balanceType);
            if (category == null) return;

            foreach (var data in list)
            {
                var bonusConfig = category.GetRankBonus(subType, data.Rank);

                if (bonusConfig == null) break;

                SendRankBonus(config, bonusConfig, data, rankDate, balanceTime, balanceType);
            }

            await ETTask.CompletedTask;
        }

        protected virtual void SendRankBonus(RankConfig config, RankBonusConfig bonusConfig, RankRecord data, long rankDate, long bonusTime, int balanceType)
        {
            // One personal mail per record to its guid, with the configured bonus list attached,
            // the GetMailBonusLog label, and send time set to the balance time.
            MailComponentSystem.Post(Mail.Personal.Create(
                GetMailBonusTitle(config, data, rankDate, balanceType), 
                GetMailBonusContent(config, data, rankDate, balanceType)).SetAttach(bonusConfig.GetBonusList(), GetMailBonusLog(config, balanceType))
                                                                         .SetSendTime(bonusTime), data.Guid
            );
        }

        /// <summary>
        /// balanceType 1 selects the daily bonus table; any other value selects the main one.
        /// </summary>
        protected virtual RankBonusConfigCategory GetBalanceBonusCategory(RankConfig config, int balanceType)
        {
            // ReSharper disable once ConvertIfStatementToReturnStatement
            if (balanceType == 1)
                return config.GetDailyBonusCategory();
                
            return config.GetBonusCategory();
        }

        /// <summary>
        /// The log label, title and content hooks all default to the config name.
        /// </summary>
        protected virtual string GetMailBonusLog(RankConfig config, int balanceType)
        {
            return config.Name;
        }

        protected virtual string GetMailBonusTitle(RankConfig config, RankRecord record, long rankDate, int balanceType)
        {
            return config.Name;
        }

        protected virtual string GetMailBonusContent(RankConfig config, RankRecord record, long rankDate, int balanceType)
        {
            return config.Name;
        }
        #endregion

        #region EXTEND
        /// <summary>
        /// A positive value lets TryUnlockAsync seed the role onto the board with that score; 0
        /// disables it.
        /// </summary>
        protected virtual long GetUnlockScore(Role role)
        {
            return 0;
        }
        #endregion
        
        #region PROTECTED
        /// <summary>
        /// RULE CHECK
        /// </summary>
        /// <param name="role">ROLE</param>
        /// <param name="subType">子榜类型</param>
        /// <param name="score">分数</param>
        /// <param name="rankDate">榜日期</param>
        /// <param name="joinTime">分数时间</param>
        /// <returns>规则检测 true = pass/false = not pass</returns>
        protected virtual bool CheckRule(Role role, int subType, long score, long rankDate, long joinTime)
        {
            // Base rule: positive score and role.IsUnlock(11); rankDate and joinTime are not
            // checked.
            return score > 0 && role.IsUnlock(11);
        }
        #endregion
        
        #region AIRANKHANDLER
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public ETTask<DData> QueryTopAsync(int subType, int count, long rankDate, string me)
        {
            return QueryWithMeAsync(subType, 1, count, rankDate, me);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public ETTask<DData> QueryRangeAsync(int subType, int from, int count, long rankDate, string me)
        {
            return QueryWithMeAsync(subType, from, count, rankDate, me);
        }

        /// <summary>
        /// Builds a DData with "list" (count entries from 1-based rank from) and "mine". When me is
        /// given, "mine" is always set: from the list, from a direct lookup, or as a guid-only
        /// placeholder, including when the list is null.
        /// </summary>
        protected virtual async ETTask<DData> QueryWithMeAsync(int subType, int from, int count, long rankDate, string me)
        {
            var result = new DData(2);

            // Generate from rank start index
            var fromRank = from - 1;
            // Ranks to 0-based inclusive indexes: from 1 and count 10 give 0 to 9.
            var toRank = fromRank + count - 1;
            var list = await QueryAsync(subType, fromRank, toRank, rankDate, true);
            if (list != null)
            {
                await ResolveAsync(list as RankMember[]);
                result.Set("list", list);

                if (!string.IsNullOrEmpty(me))
                {
                    var find = false;
                    foreach (var entry in list)
                    {
                        if (entry.Guid == me)
                        {
                            find = true;
                            result.Set("mine", entry);
                            break;
                        }   
                    }
                    
                    // The caller is outside the page, so it is looked up by guid and resolved on
                    // its own.
                    if (!find)
                    {
                        var mine = await QueryAsync(subType, me, rankDate, true);
                        if (mine != null)
                        {
                            result.Set("mine", mine);
                            await ResolveAsync(mine as RankMember);
                        }
                    }
                }
            }

            if (!string.IsNullOrEmpty(me) && !result.ContainsKey("mine"))
            {
                // Fake a member, guid only.
                result.Set("mine", new RankMember { Guid = me });
            }

            return result;
        }

        /// <summary>
        /// Inserts already encoded values as they are, without BuildSortValue; null or empty input
        /// writes nothing and returns 0.
        /// </summary>
        public virtual async ETTask<int> InsertRawAsync(int subType, IDictionary<string, double> scores, long rankDate)
        {
            if (scores == null || scores.Count == 0)
                return 0;

            var r = await InsertAsync(TOPKEY(subType, rankDate), scores);
            return (int)r;
        }

        /// <summary>
        /// Count 0 gives null, a negative count reads the whole board, otherwise count entries from
        /// fromRank.
        /// </summary>
        public virtual ETTask<IDictionary<string, double>> GetRawAsync(int subType, int fromRank, int count, long rankDate)
        {
            if (count == 0)
                return null;
            
            if (count < 0)
                return GetAllAsync(TOPKEY(subType, rankDate));

            return GetRangeAsync(TOPKEY(subType, rankDate), fromRank, count);
        }
        #endregion

        #region COPY
        /// <summary>
        /// 将当前排行榜 复制数据到目标排行榜, 当 count &lt; 0, 表明需要复制所有数据(注意,只能同类型相互复制)
        /// </summary>
        /// <param name="subType">子榜类型</param>
        /// <param name="rankDate">子榜周期</param>
        /// <param name="toHandler">目标榜处理器</param>
        /// <param name="toSubType">目标子榜类型</param>
        /// <param name="toRankDate">目标榜周期</param>
        /// <param name="count">复制此子榜N名数据, -1全部数据</param>
        /// <returns>成功复制了n条数据</returns>
        public async ETTask<int> CopyToAsync(int subType, long rankDate, IRankHandler toHandler, int toSubType, long toRankDate, int count)
        {
            // The target must be an ARankHandler; its Redis and TOPKEY are used directly.
            var to = toHandler as ARankHandler;

            // A full copy when both Redis properties return the same connection object copies the
            // key inside Redis without reading values. A full copy across connections falls
            // through to the in-memory path via GetAllAsync.
            if (count < 0
                && Redis == to.Redis 
                )
            {
                return await CopyAsync(TOPKEY(subType, rankDate), to.TOPKEY(toSubType, toRankDate));
            }
            
            // Copying into a board whose RankKind is lower is refused; the base RankKind is 1.
            if (to.RankKind < RankKind)
            {
                Log.Error($"{nameof(CopyToAsync)} not support rank kind from {RankKind} to {to.RankKind}");
                return 0;
            }
            
            // 内存拷贝
            var values = await GetRawAsync(subType, 1, count, rankDate);
            if (values == null) return 0;

            // Values go over as stored, so the target receives the same encoded sort values rather
            // than re-encoded scores.
            return await to.InsertRawAsync(toSubType, values, toRankDate);

        }
        #endregion

    }
}
