/*
 * Runs the cross-server ranked ladder: a chained timer moves each season through begin and finish
 * states, and a scanner drops expired battles. Season begin rebuilds the member list from last
 * season's ranking, and season finish settles the rankings, moving them to a merged zone when this
 * zone stops serving. Matchmaking builds a candidate set by dan and marks both players in BusyList
 * while their battle is in Battles. Battle-over applies the score change, writes the ranking and
 * sends battle records. Every handler after Ready assumes Timer and Data exist, because Trace,
 * InSeason and the rank calls read Timer.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using ETModel;

namespace ETHotfix
{
    public static partial class ZoneDanComponentSystem
    {
        /// <summary>
        /// Upper bound on how many opponents a matchmaking search tries to gather before it stops
        /// widening, also capped by the number of other members.
        /// </summary>
        private const int MAX_MATE = 5;
        // 失败保护次数
        private const int MAX_DEFEAT = 6;

        /// <summary>
        /// Disposes the timer and scanner and clears both fields, so a later Ready or Load starts
        /// without a leftover handler.
        /// </summary>
        public static async ETTask Unload(this ZoneDanComponent self)
        {
            self.Timer?.Dispose();
            self.Timer = null;
            self.Scanner?.Dispose();
            self.Scanner = null;
        }

        /// <summary>
        /// Must run after Init, because CreateTimer reads Data.Profile to resume the stored version
        /// and state.
        /// </summary>
        public static void Ready(this ZoneDanComponent self)
        {
            CreateTimer(self);
        }

        /// <summary>
        /// Re-attaches the handlers to the existing timer and scanner without restarting them; the
        /// null checks make this a no-op before Ready has created a timer.
        /// </summary>
        public static void Load(this ZoneDanComponent self)
        {
            self.Timer?.SetHandler(self.OnTimer);
            self.Scanner?.Set(self.OnScan);
        }

        /// <summary>
        /// Any previous timer is disposed first so two timers never fire the same handler; the new
        /// one starts from the persisted Version and State, which lets a restart continue the
        /// current season.
        /// </summary>
        private static void CreateTimer(ZoneDanComponent self)
        {
            self.Timer?.Dispose();
            self.Timer = ZoneDanConfig.CreateTimer();
            self.Timer.SetHandler(self.OnTimer).Start(self.Data.Profile.Version, self.Data.Profile.State);
        }
        public static async ETTask Init(this ZoneDanComponent self)
        {
            int timestamp = DateMgr.Game.Now;
            // Data is replaced wholesale, so Init has to come before Ready and any handler.
            self.Data = await GameplayDomain.Create<ZoneDan>();
        }

        /// <summary>
        /// Expired ids are collected first and removed afterwards, because removing from the
        /// Battles dictionary while enumerating it would throw; the list is only allocated when
        /// something has expired.
        /// </summary>
        private static void OnScan(this ZoneDanComponent self)
        {
            int timestamp = DateMgr.Game.Now;
            List<long> results = null;
            foreach (var entry in self.Battles)
            {
                if (timestamp >= entry.Value.ExpiredTime)
                {
                    if (results == null)
                        results = new List<long>();
                    results.Add(entry.Key);
                }
            }
            if (results != null)
            {
                foreach (long id in results)
                    self.RemoveBattle(id);
            }
        }

        /// <summary>
        /// State 1 means a season is running (InSeason checks the same value) and state 2 means it
        /// is being settled; other states only get persisted.
        /// </summary>
        private static async ETTask OnTimer(this ZoneDanComponent self, ChainTimer timer)
        {
            int state = self.Timer.State;
            switch (state)
            {
                case 1:
                    await self.OnSeasonBegin(timer);
                    break;
                case 2:
                    await self.OnSeasonFinish(timer);
                    break;
            }

            // The state is saved after the handler has finished awaiting, so a failure inside the
            // handler leaves the old state stored.
            self.Data.Profile.State = state;
        }

        private static async ETTask OnSeasonBegin(this ZoneDanComponent self, ChainTimer timer)
        {
            self.Trace("开始新赛季");
            self.Data.Profile.State = timer.State;
            self.Data.Profile.Version = timer.StartTime;
            // 同步段位积分
            CrossServerConfig cfg = App.Config.CrossServer;
            // Nothing is rebuilt unless the cross-server config serves this period; otherwise
            // members are cleared further down.
            if (cfg.IsWorking(timer.StartTime))
            {
                // The reset runs when last season left members, or when this is the first working
                // period even though the list is empty, so an idle zone is not reset every period.
                if (self.Data.Members.Count > 0 || cfg.BeginOfWorking(timer.PrevLoopsTime, timer.StartTime))
                {
                    ZoneDanMemberContainer members = self.Data.Members;
                    members.Clear();
                    long prevRankDate = timer.PrevLoopsTime;
                    // Reads the top 1000 of last season's ranking, keyed by the previous loop
                    // time, before this season's entries are written under StartTime.
                    RankRecord[] results = await Api.Rank.QueryRecordsAsync((int)ZoneRankComponent.Category.ZoneDan, 1, 1000, prevRankDate);
                    if (results != null)
                    {
                        Dictionary<int, Dictionary<string, int>> dict = new Dictionary<int, Dictionary<string, int>>();
                        long rankDate = timer.StartTime;
                        foreach (RankRecord entry in results)
                        {
                            // The starting score comes from the config chosen by the player's old
                            // score and rank; its Reborn value becomes the new season score, both
                            // in the member list and, through AddScore, in the per-server totals.
                            ZoneDanConfig config = ZoneDanConfigCategory.Instance.GetConfig((int)entry.Score, entry.Rank);
                            AddMember(members, entry.Guid, config.Reborn, rankDate, rankDate);
                            AddScore(dict, entry.Guid, config.Reborn);
                        }
                        // 有1000条，可能没查完，再查
                        if (results.Length == 1000)
                        {
                            // Paging only continues when the 1000th record still maps to a Reborn
                            // above 1000, which suggests more such players on later pages.
                            RankRecord entry = results[results.Length - 1];
                            int temp = ZoneDanConfigCategory.Instance.GetConfig((int)entry.Score, entry.Rank).Reborn;
                            if (temp > 1000)
                            {
                                int times = 1;
                                while (true)
                                {
                                    // Page n starts at n*1000+1, so the second request covers
                                    // ranks 1001-2000.
                                    results = await Api.Rank.QueryRecordsAsync((int)ZoneRankComponent.Category.ZoneDan, times * 1000 + 1, 1000, prevRankDate);
                                    if (results != null)
                                    {
                                        bool finded = false;
                                        foreach (RankRecord record in results)
                                        {
                                            int dan = ZoneDanConfigCategory.Instance.GetConfig((int)record.Score, record.Rank).Reborn;
                                            // Scanning stops at the first record whose Reborn is
                                            // 1000 or less; players from there on are not carried
                                            // over and rejoin later with the default score.
                                            if (dan <= 1000)
                                            {
                                                finded = true;
                                                break;
                                            }
                                            AddMember(members, record.Guid, dan, rankDate, rankDate);
                                            AddScore(dict, record.Guid, dan);
                                        }
                                        if (finded)
                                            break;
                                    }
                                    // A short or missing page means the ranking has run out.
                                    if (results == null || results.Length < 1000)
                                        break;

                                    ++times;
                                }
                            }
                        }
                        // The per-app score dictionary is written to the server-level ranking in
                        // one call, after all pages have been read.
                        await Api.Rank.TryInsertDistAsync((int)ZoneRankComponent.Category.ServerZoneDan, dict, rankDate, rankDate);
                    }
                    self.Trace($"玩家赛季积分已重置，{members.Count}名玩家自动加入！");
                }
            }
            else
            {
                self.Data.Members.Clear();
                self.Trace($"本期[{timer.StartTimeDesc}]不提供服务");
            }
        }

        /// <summary>
        /// Updates or adds the member, then writes the score to the cross-server ranking
        /// regardless, with the rank date also used as the join time.
        /// </summary>
        static void AddMember(this ZoneDanMemberContainer self, string guid, int score, long rankDate, long joinTime)
        {
            ZoneDanMember member = self.GetMember(guid);
            if (member != null)
            {
                member.Score = score;
            }
            else
            {
                self.AddMember(guid, score);
            }

            Api.Rank.TryInsert((int)ZoneRankComponent.Category.ZoneDan, guid, score, rankDate, joinTime);
        }

        private static async ETTask OnSeasonFinish(this ZoneDanComponent self, ChainTimer timer)
        {
            self.Trace("开始赛季结算");
            // Ranking balance is skipped for an empty season, but the zone-end transfer below
            // still runs.
            if(self.Data.Members.Count == 0)
            {
                self.Trace("参与玩家数量为0，无需结算");
            }
            else
            {
                self.Trace("开始排行结算");
                // The cross-server ranking is balanced first, then the per-game-server
                // distribution ranking, both over the window from StartTime to the timer's node
                // time.
                await Api.Rank.BalanceRankAsync((int)ZoneRankComponent.Category.ZoneDan, timer.StartTime, timer.GetNodeTime(), 0);
                self.Trace("完成跨服排行结算");
                await Api.Rank.BalanceDistsRankAsync((int)ZoneRankComponent.Category.ServerZoneDan, timer.StartTime, timer.GetNodeTime(), 0);
                self.Trace("完成游戏服排行结算");
            }
            // 赛季结算
            CrossServerConfig cfg = App.Config.CrossServer;

            // 战区维护,最后一期
            if (cfg.EndOfWorking(timer.StartTime, timer.NextLoopsTime))
            {
                CrossServerConfig newZone = cfg.GetMergedTarget();
                self.Trace($"当前战区结束提供服务，由战区[{newZone.Id}]继续提供服务，开始转移数据");
                int count = await ZoneRankComponentSystem.TryCopyToAsync(SingleComponent<ZoneRankComponent>.Instance, newZone, (int)ZoneRankComponent.Category.ZoneDan, timer.StartTime);
                self.Trace($"完成数据转移，共{count}条排行数据");
            }

        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        private static void Trace(this ZoneDanComponent self, string message)
        {
            // Every line is tagged with the current season's start description, so Trace throws if
            // Timer is null.
            Log.Event($"[{nameof(ZoneDan)}({self.Timer.StartTimeDesc})] {message}");
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static void TryInsertRank(this ZoneDanComponent self, string guid, int score, long rankDate, long joinTime = 0)
        {
            Api.Rank.TryInsert((int)ZoneRankComponent.Category.ZoneDan, guid, score, rankDate, joinTime);
            Api.Rank.TryInsertDist((int)ZoneRankComponent.Category.ServerZoneDan, guid, score, rankDate, joinTime);
        }
        // 这个函数为等待排行插入操作，会影响查询函数，只用于活动期间有玩家刷新积分，再查询排行（因为此活动同一时间排行榜名次变化不大，所以有些数据可以不用立刻更新，以防止直接await后同时查询排行，因为对排行榜开关的访问数量太多频率太高会使排行卡死）
        public static async ETTask TryInsertRankAsync(this ZoneDanComponent self, string guid, int score, long rankDate, long joinTime = 0)
        {
            // Only the cross-server insert is awaited, because that ranking is queried right
            // afterwards; the distribution insert is still sent without waiting.
            await Api.Rank.TryInsertAsync((int)ZoneRankComponent.Category.ZoneDan, guid, score, rankDate, joinTime);
            Api.Rank.TryInsertDist((int)ZoneRankComponent.Category.ServerZoneDan, guid, score, rankDate, joinTime);
        }

        /// <summary>
        /// Unknown players are ignored rather than added; the ranking is updated with the new
        /// total, not with the increment.
        /// </summary>
        public static void AddScore(this ZoneDanComponent self, string guid, int score)
        {
            ZoneDanMember member = self.Data.Members.GetMember(guid);
            if (member != null)
            {
                member.Score += score;
                self.TryInsertRank(guid, member.Score, self.Timer.StartTime);
            }
        }

        internal static void AddScore(Dictionary<int, Dictionary<string, int>> datas, string guid, int score)
        {
            // Groups scores by the app id taken from the guid, giving the shape that
            // TryInsertDistAsync expects.
            CollectionHelper.Add(datas, RadixHelper.AppId(guid), guid, score);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static bool InSeason(this ZoneDanComponent self)
        {
            // Matches the season-begin state that OnTimer handles.
            return self.Timer.State == 1;
        }
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static ETTask<int> QueryIndexAsync(this ZoneDanComponent self, string guid)
        {
            return Api.Rank.QueryIndexAsync((int)ZoneRankComponent.Category.ZoneDan, guid);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static ETTask<IRankEntry> QueryRankAsync(this ZoneDanComponent self, string guid)
        {
            return Api.Rank.QueryAsync((int)ZoneRankComponent.Category.ZoneDan, guid);
        }

        /// <summary>
        /// Removing a battle also frees both players from BusyList, so they can be matched again;
        /// an unknown id does nothing.
        /// </summary>
        public static void RemoveBattle(this ZoneDanComponent self, long id)
        {
            ZoneDanBattle battle;
            if (self.Battles.TryGetValue(id, out battle))
            {
                self.Battles.Remove(id);
                self.BusyList.Remove(battle.Attacker);
                self.BusyList.Remove(battle.Defender);
            }
        }

        public static ZoneDanBattle GetBattle(this ZoneDanComponent self, long id)
        {
            return self.Battles.GetValue(id);
        }

        public static void Reset(this ZoneDanComponent self)
        {
            // Drops this season's ranking and clears the profile before CreateTimer runs, so the
            // new timer starts from the cleared Version and State.
            Api.Rank.Drop((int)ZoneRankComponent.Category.ZoneDan, self.Timer.StartTime);
            self.Data.Profile.Clear();
            CreateTimer(self);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static bool IsWorking(this ZoneDanComponent self)
        {
            // True when the zone serves the period that contains the current season's start.
            return Api.Zone.IsWorking(self.Timer.StartTime);
        }
        // 加入
        public static async ETTask<DData> CMD_G2CS_ZONEDAN_JOIN(this ZoneDanComponent self, DData args)
        {
            // replace qq to guid;
            string guid = RadixHelper.UID(args.QueryLong("iid"));

            // A client holding a stale season version gets its standing from the ranking, or the
            // default of rank 0 and score 1000, and is not added as a member.
            if (args.QueryLong("version") != self.Timer.StartTime)
            {
                // 数据无效
                IRankEntry entry = await self.QueryRankAsync(guid);
                if (entry != null)
                    return new DData("rank", entry.Rank, "score", entry.Score); // 当前积分
                else
                    return new DData("rank", 0, "score", 1000);
            }

            ZoneDanMember member = self.Data.Members.GetMember(guid);
            if (member != null)
            {
                // Existing members get their live index from the ranking.
                int rank = await self.QueryIndexAsync(guid);
                return new DData("score", member.Score, "rank", rank); // 当前积分
            }
            else
            {
                // A new member starts at 1000 and is reported at rank Members.Count, which assumes
                // a newcomer sorts last; the ranking is not queried.
                int defScore = 1000;
                self.Data.Members.AddMember(guid, defScore);
                self.TryInsertRank(guid, defScore, self.Timer.StartTime);
                return new DData("score", defScore, "rank", self.Data.Members.Count, "sign", true);  // sign用于通知客户端，必要则收缩界面
            }
        }

        // 战斗结束通知时间到消除数据
        public static async ETTask MSG_G2CS_ZONEDAN_REMOVE_BATTLE(this ZoneDanComponent self, DData args)
        {
            // Lets the game server free the players when a battle notice times out; OnScan does
            // the same for battles that are never reported.
            self.RemoveBattle(args.QueryLong("id"));
        }

        // 战斗结束
        public static async ETTask<DData> CMD_G2CS_ZONEDAN_BATTLE_OVER(this ZoneDanComponent self, DData args)
        {
            if (!self.IsWorking())
                return ResponseUtil.CommonError("NotOpen");
            // Only battles created by matchmaking and not yet removed can be settled, so a
            // repeated or late report returns Data_Error.
            ZoneDanBattle battle = self.GetBattle(args.QueryLong("id"));
            if (battle == null)
                return ResponseUtil.CommonError("Data_Error");
            // 只要当前在战斗中，就通知停止战斗
            self.RemoveBattle(battle.ID);
            if (!self.InSeason())
                return ResponseUtil.CommonError("ZoneDam_No_Time");
            // Both players are looked up by guid and their scores are copied into locals before
            // any change, so each side's formula uses the pre-battle gap.
            ZoneDanMember attacker = self.Data.Members.GetMember(battle.Attacker);
            ZoneDanMember defender = self.Data.Members.GetMember(battle.Defender);
            // 避免结算时积分或胜场发生变化，不在IDDictionary上RefHelper.Set
            ZoneDanConfig atkCfg = ZoneDanConfigCategory.Instance.Get(battle.AtkRank);
            ZoneDanConfig defCfg = ZoneDanConfigCategory.Instance.Get(battle.DefRank);
            int atkResult = attacker.Score;
            int defResult = defender.Score;
            int atkScore = 0;// 战区排名变化用
            int defScore = 0;// 战区排名变化用
            int time = DateMgr.Game.Now;
            bool isWin = args.QueryBoolean("win");
            if (isWin)
            {
                // The winner's gain is 1.8 times (BaseScore minus 1.5% of the winner's lead), at
                // least 1. With 1200 against 1000 and BaseScore 20: -3+20=17, 1.8*17=30.6, giving
                // 30.
                atkScore = (int)(1.8f * (-0.015f * (atkResult - defResult) + atkCfg.BaseScore));
                atkScore = Math.Max(atkScore, 1);
                attacker.Score += atkScore;
                attacker.Defeat = 0;
                // The loser's loss is BaseScore plus 1.5% of how far the loser was above the
                // winner, never positive. With 1000 against 1200 and BaseScore 20: 3-20 = -17.
                defScore = (int)(-0.015f * (defResult - atkResult) - defCfg.BaseScore);
                defScore = Math.Min(defScore, 0);
                defender.Score += defScore;
                // The loser's score is floored at 1, and the change is corrected to match. From 10
                // with -17 the score would be -7, so the change becomes -17+8 = -9 and the score
                // becomes 1.
                if (defender.Score <= 0)
                {
                    defScore += 1 - defender.Score;
                    defender.Score = 1;
                }
            }
            else
            {
                // This branch mirrors the win case with the defender as winner, and the attacker's
                // loss is floored at 1 in the same way.
                defScore = (int)(1.8f * (-0.015f * (defResult - atkResult) + defCfg.BaseScore));
                defScore = Math.Max(defScore, 1);
                defender.Score += defScore;
                atkScore = (int)(-0.015f * (atkResult - defResult) - atkCfg.BaseScore);
                atkScore = Math.Min(atkScore, 0);
                attacker.Score += atkScore;
                if (attacker.Score <= 0)
                {
                    atkScore += 1 - attacker.Score;
                    attacker.Score = 1;
                }
                // Only attacking losses count toward Defeat, which reaches the MAX_DEFEAT
                // protection in matchmaking; an attacking win resets it to 0.
                ++attacker.Defeat;
            }
            // Both rank writes run together and are awaited, so the index queries below already
            // see the new scores.
            using (MultiTask task = MultiTask.Create())
            {
                task.Add(self.TryInsertRankAsync(attacker.Guid, attacker.Score, self.Timer.StartTime, time));
                task.Add(self.TryInsertRankAsync(defender.Guid, defender.Score, self.Timer.StartTime, time));

                await task.Run();
            }
            int atkRank = await self.QueryIndexAsync(attacker.Guid);
            int defRank = await self.QueryIndexAsync(defender.Guid);

            // lscore and rscore are ordered winner first, while the power values and ranks stay in
            // attacker and defender order.
            int lscore = isWin ? atkScore : defScore;
            int rscore = isWin ? defScore : atkScore;
            long lpower = args.QueryLong("lpower", 0);
            long rpower = args.QueryLong("rpower", 0);
            BattleResult result = BattleResult.GetZoneDanBattleResult(battle, lpower, rpower, attacker.Score, defender.Score, lscore, rscore, isWin, atkRank, defRank);
            DData record = args.QueryData("record");
            record.Set("ZoneDan", result);
            // Each player gets a record from their own side, with their own score change and a
            // defend flag; the sends are not awaited, so the response does not wait for figure
            // lookups.
            self.SendBattleRecord(attacker.Guid, defender.Guid, isWin, atkScore, false, record, time).Coroutine();
            self.SendBattleRecord(defender.Guid, attacker.Guid, !isWin, defScore, true, record, time).Coroutine();
            // 加上新的排名返回
            return new DData("result", result, "lrank", atkRank, "lscore", attacker.Score, "rrank", defRank, "rscore", defender.Score);
        }

        // 匹配
        public static async ETTask<DData> CMD_G2CS_ZONEDAN_MATE(this ZoneDanComponent self, DData args)
        {
            // A player already in BusyList is in a battle or another matching, and is turned away
            // both here and again after the awaits below, because other requests can run while
            // this one waits.
            if (!self.IsWorking())
                return ResponseUtil.CommonError("NotOpen");
            if (!self.InSeason())
                return ResponseUtil.CommonError("ZoneDam_No_Time");
            string guid = RadixHelper.UID(args.QueryLong("iid"));
            string name = args.QueryString("name");
            // 防止挑战的时候该玩家正在被挑战，避免挑战到已经开始战斗的对手
            if (self.BusyList.Contains(guid))
            {
                self.Trace($"{name}/{guid}进行匹配时，有其它玩家进行挑战。");
                return ResponseUtil.CommonError("Ladder_Match_Error");
            }

            ZoneDanMemberContainer members = self.Data.Members;
            ZoneDanMember me = members.GetMember(guid);
            int myRank;
            if (me == null)
            {
                // 默认积分1000
                int score = 1000;
                // Matching adds an unknown player at the default 1000, like Join does, and uses
                // the member count as the rank instead of a query.
                me = members.AddMember(guid, score);
                self.TryInsertRank(guid, score, self.Timer.StartTime);
                // 需要时才查询，减少负担
                myRank = members.Count;
            }
            else
                myRank = await self.QueryIndexAsync(guid);

            // Matching needs at least one other member.
            if (members.Count <= 1)
            {
                self.Trace($"{name}/{guid}/{myRank}进行匹配时，没有其它玩家参与比赛。");
                return ResponseUtil.CommonError("Ladder_Match_Error");
            }
            // 段位排名
            int myDan = ZoneDanConfigCategory.Instance.GetRank(me.Score, myRank);
            // With 3 members the limit is min(2, 5) = 2; a dan search only counts as successful
            // once that many non-busy candidates have gathered.
            int limit = Math.Min(members.Count - 1, MAX_MATE);

            HashSet<string> results = new HashSet<string>();
            // After MAX_DEFEAT attacking losses, and unless the player is ranked last, matching
            // first tries dans from myDan-1 down to 1, stopping at the first that fills the limit.
            if (me.Defeat >= MAX_DEFEAT && myRank < members.Count)
            {
                // 选最接近前10且可以选到足够数量的段位
                int dan = myDan <= 1 ? 1 : myDan - 1;
                for (int i = dan; i > 0; --i)
                {
                    if (await self.MateByDoubleRank(results, guid, i, 0, limit))
                        break;
                }
            }

            // 以当前排名为基础，拉对手(只向下拉)
            if (results.Count == 0 && !await self.MateByDoubleRank(results, guid, myDan, 0, limit))
            {
                // 扩大范围
                for (int i = 1; i <= 3; ++i)
                {
                    if (await self.MateByDoubleRank(results, guid, myDan - i, myDan + i, limit))
                        break;
                }
                if (results.Count == 0)
                {
                    // The last resort keeps widening one dan at a time on both sides and stops at
                    // the first non-busy candidate, since the limit is 1. It ends once left has
                    // reached 1 and right has reached MaxId.
                    int left = myDan - 3;
                    int right = myDan + 3;
                    for (int i = 1, max = ZoneDanConfigCategory.Instance.MaxId; left > i || right < max;)
                    {
                        if (await self.MateByDoubleRank(results, guid, --left, ++right, 1))
                            break;
                    }
                }
            }
            if (self.BusyList.Contains(guid))
            {
                self.Trace($"{name}/{guid}/{myDan}进行匹配时，有其它玩家进行挑战2。");
                return ResponseUtil.CommonError("Ladder_Match_Error");
            }
            if (results.Count <= 0)
            {
                self.Trace($"{name}/{guid}/{myDan}未匹配到任何玩家。");
                return ResponseUtil.CommonError("Ladder_Match_Error");
            }
            int finded = results.Count;
            // The player is marked busy before the await, so a matching that starts concurrently
            // skips them.
            self.BusyList.Add(guid);

            DData data = null;
            string id = null;
            while (true)
            {
                // A random candidate is reserved, then its figure is loaded. On failure every busy
                // player, including this candidate, is removed from the set, the reservation is
                // released, and the next random candidate is tried.
                id = CommonUtil.SelectItem(RandomX.I, results);
                self.BusyList.Add(id);

                data = await Api.Figure.GetAsync(id);
                if (data == null)
                {
                    foreach (var value in self.BusyList)
                        results.Remove(value);
                    self.BusyList.Remove(id);
                    if (results.Count > 0) continue;
                }
                break;
            }

            if (data == null)
            {
                // When no candidate's figure loads, the player's own reservation is released as
                // well.
                self.BusyList.Remove(guid);
                self.Trace($"{name}/{guid}/{myDan}匹配到{finded}名玩家，获取玩家数据时失败。");
                return ResponseUtil.CommonError("Ladder_Match_Error");

            }

            ZoneDanMember another = members.GetMember(id);

            int index = await self.QueryIndexAsync(id);
            // The opponent's dan is computed from their live ranking index, like the player's own,
            // and both are saved in the battle for settlement.
            int dan2 = ZoneDanConfigCategory.Instance.GetRank(another.Score, index);

            ZoneDanBattle battle = ZoneDanBattle.Create(guid, name, myDan, id, data.QueryString("n"), dan2);
            self.Battles[battle.ID] = battle;
            DData response = new DData(8);
            response.Set("id", battle.ID);
            response.Set("target", id);
            response.Set("dist", data.Query("dist"));
            // The random seed is sent with the response, so both sides get the same value for the
            // battle.
            response.Set("seed", IdGenerater.GenerateId());
            response.Set("lrank", myRank);
            response.Set("lscore", me.Score);
            response.Set("rrank", index);
            response.Set("rscore", another.Score);
            return response;
        }

        /// <summary>
        /// Adds the candidates of both dans to the shared set, then removes busy players. It
        /// returns true only when the set holds at least limit players, so partial results stay for
        /// the next, wider call.
        /// </summary>
        public static async ETTask<bool> MateByDoubleRank(this ZoneDanComponent self, HashSet<string> results, string me, int dan1, int dan2, int limit)
        {
            await self.Select(results, me, dan1);
            await self.Select(results, me, dan2);
            if (results.Count > 0)
            {
                // 去除繁忙玩家
                foreach (var value in self.BusyList)
                    results.Remove(value);
                if (results.Count >= limit)
                    return true;
            }
            return false;
        }

        public static async ETTask Select(this ZoneDanComponent self, HashSet<string> results, string me, int dan)
        {
            // A dan without a config adds nothing, so out-of-range values from the widening loops
            // are harmless.
            ZoneDanConfig config = ZoneDanConfigCategory.Instance.Get(dan);
            if (config != null)
            {
                if (config.IsSpecial)
                {
                    // Special dans depend on rank as well as score: the top config.Limit entries
                    // are read, and a player counts only if GetRank puts them in this dan.
                    IEnumerable<IRankEntry> entrys = await Api.Rank.QueryRangeAsync((int)ZoneRankComponent.Category.ZoneDan, 1, config.Limit, self.Timer.StartTime);
                    if (entrys != null)
                    {
                        int bottom = config.StartScore;
                        foreach (var entry in entrys)
                        {
                            // The early break relies on the ranking range arriving in descending
                            // score order; once a score falls below StartScore, no later entry can
                            // qualify.
                            if (entry.Score < bottom)
                                break;
                            if (ZoneDanConfigCategory.Instance.GetRank((int)entry.Score, entry.Rank) == dan)
                                results.Add(entry.Guid);
                        }
                    }
                }
                else
                {
                    // Normal dans are a plain inclusive score band checked against every member,
                    // which makes this branch linear in the member count.
                    int bottom = config.StartScore;
                    int top = config.EndScore;
                    ZoneDanMemberContainer members = self.Data.Members;
                    foreach (string guid in members.Keys)
                    {
                        int score = members.GetMember(guid).Score;
                        if (score >= bottom && score <= top)
                            results.Add(guid);
                    }
                }
                // The requester is taken out after each dan, so they never end up as their own
                // opponent.
                results.Remove(me);
            }
        }

        private static async ETVoid SendBattleRecord(this ZoneDanComponent self, string guid, string opponent, bool isWin, int score, bool isDefend, DData record, long time)
        {
            // The opponent's figure supplies the name, distribution and display fields; when it
            // cannot be loaded, no record is sent for this side.
            DData data = await Api.Figure.GetAsync(opponent);
            if (data == null)
            {
                return;
            }
            // 战报歸併發送时，两个玩家战斗标签要分开
            // 己方战报通知敌方
            Api.LogRecord.Send("p11", guid, data.Query("n"), score, time, isWin, opponent, record, false, isDefend, data.Query("dist"), data.Query("ic"), data.Query("hf"), data.Query("tl"));
        }

    }
}
