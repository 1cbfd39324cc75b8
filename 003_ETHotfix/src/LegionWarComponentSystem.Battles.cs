/*
 * Runs one server's legion war season. A chained timer drives the season start, each play day's
 * match, prepare, play, stop and balance steps, and the weekly ranking payout, while request
 * handlers let members attack or sweep enemy strongholds. Matching builds a team for each
 * qualifying legion in Data.Teams, computes a weighted match score and pairs neighbours in
 * MatchList, padding the smaller side with robot strongholds. A battle sits in Battles and
 * Player2Battles from BeginBattle until BalanceBattle removes it and settles it, either locally or
 * through a zone request for cross battles. Once JoinZoneTime is reached, the local daily steps
 * are skipped and the CMD_CS2G and MSG_CS2G handlers apply results sent by the zone side. Init and
 * then Ready must run before a timer exists.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using ETModel;

namespace ETHotfix
{
    public static partial class LegionWarComponentSystem
    {
        /// <summary>
        /// Only rebinds OnTimer to a Timer that already exists. When Timer is null, this does
        /// nothing.
        /// </summary>
        public static void Awake(this LegionWarComponent self)
        {
            Load(self);
        }

        /// <summary>
        /// 建立军团战亦即载入数据，但不创建定时器
        /// </summary>
        public static async ETTask Init(this LegionWarComponent self)
        {
            // Load runs before Data is assigned, so it can only rebind an existing Timer. The
            // timer itself is created later by Ready, which needs Data.Profile to be loaded.
            Load(self);
            self.Data = await GameplayDomain.Create<LegionWar>();
        }

        /// <summary>
        /// 释放一个军团战实例
        /// </summary>
        public static async ETTask Unload(this LegionWarComponent self)
        {
            // 释放战斗
            if (self.Battles.Count > 0)
            {
                // BalanceBattle calls RemoveBattle for each battle. Enumerating a snapshot keeps
                // the loop independent of any removal from Battles.
                var battles = self.Battles.Values.ToArray();
                using (var task = MultiTask.Create())
                {
                    foreach (var battle in battles)
                    {
                        // No battle record is passed, so BalanceBattle only drops the battle from
                        // the cache and returns before any scoring. Open battles are discarded
                        // rather than settled.
                        task.Add(BalanceBattle(self, battle));
                    }
                    // Waits for every queued battle to be dropped before the timer is disposed
                    // below.
                    await task.Run();
                }
            }

            // 释放定时器
            self.Timer?.Dispose();
            // A later Ready creates a fresh timer through CreateTimer; Load alone will not bind
            // anything while this stays null.
            self.Timer = null;
        }

        /// <summary>
        /// 所有的数据都准备完毕，启动定时器
        /// </summary>
        public static void Ready(this LegionWarComponent self)
        {
            // Starts the timer from the persisted Profile.Version and Profile.State, so Init must
            // have loaded Data first.
            self.CreateTimer();
        }

        public static void Load(this LegionWarComponent self)
        {
            // Keeps the existing timer at its current position and only swaps in the callback.
            // Unlike CreateTimer, it neither creates nor restarts a timer.
            self.Timer?.SetHandler(self.OnTimer);
        }

        private static void CreateTimer(this LegionWarComponent self)
        {
            // Disposing first lets Ready or ResetLocal run again without leaving a second timer
            // firing OnTimer.
            self.Timer?.Dispose();
            self.Timer = LegionWarConfig.CreateTimer();
            // Start resumes from the saved season Version and State, so a restart continues at the
            // same season step instead of starting over. After ResetLocal clears Profile, it
            // starts from the cleared values instead.
            self.Timer.SetHandler(self.OnTimer).Start(self.Data.Profile.Version, self.Data.Profile.State);
        }

        /// <summary>
        /// 军团战定时器回调
        /// </summary>
        static async ETTask OnTimer(this LegionWarComponent self, ChainTimer timer)
        {
            // The state is read from self.Timer at entry and written to Profile.State only at the
            // end, after any awaited step. The saved state is therefore the one this callback
            // handled.
            int state = self.Timer.State;
            // State 1 is the season start, 2 is the weekly finish and 0 is ignored. Every other
            // value encodes a day and a step within that day, which LegionWarState decodes below.
            switch (timer.State)
            {
                case 1:
                    self.OnBegin(timer);
                    break;
                case 2:
                    await self.OnFinish(timer);
                    break;
                case 0:
                    break;
                default:
                    // Daily steps are skipped entirely once the server is in cross mode, where the
                    // CMD_CS2G handlers apply the zone's matching and balance. They are also
                    // skipped while the node time is still before UnlockTime.
                    if (self.IsCross() || timer.GetNodeTime() < self.UnlockTime) break;

                    int day = LegionWarState.GetDay(state);
                    // Steps 1 to 5 are match, prepare, play, stop and balance. Any other step does
                    // nothing here but still reaches the Profile.State update.
                    switch (LegionWarState.GetDayStep(state))
                    {
                        case 1:
                            await self.OnMatch(timer, day);
                            break;
                        case 2:
                            self.OnPrepare(timer, day);
                            break;
                        case 3:
                            self.OnWarPlay(timer, day);
                            break;
                        case 4:
                            self.OnWarStop(timer, day);
                            break;
                        case 5:
                            await self.OnBalance(timer, day);
                            break;
                    }
                    break;
            }

            // This also replaces the State that OnBegin just wrote from timer.State with the value
            // captured at entry.
            self.Data.Profile.State = state;
        }

        /// <summary>
        /// 新赛季开始，重置所有的参加军团
        /// </summary>
        static void OnBegin(this LegionWarComponent self, ChainTimer timer)
        {
            var profile = self.Data.Profile; // 军团战档案
            // The timer start time becomes the season Version, which CreateTimer passes back to
            // Start so a restarted timer resumes this season.
            profile.Version = timer.StartTime;
            profile.State = timer.State;
            // Weekly scores restart with the season. The rank board is keyed by Timer.StartTime in
            // AddTeamScore and OnFinish, so each season ranks separately.
            self.Data.Scores.Clear();

            if (!self.IsCross())
            {
                self.Trace($"周起点{timer.GetNodeTimeDesc()}开始新的赛程");
            }
        }

        /// <summary>
        /// 匹配：将匹配成功的军团放入军团战列表
        /// </summary>
        static async ETTask OnMatch(this LegionWarComponent self, ChainTimer timer, int day)
        {
            // On a non-play day the previous day's teams stay in place.
            if (!self.IsPlayDay(day)) return;

            self.Trace($"第{day}天{timer.GetNodeTimeDesc()}开启匹配");
            var teams = self.Data.Teams;
            // Teams are rebuilt from scratch on each play day. TryJoinWar also clears each
            // legion's strongholds and daily war fields.
            teams.Clear(); // 清除匹配数据

            var legions = SingleComponent<LegionComponent>.Instance.Legions;
            if (legions.Count > 0)
            {
                // balanceTime is the scheduled time of this day's step 5 (balance) state, and it
                // is stored on each joining legion as BalanceTime.
                var balanceTime = timer.GetStateTime(LegionWarState.GetDayState(day, 5));
                // isFirst is true when the node falls on the same game day as UnlockTime.
                // TryJoinWar then accepts members however recently they joined.
                bool isFirst = DateMgr.Game.IsSameDay(self.UnlockTime, timer.GetNodeTime());

                // 每个军团判断是否参加本场军团战
                foreach (var kv in legions)
                {
                    // Returns null for a legion that does not qualify. Even then, that legion's
                    // war fields are reset and its MissTimes is incremented.
                    var data = self.TryJoinWar(kv.Value, balanceTime, isFirst);
                    if (data != null)
                    {
                        // Only qualifying legions become teams, built from the BuildWarTeam data.
                        teams.New(kv.Key, data);
                    }
                }

                if (teams.Count > 0)
                {
                    // Match scores are computed before RefreshMatch, because the
                    // CalcTeamMatchScore summary names them as the ordering key for the match
                    // list.
                    self.CalcTeamMatchScore();
                    teams.RefreshMatch();

                    var matches = teams.MatchList;
                    int pairsCount = matches.Count;
                    // With an odd count, the last team in MatchList gets a bye. For 5 teams,
                    // pairsCount drops to 4, matches[4] gets an empty enemy and no robots, and the
                    // pairs are (0,1) and (2,3).
                    if ((pairsCount & 1) != 0)
                    {
                        // 已配对队伍数为奇数
                        pairsCount--;
                        var your = matches[pairsCount];
                        // An empty enemy makes SetEnmey set LegionWar.Bye. A robot count of 0
                        // creates no robot strongholds.
                        SetEnmey(your, string.Empty, 0);
                    }

                    // 两两配对
                    for (int i = 0; i < pairsCount; i += 2)
                    {
                        var atk = matches[i];
                        var def = matches[i + 1];
                        // Robots go only to the smaller side. With atk at 12 members and def at
                        // 15, atk gets 15 - 12 = 3 robots and def gets -3, which CreateRobotPoint
                        // ignores.
                        SetEnmey(atk, def.Guid, def.MemberCount - atk.MemberCount);
                        SetEnmey(def, atk.Guid, atk.MemberCount - def.MemberCount);
                    }
                }
            }

            self.Trace($"第{day}天{timer.GetNodeTimeDesc()}匹配完成，共{teams.Count}支队伍");
        }

        /// <summary>
        /// 备战阶段
        /// </summary>
        static void OnPrepare(this LegionWarComponent self, ChainTimer timer, int day)
        {
            // The prepare, play and stop steps only log here. Whether battles are allowed is
            // decided by IsValid from Profile.State, which OnTimer updates after each step.
            if (!self.IsPlayDay(day)) return;

            self.Trace($"第{day}天{timer.GetNodeTimeDesc()}进入备战，共{self.Data.TeamCount}支队伍");
        }

        /// <summary>
        /// 军团战对抗开始
        /// </summary>
        static void OnWarPlay(this LegionWarComponent self, ChainTimer timer, int day)
        {
            if (!self.IsPlayDay(day)) return;

            self.Trace($"第{day}天{timer.GetNodeTimeDesc()}开始对抗战，共{self.Data.TeamCount}支队伍");
        }

        /// <summary>
        /// 军团战对抗结束
        /// </summary>
        static void OnWarStop(this LegionWarComponent self, ChainTimer timer, int day)
        {
            if (!self.IsPlayDay(day)) return;

            self.Trace($"第{day}天{timer.GetNodeTimeDesc()}结束对抗战，共{self.Data.TeamCount}支队伍");
        }

        /// <summary>
        /// 单日结算
        /// </summary>
        static async ETTask OnBalance(this LegionWarComponent self, ChainTimer timer, int day)
        {
            if (!self.IsPlayDay(day)) return;

            self.Trace($"第{day}天{timer.GetNodeTimeDesc()}进行结算，共{self.Data.TeamCount}支队伍");
            // Passing the node time makes each daily result carry the scheduled balance time, not
            // the moment the callback actually ran.
            self.TryBalance(timer.GetNodeTime());
        }

        /// <summary>
        /// 军团战结束：发放周排行奖励
        /// </summary>
        static async ETTask OnFinish(this LegionWarComponent self, ChainTimer timer)
        {
            // 无数据或完全跨服则直接退出
            if (timer.StartTime >= self.JoinZoneTime || self.Data.Scores.IsEmpty)
            {
                // Skips when the season began at or after JoinZoneTime, where weekly results
                // arrive through CMD_CS2G_ZONE_LEGIONWAR_WEEK_BALANCE instead. Also skips when no
                // team scored this season.
                return;
            }

            self.Trace($"周结算点{timer.GetNodeTimeDesc()}开始结算{timer.StartTimeDesc}排行");
            // Reads rank board 20, the same board AddTeamScore inserts into, for the finished
            // season keyed by timer.StartTime.
            var list = await Api.Rank.QueryRecordsAsync(20, 1, 16, timer.StartTime);
            if (list != null)
            {
                // A null result pays nothing, and the trace below then reports 0 legions.
                DoBonusWeekly(list, timer.GetNodeTime());
            }

            self.Trace($"周结算点{timer.GetNodeTimeDesc()}完成结算{timer.StartTimeDesc}排行，共{(list==null?0:list.Length)}个军团");
        }

        /// <summary>
        /// 是否为对抗日
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        static bool IsPlayDay(this LegionWarComponent self, int day)
        {
            // UnlockDay counts as a play day even when it is not in LegionWarConfig.PlayDays, so
            // the first unlocked day always runs its steps.
            return day == self.UnlockDay || LegionWarConfig.PlayDays.Contains(day);
        }

        /// <summary>
        /// 非对抗日或无军团参与则跳过
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        static bool ShouldSkip(this LegionWarComponent self, int day)
        {
            // True on a non-play day, or when the server has no legions at all.
            return !self.IsPlayDay(day) || SingleComponent<LegionComponent>.Instance.Legions.Count == 0;
        }

        /// <summary>
        /// 记录追踪日志
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        static void Trace(this LegionWarComponent self, string message)
        {
            // All trace lines go to the LegionWar event log channel.
            Log.Event("LegionWar", message);
        }

        #region 军团匹配及报名参战

        /// <summary>
        /// 军团报名参加军团战：达成条件则进行匹配，匹配成功则成为队伍放入匹配队列
        /// </summary>
        static DData TryJoinWar(this LegionWarComponent self, Legion legion, long balanceTime, bool isFirst = false)
        {
            // SkipMatchCheck bypasses the activity, membership-age and online checks below. Any
            // legion with at least one member then forms a team, because the member list is still
            // required.
            bool isTest = self.SkipMatchCheck;
            var legionWar = legion.LegionWar;
            // These per-day war fields and the strongholds are reset for every legion examined,
            // whether or not it ends up joining.
            legionWar.Score = 0;
            legionWar.IsBalance = false;
            legionWar.BalanceTime = 0L;
            legionWar.BalanceReward = null;
            legionWar.Bye = false;
            legion.Points.Clear();

            DData team = null;
            // Outside test mode, a legion needs at least one member and YesterdayActive above 100.
            if (isTest || legion.MemberCount >= 1 && legion.Profile.YesterdayActive > 100)
            {
                // One now value is used for the member checks and for every stronghold created
                // below, so they share one timestamp.
                int now = DateMgr.Game.Now;
                int settleTime = 259200;
                List<KeyValuePair<string, long>> list = null;
                // A member qualifies when GetOfflineTimeAgo is below settleTime (259200) and
                // either isFirst is set or at least 86400 has passed since JoinTime. Because &&
                // binds tighter than ||, isTest alone is enough.
                foreach (LegionMember member in legion.Members.Values)
                {
                    // 成员在线/离线是否满足参赛条件
                    if ((isTest || (isFirst || now - member.JoinTime >= 86400L) && member.GetOfflineTimeAgo(now) < settleTime))
                    {
                        if (list == null)
                        {
                            list = new List<KeyValuePair<string, long>>();
                        }
                        // Each entry pairs the member Guid with the member's Power, which is the
                        // sort key below.
                        list.Add(new KeyValuePair<string, long>(member.Guid, member.Power));
                    }
                }

                if (list != null)
                {
                    if (list.Count >= 1 || isTest)
                    {
                        // 队伍创建成功：将成员按战力排序并设置据点
                        SortHelper.SortQ(list, v => (ulong)v.Value, false);
                        // Joining resets MissTimes and a failed join increments it, so MissTimes
                        // counts consecutive missed days.
                        legionWar.MissTimes = 0;
                        legionWar.BalanceTime = balanceTime;
                        // RobotPower is the Power of the entry at the end of the sorted list.
                        // CreateRobotPoint gives every robot stronghold this power.
                        legionWar.RobotPower = list[list.Count - 1].Value;
                        
                        // Strongholds are numbered from 1 in sorted order. Member strongholds take
                        // ids 1 to n, and robot strongholds continue from n + 1.
                        int index = 1;
                        foreach (var kv in list)
                        {
                            legion.CreateNewPoint(index++, kv.Key, now, kv.Value, false);
                        }

                        // Only qualifying members are counted here, not the legion's full
                        // membership.
                        team = BuildWarTeam(legion, list.Count);
                    }
                }
            }

            if (team == null)
            {
                legionWar.MissTimes++;
            }

            return team;
        }

        /// <summary>
        /// 构建队伍数据结构
        /// </summary>
        static DData BuildWarTeam(Legion self, int memberCount)
        {
            // Holds the name, icon, dist and level together with four statistics that describe the
            // team for matching.
            DData result = new DData(11);
            result.Set("name", self.Name);
            result.Set("icon", self.Icon);
            result.Set("dist", self.Dist);
            result.Set("level", self.Level);
            // p1 to p4 carry the qualifying member count, member power, total activity and
            // three-day activity.
            result.Set("p1", memberCount);
            result.Set("p2", self.GetMemberPower());
            result.Set("p3", self.GetTotalActive());
            result.Set("p4", self.GetThreeDayActive());
            return result;
        }

        /// <summary>
        /// 设置对手，并为人数较少的一方补充机器人据点
        /// </summary>
        /// <param name="team">队伍</param>
        /// <param name="ememy">对手ID</param>
        /// <param name="robotCount">机器人数量</param>
        static void SetEnmey(LegionWarTeam team, string ememy, int robotCount)
        {
            // An empty ememy stands for no opponent; the next lines turn it into the legion's
            // daily bye flag.
            team.Enemy = ememy;

            Legion legion = LegionSystem.GetLegion(SingleComponent<LegionComponent>.Instance, team.Guid);
            // Bye is recomputed on every call, so a legion given an opponent loses an earlier bye
            // flag.
            legion.LegionWar.Bye = string.IsNullOrEmpty(ememy);

            // 创建机器人据点
            CreateRobotPoint(legion, robotCount);
        }

        /// <summary>
        /// 创建机器人据点：据点数不足20时，用机器人据点补足
        /// </summary>
        /// <param name="legion">军团</param>
        /// <param name="robotCount">机器人数量</param>
        /// <param name="result">创建的机器人据点数据</param>
        static void CreateRobotPoint(Legion legion, int robotCount, DData result = null)
        {
            if (robotCount > 0)
            {
                // Caps total strongholds at 20. A legion with 18 strongholds asked for 5 robots
                // gets min(20 - 18, 5) = 2. With 20 or more strongholds, or a robotCount at or
                // below zero, nothing is created.
                int canCreateCount = Math.Min(20 - legion.Points.Count, robotCount);
                if (canCreateCount > 0)
                {
                    int now = DateMgr.Game.Now;
                    // New robot ids continue after the current count, for example ids 13 and 14
                    // after 12 existing strongholds.
                    int pointIndex = legion.Points.Count;
                    long robotPower = legion.LegionWar.RobotPower;
                    for (int i = 1; i <= canCreateCount; i++)
                    {
                        // Robot strongholds have an empty owner Guid, the shared timestamp and the
                        // legion's RobotPower, and the last argument marks them as robots.
                        LegionPoint point = legion.CreateNewPoint(pointIndex + i, string.Empty, now, robotPower, true);
                        if (result != null)
                        {
                            // When a result is requested, each robot's Dump(1) is tagged with the
                            // legion Guid under p10. This is the same shape
                            // CMD_CS2G_ZONE_LEGIONWAR_MATCH sends for member strongholds.
                            DData pd = point.Dump(1);
                            pd.Set("p10", legion.Guid);
                            result.Set(point.Guid, pd);
                        }
                    }
                }
            }
        }
        #endregion

        #region 结算

        /// <summary>
        /// 进行每日结算
        /// </summary>
        public static void TryBalance(this LegionWarComponent self, long time = 0L)
        {
            // A time of zero or less means now. OnBalance passes the scheduled node time instead.
            if (time <= 0L)
            {
                time = DateMgr.Game.Now;
            }

            // 刷新匹配排名
            self.Data.Teams.RefreshMatch();
            // The pairing below relies on MatchList keeping the order that OnMatch paired, with
            // partners at neighbouring even/odd positions.
            var matches = self.Data.Teams.MatchList; // 匹配队伍列表
            if (matches.Count > 0)
            {
                int pairsCount = matches.Count;
                if ((pairsCount & 1) != 0)
                {
                    // 已配对队伍数为奇数
                    pairsCount--;
                    // As in OnMatch, an odd count leaves the final team as the bye team.
                    var your = matches[pairsCount]; // 轮空队伍
                    Legion team1 = LegionSystem.GetLegion(SingleComponent<LegionComponent>.Instance, your.Guid);
                    if (team1 != null)
                    {
                        // A bye is balanced as its own result and also adds 10 team score through
                        // AddTeamScore at the balance time, which updates the ranking too.
                        team1.BalanceLegionWarBye(time); // 轮空算胜利
                        self.AddTeamScore(team1, 10, time);
                    }
                }

                // 两两配对
                for (int i = 0; i < pairsCount; i += 2)
                {
                    var atk = matches[i];
                    var def = matches[i + 1];
                    bool aWin = false;
                    bool dWin = false;
                    if (atk.Score != 0 || def.Score != 0)
                    {
                        // The higher score wins. On equal scores, the earlier Time wins: 9 against
                        // 9 with Time 100 against 120 gives the attacker the win. If both scores
                        // are 0, this is skipped and neither side wins.
                        aWin = atk.Score == def.Score ? atk.Time < def.Time : atk.Score > def.Score;
                        // Outside the both-zero case exactly one side wins, because the defender's
                        // result is the negation of the attacker's.
                        dWin = !aWin;
                    }

                    // A legion missing from this server is skipped, but its opponent is still
                    // balanced with its own outcome.
                    Legion team1 = LegionSystem.GetLegion(SingleComponent<LegionComponent>.Instance, atk.Guid);
                    if (team1 != null)
                    {
                        team1.BalanceLegionWar(aWin, time);
                    }

                    Legion team2 = LegionSystem.GetLegion(SingleComponent<LegionComponent>.Instance, def.Guid);
                    if (team2 != null)
                    {
                        team2.BalanceLegionWar(dWin, time);
                    }
                }
            }
        }

        /// <summary>
        /// 进行周排行结算
        /// </summary>
        public static void TryWeeklyBalance(this LegionWarComponent self)
        {
            // Runs in the background through Coroutine, so this returns before any reward is
            // given, and the season is read from the live Timer.
            DoBalanceWeekly(self.Timer.StartTime, DateMgr.Game.Now).Coroutine();
        }

        internal static async ETTask DoBalanceWeekly(long rankDate, long time)
        {
            // Uses the same rank board and arguments as OnFinish, keyed by the season start passed
            // in.
            RankRecord[] list = await Api.Rank.QueryRecordsAsync(20, 1, 16, rankDate);
            if (list != null)
            {
                DoBonusWeekly(list, time);
            }
        }

        /// <summary>
        /// 重置本服或跨服：默认重置当前服
        /// </summary>
        public static void Reset(this LegionWarComponent self, bool cross = false)
        {
            // An explicit cross request, or a server already past JoinZoneTime, resets through the
            // zone with request 7326. Otherwise only local data is reset.
            if (cross || self.IsCross())
            {
                if (!cross)
                {
                    // Logged when the caller asked for a local reset but the server is already in
                    // cross mode, so the reset goes to the zone instead.
                    Log.EventRed("当前区组已开启跨服军团战，即将重置跨服军团战！！");
                }
                Api.Legion.PostZone(7326, DData.Empty);
            }
            else
            {
                self.ResetLocal();
            }
        }

        static void ResetLocal(this LegionWarComponent self)
        {
            // 清除排行榜和积分信息
            Api.Rank.Drop(20, self.Timer.StartTime);
            // The current season's ranking is dropped before Profile is cleared, because the Drop
            // call above is keyed by the old Timer.StartTime. Clearing Profile also clears the
            // Version and State that CreateTimer feeds to Start.
            self.Data.Profile.Clear();
            self.Data.Scores.Clear();
            self.Data.Teams.Clear();

            foreach (Legion legion in SingleComponent<LegionComponent>.Instance.Legions.Values)
            {
                // Each legion's own legion war state is reset as well, so no legion keeps results
                // from the dropped season.
                legion.TryResetLegionWar(); // 重置个数
            }

            // The timer is recreated after Profile is cleared, so the StartTimeDesc in the log
            // shows the new start.
            self.CreateTimer();
            Log.EventRed("本服军团战已重置，起始时间为" + self.Timer.StartTimeDesc);
        }
        #endregion

        #region 业务功能

        /// <summary>
        /// 检查战斗是否有效
        /// </summary>
        /// <param name="time">不为0则判断时间点</param>
        /// <returns>有效则返回true</returns>
        public static bool IsValid(this LegionWarComponent self, long time = 0L)
        {
            // During the play state every battle is valid, whatever time is passed.
            if (LegionWarState.IsWarPlay(self.Data.Profile.State))
            {
                return true;
            }

            if (time > 0L)
            {
                // Outside play, a battle that began before the current timer node is still valid
                // while the state is the stop state. Fights started before the stop can therefore
                // still settle.
                return LegionWarState.IsWarStop(self.Data.Profile.State) && time < self.Timer.GetNodeTime();
            }

            return false;
        }

        /// <summary>
        /// 日期是否为跨服时间
        /// </summary>
        public static bool IsCross(this LegionWarComponent self, long time = 0L)
        {
            if (time == 0L)
            {
                time = DateMgr.Game.Now;
            }

            // Cross mode starts at JoinZoneTime and stays on from then. With time 0, the current
            // game time is tested.
            return time >= self.JoinZoneTime;
        }
        #endregion

        #region Dynamic

        /// <summary>
        /// 据点积分变化
        /// </summary>
        public static void AddTeamScore(this LegionWarComponent self, Legion legion, int score, long time = 0L)
        {
            // A legion with no team in this war gains nothing, and nothing is inserted into the
            // ranking.
            LegionWarTeam team = self.Data.GetTeam(legion.Guid);
            if (team != null)
            {
                if (time <= 0L)
                {
                    time = DateMgr.Game.Now;
                }

                // The private overload returns the accumulated total from Scores, which is what
                // the ranking stores.
                int point = self.AddTeamScore(legion, team, score, time);
                // The entry is filed under the current season (Timer.StartTime) with the time the
                // score changed.
                Api.Rank.TryInsert(20, team.Guid, point, self.Timer.StartTime, time);
            }
        }

        /// <summary>
        /// 军团得分变更：小心不要递归回来再变更军团积分了
        /// </summary>
        static int AddTeamScore(this LegionWarComponent self, Legion legion, LegionWarTeam team, int score, long time)
        {
            // The same score delta goes to the team (together with the time), to the legion's
            // LegionWar record and to the Scores table.
            team.AddScore(score, time);
            legion.LegionWar.AddScore(score);
            return self.Data.Scores.AddScore(team.Guid, score);
        }

        /// <summary>
        /// 军团排名通知：军团战结束阶段才发放
        /// </summary>
        static void DoBonusWeekly(RankRecord[] list, long bonusTime)
        {
            // Legions no longer on this server are skipped. Each remaining legion receives its
            // reward for its rank at bonusTime.
            foreach (RankRecord record in list)
            {
                Legion legion = LegionSystem.GetLegion(SingleComponent<LegionComponent>.Instance, record.Guid);
                if (legion == null)
                {
                    continue;
                }

                legion.BalanceLegionWarWeekly(record.Rank, bonusTime);
            }
        }

        /// <summary>
        /// 计算队伍匹配积分，用于队伍出战先后排序
        /// 军团胜点: 0.75
        /// 近3天平均活跃: 0.08
        /// 战力：0.06
        /// 活跃：0.05
        /// 等级：0.04
        /// 军团人数：0.02
        /// </summary>
        public static void CalcTeamMatchScore(this LegionWarComponent self)
        {
            // Min-max scaling to the range 0 to 1. When every team shares a value (max == min),
            // the feature counts as 1 and gives its full weight.
            float Normalize(float value, float min, float max)
            {
                if (max == min) return 1f;
                return (value - min) / (max - min);
            }
            // The weekly score bounds cover only this war's team keys.
            var (maxScore, minScore) = self.Data.Scores.GetMaxMinScore(self.Data.Teams.Keys);
            // 获取最大和最小值
            float maxThreeDayActive = -1, minThreeDayActive = -1;
            float maxPower = -1, minPower = -1;
            float maxActive = -1, minActive = -1;
            float maxLevel = -1, minLevel = -1;
            float maxMemberCount = -1, minMemberCount = -1;

            // The -1 values mark the minima as unset. The maxima also start at -1, so any value
            // above -1 replaces them.
            foreach (LegionWarTeam v in self.Data.Teams.Values)
            {
                if (v.ThreeDayActive > maxThreeDayActive) maxThreeDayActive = v.ThreeDayActive;
                if (v.ThreeDayActive < minThreeDayActive || minThreeDayActive == -1) minThreeDayActive = v.ThreeDayActive;
                if (v.Power > maxPower) maxPower = v.Power;
                if (v.Power < minPower || minPower == -1) minPower = v.Power;
                if (v.Active > maxActive) maxActive = v.Active;
                if (v.Active < minActive || minActive == -1) minActive = v.Active;
                if (v.Level > maxLevel) maxLevel = v.Level;
                if (v.Level < minLevel || minLevel == -1) minLevel = v.Level;
                if (v.MemberCount > maxMemberCount) maxMemberCount = v.MemberCount;
                if (v.MemberCount < minMemberCount || minMemberCount == -1) minMemberCount = v.MemberCount;
            }
            // With no teams the bounds stay at -1 and no team is scored.
            if (self.Data.Teams.Values.Count > 0)
            // 标准化每个特征并计算加权和
            foreach (LegionWarTeam v in self.Data.Teams.Values)
            {
                float score = Normalize(self.Data.Scores.GetScore(v.Guid), minScore, maxScore);
                float normalizedThreeDayActive = Normalize(v.ThreeDayActive, minThreeDayActive, maxThreeDayActive);
                float normalizedPower = Normalize(v.Power, minPower, maxPower);
                float normalizedActive = Normalize(v.Active, minActive, maxActive);
                float normalizedLevel = Normalize(v.Level, minLevel, maxLevel);
                float normalizedMemberCount = Normalize(v.MemberCount, minMemberCount, maxMemberCount);

                // The weights sum to 1.0, so res stays between 0 and 1 when every input lies
                // within its bounds. For example, a weekly score of 20 with bounds 0 to 40 gives
                // 0.5 x 0.75 = 0.375. If every other feature sits at its minimum with distinct
                // bounds, MatchScore is (int)(0.375 x 10000) = 3750.
                float res = score * 0.75f +
                            normalizedThreeDayActive * 0.08f +
                            normalizedPower * 0.06f +
                            normalizedActive * 0.05f +
                            normalizedLevel * 0.04f +
                            normalizedMemberCount * 0.02f;

                // Truncating to int keeps four decimal places of the weighted sum.
                v.MatchScore = (int)(res * 10000);
            }
        }

        /// <summary>
        /// 军团匹配分析日志：用于测试日志记录
        /// </summary>
        public static void LogMatchScore(this LegionWarComponent self)
        {
            // Recomputes the same bounds as CalcTeamMatchScore, but over MatchList, only to log
            // them next to each team's stored MatchScore.
            var (maxScore, minScore) = self.Data.Scores.GetMaxMinScore(self.Data.Teams.Keys);
            // 获取最大和最小值
            float maxThreeDayActive = -1, minThreeDayActive = -1;
            float maxPower = -1, minPower = -1;
            float maxActive = -1, minActive = -1;
            float maxLevel = -1, minLevel = -1;
            float maxMemberCount = -1, minMemberCount = -1;

            foreach (var v in self.Data.Teams.MatchList)
            {
                if (v.ThreeDayActive > maxThreeDayActive) maxThreeDayActive = v.ThreeDayActive;
                if (v.ThreeDayActive < minThreeDayActive || minThreeDayActive == -1) minThreeDayActive = v.ThreeDayActive;
                if (v.Power > maxPower) maxPower = v.Power;
                if (v.Power < minPower || minPower == -1) minPower = v.Power;
                if (v.Active > maxActive) maxActive = v.Active;
                if (v.Active < minActive || minActive == -1) minActive = v.Active;
                if (v.Level > maxLevel) maxLevel = v.Level;
                if (v.Level < minLevel || minLevel == -1) minLevel = v.Level;
                if (v.MemberCount > maxMemberCount) maxMemberCount = v.MemberCount;
                if (v.MemberCount < minMemberCount || minMemberCount == -1) minMemberCount = v.MemberCount;
            }
            
            // 打印每个队伍的匹配积分
            Log.EventRed("军团匹配积分分析日志"); 
            Log.EventRed($"周积分{maxScore}/{minScore}   三日活跃{maxThreeDayActive}/{minThreeDayActive}   战力{maxPower}/{minPower}   总活跃{maxActive}/{minActive}   等级{maxLevel}/{minLevel}   成员数{maxMemberCount}/{minMemberCount}");
            foreach (var v in self.Data.Teams.MatchList)
            {
                Log.EventRed($"队伍ID: {v.Name}, 匹配积分: {v.MatchScore}, 周积分: {self.Data.Scores.GetScore(v.Guid)}, 三日活跃: {v.ThreeDayActive}, 战力: {v.Power}, 总活跃: {v.Active}, 等级: {v.Level}, 成员数: {v.MemberCount}");
            }
        }

        #endregion

        #region 战斗

        /// <summary>
        /// 开始战斗
        /// </summary>
        static ETTask<LegionWarData> BeginBattle(this LegionWarComponent self, Role role, string atkLegion, LegionPoint point, int targetStar, long seed, BattleType type, bool isMopUp)
        {
            // Takes the stronghold id, owner, legion and robot flag from the stronghold and marks
            // the battle as not cross-zone.
            return self.BeginBattle(role, atkLegion, point.PointId, point.Guid, point.Legion, targetStar, seed, point.IsRobot, type, isMopUp, false);
        }

        /// <summary>
        /// 开始战斗
        /// </summary>
        static async ETTask<LegionWarData> BeginBattle(this LegionWarComponent self, Role role, string atkLegion, int pointId, string defGuid, string defLegion, int targetStar, long seed, bool isRobot, BattleType type, bool isMopUp, bool isCross)
        {
            // 清除之前的战斗
            await self.FinishBattle(role, false, null, true);

            // 创建新的战斗
            LegionWarData battle = new LegionWarData { ID = seed, TargetStar = targetStar, PointId = pointId, Attacker = role.Guid, AttackLegion = atkLegion, Defender = defGuid, DefendLegion = defLegion, BeginTime = DateMgr.Game.Now, IsRobot = isRobot, BattleType = (int)type, IsMopUp = isMopUp, IsCross = isCross };
            // The role's previous battle was finished above with skip set, so it gives no rewards,
            // and without a record it is only removed. The new battle is indexed by seed in
            // Battles and by ActorId in Player2Battles, replacing any older entry.
            self.Battles[battle.ID] = battle;
            self.Player2Battles[role.ActorId] = battle;
            return battle;
        }

        static async ETTask FinishBattle(this LegionWarComponent self, Role role, bool isWin, DData battleRecord = null, bool skip = false)
        {
            // A missing or already finished battle makes this do nothing, so a second call for the
            // same battle has no effect.
            LegionWarData battle = self.GetBattleByPlayer(role.ActorId);
            if (battle == null || battle.IsFinish) return;

            battle.FinishTime = DateMgr.Game.Now;
            // The winner is the attacker on a win and the defender otherwise.
            battle.Winner = isWin ? battle.Attacker : battle.Defender;
            // 战斗结算
            await self.BalanceBattle(battle, battleRecord);

            // 领取奖励
            if (!skip && battle.BattleType == (int)BattleType.LegionWar)
            {
                // 领取据点战斗奖励
                if (isWin)
                {
                    // A sweep always claims the stronghold's 3-star reward, while a normal win
                    // claims the reward for the star count it aimed at.
                    var star = battle.IsMopUp ? 3 : battle.TargetStar;
                    LegionWarStarConfig point = LegionWarStarConfigCategory.Instance.GetConfig(battle.PointId, star);
                    if (point != null)
                    {
                        role.GiveBonus(point.GetBonusInfos(), "军团战");
                    }

                    if (!battle.IsMopUp)
                    {
                        // Only normal wins count toward LegionWarWinTimes.
                        role.Legion.LegionWarWinTimes += 1;
                    }
                }
                else if(!battle.IsMopUp) // 失败给予参与奖
                {
                    // The star-0 config is the participation reward for a normal loss. A lost
                    // sweep gives nothing.
                    LegionWarStarConfig point = LegionWarStarConfigCategory.Instance.GetConfig(battle.PointId, 0);
                    if (point != null)
                    {
                        role.GiveBonus(point.GetBonusInfos(), "军团战");
                    }
                }
            }
        }

        /// <summary>
        /// 战斗结束后的通用操作
        /// </summary>
        static async ETTask<DData> AfterBattle(this LegionWarComponent self, Role role, DData args, LegionWarData battle)
        {
            // isWin and logDb are the values the handlers copied from the battle query result
            // before calling this.
            bool isWin = args.QueryBoolean("isWin");
            DData battleRecord = args.QueryData("logDb");

            // 重载军团数据，因为对战对象可能是玩家自己
            Legion legion = await LegionSystem.GetZoneLegionAsync(SingleComponent<LegionComponent>.Instance, role.Legion.Guid);
            // If the legion fails to load, the battle is dropped and FinishBattle never runs, so
            // there are no rewards or settlement.
            if (legion == null)
            {
                self.RemoveBattle(battle.ID);
                return ResponseUtil.CommonError("Legion_LoadFailed");
            }

            // 更新据点数据
            var point = legion.GetPoint(role.Guid);
            // Each settled attempt uses one of the role's attacks; the handlers reject a role once
            // this reaches 2.
            point.AtkPointTimes += 1;

            // 战斗发包
            await self.FinishBattle(role, isWin, battleRecord);

            // 返回响应数据
            return new DData("bonus", role.ExportBonus());
        }

        /// <summary>
        /// 发送日志到军团日志
        /// </summary>
        static void SendBattleLog(this LegionWarComponent self, Legion legion, LegionWarData battle, DData log)
        {
            // Nothing is recorded without a log or a legion.
            if (log == null || legion == null) return;
            string id = BattleRecordSystem.RecordLegionWar(SingleComponent<BattleRecordComponent>.Instance, legion.Guid, log);
            // The stored record id is linked to the battle in the legion's war log.
            legion.RecordWarLog(battle, id);
        }

        /// <summary>
        /// 战斗结算：此功能为战斗的原子操作，请勿嵌套调用
        /// </summary>
        static async ETTask BalanceBattle(this LegionWarComponent self, LegionWarData battle, DData battleRecord = null)
        {
            // 清理战斗缓存
            self.RemoveBattle(battle.ID);
            // The cache entry is removed first in every case. A battle without a record, or
            // outside the valid window, gives no score.
            if (battleRecord == null || battleRecord.Count <= 0)
            {
                return;
            }

            // 检查战斗是否有效
            if (!self.IsValid(battle.BeginTime))
            {
                // The validity check uses the battle's BeginTime, so a battle started during play
                // can settle after the stop node.
                return;
            }

            // 胜者不一定是防守方，如果没有胜利则是防守方胜利
            if (!battle.IsFinish)
            {
                // Only a battle not yet marked finished reaches this. It is settled as a defender
                // win at its begin time.
                battle.Winner = battle.Defender;
                battle.FinishTime = battle.BeginTime;
            }

            // Cross battles were set up through the zone, so their scoring is sent there instead
            // of applied to local legions.
            if (!battle.IsCross)
            {
                await self.BalanceNormal(battle, battleRecord);
            }
            else
            {
                await self.BalanceZone(battle, battleRecord);
            }
        }

        static async ETTask BalanceNormal(this LegionWarComponent self, LegionWarData battle, DData battleRecord = null)
        {
            Legion atk = LegionSystem.GetLegion(SingleComponent<LegionComponent>.Instance, battle.AttackLegion);
            Legion def = LegionSystem.GetLegion(SingleComponent<LegionComponent>.Instance, battle.DefendLegion);
            // Both legions must be on this server; otherwise the settlement is traced and skipped
            // without any score.
            if (atk == null || def == null)
            {
                self.Trace($"本服战斗结算失败，军团{battle.AttackLegion}-{battle.DefendLegion}不存在。");
                return;
            }

            LegionPoint atkPoint = atk.GetPoint(battle.Attacker); // 攻击者据点
            LegionPoint point = def.GetPoint(battle.Defender); // 防守者据点
            int score = 0;
            if (battle.Winner == battle.Attacker)
            {
                if (battle.IsMopUp)
                {
                    // A sweep win adds to the defender stronghold's MopUpTimes, which
                    // CMD_LEGIONWAR_MOP_UP caps at 5, and to the attacker legion's MopUpLevel. It
                    // is worth a fixed 5 personal points and does not change team score.
                    point.MopUpTimes += 1;
                    atk.LegionWar.MopUpLevel += 1;
                    score = 5;
                }
                else
                {
                    // A normal win adds the target stars to the stronghold; the handlers keep the
                    // total at 3 or below.
                    point.Star += battle.TargetStar;

                    LegionWarStarConfig starCfg = LegionWarStarConfigCategory.Instance.GetConfig(point.PointId, battle.TargetStar);
                    if (starCfg != null)
                    {
                        score = starCfg.Score;
                    }
                    // Team score grows by the star count, while the attacker's personal score
                    // takes the config Score. A 2-star win adds 2 to the team and starCfg.Score to
                    // the attacker.
                    self.AddTeamScore(atk, battle.TargetStar, battle.FinishTime);
                }
            }
            else
            {
                // A loss counts as a successful defence. Personal score is 1 for a lost sweep, or
                // the star-0 config Score for a normal attempt when that config exists.
                point.DefSuccessTimes += 1;
                score = 1;
                if (!battle.IsMopUp)
                {
                    LegionWarStarConfig starCfg = LegionWarStarConfigCategory.Instance.GetConfig(point.PointId, 0);
                    if (starCfg != null)
                    {
                        score = starCfg.Score;
                    }
                }
            }

            // The score always goes to the attacker's own stronghold, whether the attack won or
            // lost.
            atkPoint.Score += score;
            atkPoint.UpdateTime = DateMgr.Game.Now;

            // 战报推送
            if (battleRecord != null)
            {
                self.SendBattleLog(atk, battle, battleRecord);

                // Robot strongholds have no owning player, so only the attacker's legion records
                // the log.
                if (!battle.IsRobot) // 机器人不推送战报
                {
                    self.SendBattleLog(def, battle, battleRecord);
                }
            }
        }
        #endregion

        #region 战单

        /// <summary>
        /// 获取对手的所有据点状态：可能是跨服请求
        /// </summary>
        public static async ETTask<DData> CMD_LEGIONWAR_GET_ENEMY_POINTS(this LegionWarComponent self, Role role, DData args)
        {
            if (!role.Legion.IsJoin)
            {
                return ResponseUtil.CommonError("Legion_NotJoin");
            }

            if (self.IsCross())
            {
                // In cross mode the zone answers with the enemy strongholds through request 7323.
                return await Api.Legion.SendZone(7323, new DData("guid", role.Legion.Guid));
            }

            LegionWarTeam team = self.Data.GetTeam(role.Legion.Guid);
            if (team == null || string.IsNullOrEmpty(team.Enemy))
            {
                // A legion with no team, or with a bye, gets an empty success.
                return ResponseUtil.Success;
            }
            Legion enemy = LegionSystem.GetLegion(SingleComponent<LegionComponent>.Instance, team.Enemy);
            if (enemy == null)
            {
                return ResponseUtil.CommonError("Legion_NoExist");
            }
            LegionWarTeam teamTarget = self.Data.GetTeam(team.Enemy);
            if (teamTarget == null)
            {
                return ResponseUtil.CommonError("Data_Error");
            }
            DData result = new DData(6);
            var pointsDt = await enemy.GetPointsData();
            result.Set("points", pointsDt);
            result.Set("score", teamTarget.Score);
            result.Set("name", enemy.Name);
            result.Set("icon", enemy.Icon);
            result.Set("level", enemy.Level);
            // dist is this server's DistId, since on this path the enemy legion is local.
            result.Set("dist", App.DistId);
            return result;
        }

        /// <summary>
        /// 加载目标角色信息
        /// </summary>
        public static async ETTask<DData> CMD_LEGIONWAR_LOAD_OPPONENT(this LegionWarComponent self, Role role, DData args)
        {
            // 检查军团战业务状态
            if (!self.IsValid())
            {
                // Attacks are accepted only while IsValid holds for the current state, that is,
                // during play.
                return ResponseUtil.CommonError();
            }

            // 检查军团有效性
            if (!role.Legion.IsJoin)
            {
                return ResponseUtil.CommonError("Legion_NotJoin");
            }

            if (self.IsCross())
            {
                // In cross mode the checks move to the zone handler, which reloads the legion
                // through GetZoneLegionAsync.
                return await self.CMD_LEGIONWAR_LOAD_OPPONENT_ZONE(role, args);
            }

            // 检查目标据点：据点获取失败代表已经没有参与军团战
            LegionWarTeam team = self.Data.GetTeam(role.Legion.Guid);
            if (team == null)
            {
                return ResponseUtil.CommonError("Legion_War_No_Join");
            }

            // 检查报名和次数
            Legion legion = LegionSystem.GetLegion(SingleComponent<LegionComponent>.Instance, role.Legion.Guid);
            if (legion == null)
            {
                return ResponseUtil.CommonError("Legion_NoExist");
            }

            var rpoint = legion.GetPoint(role.Guid);
            if (rpoint == null)
            {
                return ResponseUtil.CommonError("Legion_War_No_Join");
            }
            // Each member has two attacks, counted up by AfterBattle.
            if (rpoint.AtkPointTimes >= 2)
            {
                return ResponseUtil.CommonError("Legion_War_Atk_No_Times");
            }

            // 检查备战状态和次数
            Legion enemy = LegionSystem.GetLegion(SingleComponent<LegionComponent>.Instance, team.Enemy);
            if (enemy == null)
            {
                return ResponseUtil.CommonError("Legion_NoExist");
            }

            LegionPoint point = enemy.GetPoint(args.QueryString("pointGuid"));
            // Strongholds above id 20 are rejected, matching the cap CreateRobotPoint keeps.
            if (point == null || point.PointId > 20)
            {
                return ResponseUtil.CommonError();
            }

            int star = args.QueryInt("star"); // 预期目标星级
            if (star <= 0)
            {
                return ResponseUtil.CommonError();
            }
            // Stars per stronghold max out at 3. With 2 already taken, a request for 2 is rejected
            // (4 > 3), while 1 is allowed.
            if (point.Star + star > 3)
            {
                return ResponseUtil.CommonError("Legion_War_No_Star");
            }

            // InBattle is a lock timestamp, and 0 when free. A stronghold locked within the last
            // 300 of game time is treated as busy.
            if (point.InBattle + 300 > DateMgr.Game.Now) // 战斗中
            {
                return ResponseUtil.CommonError("Legion_War_In_Battle");
            }

            // 战斗最终结算的种子
            long seed = IdGenerater.GenerateId();

            // 获取出战数据
            DData opponent;
            // Robot strongholds get generated opponent data, while member strongholds load their
            // owner's LegionWar team.
            if (point.IsRobot)
            {
                opponent = point.GetRandomRobot(TeamType.LegionWar);
            }
            else
            {
                opponent = await Api.Player.GetTeamAsync(point.Guid, TeamType.LegionWar);
            }
            // The opponent is registered with the player under the seed. This request does not
            // lock the stronghold or create a battle.
            role.Player.AddBattle(BattleType.LegionWar, seed, opponent);
            return new DData("seed", seed, "opponent", opponent);
        }

        public static async ETTask<DData> CMD_LEGIONWAR_STARTBATTLE(this LegionWarComponent self, Role role, DData args)
        {
            // 检查军团战业务状态
            if (!self.IsValid())
            {
                return ResponseUtil.CommonError();
            }

            // 检查军团有效性
            if (!role.Legion.IsJoin)
            {
                return ResponseUtil.CommonError("Legion_NotJoin");
            }

            // 跨服军团由跨服服务器处理战斗开始
            if (self.IsCross())
            {
                return await self.CMD_LEGIONWAR_STARTBATTLE_ZONE(role, args);
            }

            // 检查目标据点：据点获取失败代表已经没有参与军团战
            LegionWarTeam myTeam = self.Data.GetTeam(role.Legion.Guid);
            if (myTeam == null)
            {
                return ResponseUtil.CommonError("Legion_War_No_Join");
            }
            Legion myLegion = LegionSystem.GetLegion(SingleComponent<LegionComponent>.Instance, myTeam.Guid);
            if (myLegion == null)
            {
                return ResponseUtil.CommonError("Legion_NoExist");
            }
            LegionPoint myPoint = myLegion.GetPoint(role.Guid);
            if (myPoint == null)
            {
                return ResponseUtil.CommonError("Legion_War_No_Join");
            }
            // The same two-attack limit as the load step, checked again because time passes
            // between the two requests.
            if (myPoint.AtkPointTimes >= 2)
            {
                return ResponseUtil.CommonError("");
            }

            // 检查备战状态和次数
            Legion enemy = LegionSystem.GetLegion(SingleComponent<LegionComponent>.Instance, myTeam.Enemy);
            if (enemy == null)
            {
                return ResponseUtil.CommonError("Legion_NoExist");
            }
            string pointGuid = args.QueryString("pointGuid");
            LegionPoint point = enemy.GetPoint(pointGuid);
            if (point == null || point.PointId > 20)
            {
                return ResponseUtil.CommonError();
            }

            int star = args.QueryInt("star"); // 预期目标星级
            if (star <= 0)
            {
                return ResponseUtil.CommonError();
            }
            if (point.Star + star > 3)
            {
                return ResponseUtil.CommonError("Legion_War_No_Star");
            }

            if (point.InBattle + 300 > DateMgr.Game.Now) // 战斗中
            {
                return ResponseUtil.CommonError("Legion_War_In_Battle");
            }

            // Locks the stronghold for the battle query. Both the failure exit and the success
            // path below reset it to 0.
            point.InBattle = DateMgr.Game.Now;
            BattleType type = BattleType.LegionWar;
            Player player = role.Player;
            // The seed is taken from the player for this BattleType rather than generated here,
            // unlike the load and sweep handlers, which call IdGenerater.
            long seed = player.GetBattleSeed(type);
            // The battle is registered before the query, so a second start by the same role first
            // finishes this one with no reward.
            var battle = await self.BeginBattle(role, myLegion.Guid, point, star, seed, type, false);

            // 服务端战斗：查询战斗结果
            DData self3 = player.GetTeamDb(TeamType.LegionWar);
            // The server-side battle query receives the role's own LegionWar team and the
            // stronghold id.
            args.Set("team", self3);
            args.Set("pointId", point.PointId);

            DData result = await BattleHelper.QueryBattle(type, player, args, BattleCheckKind.Battle);
            if (!ErrType.IsSuccess(result))
            {
                // On a failed query, the lock and the cached battle are released and no attack is
                // counted.
                point.InBattle = 0L;
                self.RemoveBattle(battle.ID);
                return result;
            }

            DData resultDb = result.QueryData("resultDb");
            DData battleRecord = result.QueryData("logDb");
            player.RemoveBattle(type);

            // The win flag is read from the battle log (iswin) and passed to AfterBattle as isWin,
            // together with the log and the enemy legion.
            bool isWin = battleRecord.QueryBoolean("iswin");
            args.SetBoolean("isWin", isWin);
            args.SetData("logDb", battleRecord);
            args.SetString("eGuid", myTeam.Enemy);
            
            // AfterBattle counts the attack, settles the battle through FinishBattle and returns
            // the earned bonus.
            DData data = await self.AfterBattle(role, args, battle);
            data.Set("resultDb", resultDb);
            point.InBattle = 0L;
            role.AddTaskRecord(1101, 1);
            return data;
        }

        /// <summary>
        /// 扫荡：可能会在跨服进行
        /// </summary>
        public static async ETTask<DData> CMD_LEGIONWAR_MOP_UP(this LegionWarComponent self, Role role, DData args)
        {
            // 检查军团战业务状态
            if (!self.IsValid())
            {
                return ResponseUtil.CommonError();
            }

            // 检查军团有效性
            if (!role.Legion.IsJoin)
            {
                return ResponseUtil.CommonError("Legion_NotJoin");
            }

            // 跨服军团由跨服服务器处理战斗开始
            if (self.IsCross())
            {
                return await self.CMD_LEGIONWAR_MOP_UP_ZONE(role, args);
            }

            // 检查目标据点：据点获取失败代表已经没有参与军团战
            Legion rlegion = LegionSystem.GetLegion(SingleComponent<LegionComponent>.Instance, role.Legion.Guid);
            if (rlegion == null)
            {
                return ResponseUtil.CommonError("Legion_NoExist");
            }
            LegionWarTeam teamFrom = self.Data.GetTeam(role.Legion.Guid);
            if (teamFrom == null)
            {
                return ResponseUtil.CommonError("Legion_War_No_Join");
            }
            LegionPoint myPoint = rlegion.GetPoint(role.Guid);
            if (myPoint == null)
            {
                return ResponseUtil.CommonError("Legion_War_No_Join");
            }
            // A sweep also uses one of the role's two attacks.
            if (myPoint.AtkPointTimes >= 2)
            {
                return ResponseUtil.CommonError();
            }

            // 检查备战状态和次数
            Legion tlegion = LegionSystem.GetLegion(SingleComponent<LegionComponent>.Instance, teamFrom.Enemy);
            if (tlegion == null)
            {
                return ResponseUtil.CommonError("Legion_NoExist");
            }

            string pointGuid = args.QueryString("pointGuid");
            LegionPoint point = tlegion.GetPoint(pointGuid);
            if (point == null)
            {
                return ResponseUtil.CommonError();
            }
            // Sweeps need a fully starred stronghold (3 stars) and are limited to 5 per
            // stronghold.
            if (point.Star < 3 || point.MopUpTimes >= 5)
            {
                return ResponseUtil.CommonError();
            }

            if (point.InBattle + 300 > DateMgr.Game.Now) // 战斗中
            {
                return ResponseUtil.CommonError("Legion_War_In_Battle");
            }

            // 获取出战数据
            point.InBattle = DateMgr.Game.Now;
            // Unlike a normal start, the sweep generates its own seed and loads the opponent in
            // this same request.
            long seed = IdGenerater.GenerateId();
            DData opponent;
            if (point.IsRobot)
            {
                opponent = point.GetRandomRobot(TeamType.LegionWar);
            }
            else
            {
                opponent = await Api.Player.GetTeamAsync(point.Guid, TeamType.LegionWar);
            }
            role.Player.AddBattle(BattleType.LegionWar, seed, opponent);

            // 服务端战斗：查询战斗结果
            BattleType type = BattleType.LegionWar;
            Player player = role.Player;
            // Sweeps use target star 2, but FinishBattle rewards them at 3 stars and BalanceNormal
            // scores them as a sweep.
            var battle = await self.BeginBattle(role, rlegion.Guid, point, 2, seed, type, true);

            DData self3 = player.GetTeamDb(TeamType.LegionWar);
            args.Set("team", self3);
            args.Set("pointId", point.PointId);
            args.Set("star", 2);

            DData result = await BattleHelper.QueryBattle(type, player, args, BattleCheckKind.Battle);
            if (!ErrType.IsSuccess(result))
            {
                // The same release as the normal start: the lock is cleared and the cached battle
                // dropped when the query fails.
                point.InBattle = 0L;
                self.RemoveBattle(battle.ID);
                return result;
            }

            DData battleRecord = result.QueryData("logDb");
            player.RemoveBattle(type);

            bool isWin = battleRecord.QueryBoolean("iswin");
            args.SetBoolean("isWin", isWin);
            args.SetData("logDb", battleRecord);
            args.SetString("eGuid", teamFrom.Enemy);
            
            DData data = await self.AfterBattle(role, args, battle);
            data.Set("isWin", isWin);
            point.InBattle = 0L;
            role.AddTaskRecord(1101, 1);
            return data;
        }
        
        /// <summary>
        /// 获取军团战列表：跨服请求获取到玩家队伍所在的据点列表
        /// </summary>
        public static async ETTask<DData> CMD_LEGIONWAR_GET_BATTLE_LIST(this LegionWarComponent self, Role role, DData args)
        {
            if (!role.Legion.IsJoin)
            {
                return ResponseUtil.CommonError("Legion_NotJoin");
            }

            if (self.IsCross())
            {
                return await Api.Legion.SendZone(7321, new DData("guid", role.Legion.Guid));
            }

            // Only legions that joined today's war get a list.
            if (!self.Data.IsJoin(role.Legion.Guid))
            {
                return ResponseUtil.CommonError("Legion_War_No_Join");
            }

            // Returns the match list as built for the role's legion.
            return self.Data.Teams.GetMatchList(role.Legion.Guid);
        }
        #endregion

        #region 跨服战斗

        /// <summary>
        /// 开始战斗
        /// </summary>
        static ETTask<LegionWarData> BeginBattleZone(this LegionWarComponent self, Role role, string myLegion, int pointId, string defGuid, string defLegion, int targetStar, long seed, bool isRobot, BattleType type, bool isMopUp)
        {
            // Identical to the local BeginBattle except that the battle is flagged as cross, which
            // routes its settlement to BalanceZone.
            return self.BeginBattle(role, myLegion, pointId, defGuid, defLegion, targetStar, seed, isRobot, type, isMopUp, true);
        }

        /// <summary>
        /// 战斗结算
        /// </summary>
        static async ETTask BalanceZone(this LegionWarComponent self, LegionWarData battle, DData battleRecord = null)
        {
            // 跨服战斗结算
            DData args = new DData("data", battle, "log", battleRecord);
            // Cross settlement is handed to the zone with request 7322. A failure is only traced,
            // and the battle has already left the cache.
            DData br = await Api.Legion.SendZone(7322, args);
            if (!ErrType.IsSuccess(br))
            {
                self.Trace($"{battle.Attacker}({battle.AttackLegion})->{battle.Defender}({battle.DefendLegion}-{battle.IsRobot})" + $"结算失败：{br}");
            }
        }

        public static async ETTask<DData> CMD_LEGIONWAR_LOAD_OPPONENT_ZONE(this LegionWarComponent self, Role role, DData args)
        {
            Legion legion = await LegionSystem.GetZoneLegionAsync(SingleComponent<LegionComponent>.Instance, role.Legion.Guid);
            if (legion == null)
            {
                return ResponseUtil.CommonError("Legion_LoadFailed");
            }
            var point = legion.GetPoint(role.Guid);
            if (point == null)
            {
                return ResponseUtil.CommonError();
            }

            // The attack limit is checked against the legion reloaded through GetZoneLegionAsync.
            if (point.AtkPointTimes >= 2)
            {
                return ResponseUtil.CommonError("Legion_War_Atk_No_Times");
            }

            string pointGuid = args.QueryString("pointGuid");
            int star = args.QueryInt("star");
            if (star <= 0)
            {
                return ResponseUtil.CommonError();
            }
            DData sendArgs = new DData();
            sendArgs.Set("guid", role.Legion.Guid);
            sendArgs.Set("pointGuid", pointGuid);
            sendArgs.Set("star", star);
            // The zone checks and describes the target stronghold through request 7324; no lock
            // flag is sent here.
            DData br = await Api.Legion.SendZone(7324, sendArgs);
            if (!ErrType.IsSuccess(br))
            {
                return br;
            }

            long seed = IdGenerater.GenerateId();

            // 获取出战数据
            DData opponent;
            TeamType type = TeamType.LegionWar;
            // p4 in the zone reply marks a robot stronghold, and p2 is passed to GetRandomRobot
            // together with the stronghold Guid.
            if (br.QueryBoolean("p4"))
            {
                opponent = LegionExtension.GetRandomRobot(pointGuid, br.QueryLong("p2"), type);
            }
            else
            {
                opponent = await Api.Player.GetTeamAsync(pointGuid, type);
            }
            // As in the local load, the opponent is only registered under a new seed, with no lock
            // and no battle yet.
            role.Player.AddBattle(BattleType.LegionWar, seed, opponent);
            return new DData("seed", seed, "opponent", opponent);
        }

        public static async ETTask<DData> CMD_LEGIONWAR_STARTBATTLE_ZONE(this LegionWarComponent self, Role role, DData args)
        {
            // 设立据点战斗锁，并获取出战队伍数据
            Legion myLegion = await LegionSystem.GetZoneLegionAsync(SingleComponent<LegionComponent>.Instance, role.Legion.Guid);
            if (myLegion == null)
            {
                return ResponseUtil.CommonError("Legion_LoadFailed");
            }
            LegionPoint myPoint = myLegion.GetPoint(role.Guid);
            // A role with no stronghold, or with both attacks used, is rejected.
            if (myPoint == null || myPoint.AtkPointTimes >= 2)
            {
                return ResponseUtil.CommonError();
            }
            string pointGuid = args.QueryString("pointGuid");
            int targetStar = args.QueryInt("star");
            if (targetStar <= 0)
            {
                return ResponseUtil.CommonError();
            }
            DData sendArgs = new DData();
            sendArgs.Set("guid", role.Legion.Guid);
            sendArgs.Set("pointGuid", pointGuid);
            sendArgs.Set("star", targetStar);
            // lock asks the zone to lock the stronghold. Request 7325 releases it if the battle
            // query below fails.
            sendArgs.Set("lock", true);
            DData br = await Api.Legion.SendZone(7324, sendArgs);
            if (!ErrType.IsSuccess(br))
            {
                return br;
            }
            // p1 is the stronghold id and p10 the defending legion, the same keys used in the
            // stronghold dumps that CMD_CS2G_ZONE_LEGIONWAR_MATCH sends.
            bool isRobot = br.QueryBoolean("p4");
            int pointId = br.QueryInt("p1");
            string defLegion = br.QueryString("p10");

            // 战斗最终结算的种子
            BattleType battleType = BattleType.LegionWar;
            Player player = role.Player;
            // As in the local start, the seed comes from the player for this BattleType.
            long seed = player.GetBattleSeed(battleType);
            var battle = await self.BeginBattleZone(role, myLegion.Guid, pointId, pointGuid, defLegion, targetStar, seed, isRobot, battleType, false);

            // 服务端战斗：查询战斗结果
            DData opponent = player.GetTeamDb(TeamType.LegionWar);
            player.GetBattleEnemy(battleType);
            // Despite the variable name, this is the role's own LegionWar team, as in the local
            // handler.
            args.Set("team", opponent);
            args.Set("pointId", pointId);

            DData result = await BattleHelper.QueryBattle(battleType, player, args, BattleCheckKind.Battle);
            if (!ErrType.IsSuccess(result))
            {
                // 释放战斗锁
                Api.Legion.PostZone(7325, new DData("guid", myLegion.Guid, "pointGuid", pointGuid));

                // 本服战斗记录清除
                self.RemoveBattle(battle.ID);
                // Returns the query's failure after the zone lock and the local battle have been
                // released.
                return result;
            }
            DData resultDb = result.QueryData("resultDb");
            DData battleRecord = result.QueryData("logDb");
            player.RemoveBattle(battleType);

            // 战斗完成的后续操作
            bool isWin = battleRecord.QueryBoolean("iswin");
            args.SetBoolean("isWin", isWin);
            args.SetData("logDb", battleRecord);
            args.SetString("eGuid", defLegion);
            
            DData data = await self.AfterBattle(role, args, battle);
            data.Set("resultDb", resultDb);
            role.AddTaskRecord(1101, 1);
            return data;
        }

        /// <summary>
        /// 扫荡：可能会在跨服进行
        /// </summary>
        public static async ETTask<DData> CMD_LEGIONWAR_MOP_UP_ZONE(this LegionWarComponent self, Role role, DData args)
        {
            Legion legion = await LegionSystem.GetZoneLegionAsync(SingleComponent<LegionComponent>.Instance, role.Legion.Guid);
            if (legion == null)
            {
                return ResponseUtil.CommonError("Legion_LoadFailed");
            }

            // A missing stronghold counts as 2 used attacks and is rejected. The check stays local
            // because a sweep uses one of the role's attacks.
            if ((legion.GetPoint(role.Guid)?.AtkPointTimes ?? 2) >= 2) // 扫荡会占用次数，放在外面
            {
                return ResponseUtil.CommonError();
            }

            // 设立据点战斗锁，并获取出战队伍数据
            string pointGuid = args.QueryString("pointGuid");
            DData sendArgs = new DData();
            sendArgs.Set("guid", legion.Guid);
            sendArgs.Set("pointGuid", pointGuid);
            // m marks the zone request as a sweep, and no star is sent.
            sendArgs.Set("m", true);
            DData br = await Api.Legion.SendZone(7324, sendArgs);
            if (!ErrType.IsSuccess(br))
            {
                return br;
            }
            bool isRobot = br.QueryBoolean("p4");
            int pointId = br.QueryInt("p1");
            string defLegion = br.QueryString("p10");

            // 获取出战数据
            long seed = IdGenerater.GenerateId();
            DData opponent;
            TeamType teamType = TeamType.LegionWar;
            if (isRobot)
            {
                opponent = LegionExtension.GetRandomRobot(pointGuid, br.QueryLong("p2"), teamType);
            }
            else
            {
                opponent = await Api.Player.GetTeamAsync(pointGuid, teamType);
            }
            role.Player.AddBattle(BattleType.LegionWar, seed, opponent);

            // 服务端战斗：查询战斗结果
            BattleType battleType = BattleType.LegionWar;
            Player player = role.Player;
            // Sweeps start with target star 2 and the cross flag, as the local sweep does apart
            // from the flag.
            var battle = await self.BeginBattleZone(role, legion.Guid, pointId, pointGuid, defLegion, 2, seed, isRobot, battleType, true);

            opponent = player.GetTeamDb(TeamType.LegionWar);
            player.GetBattleEnemy(battleType);
            args.Set("team", opponent);
            args.Set("pointId", pointId);
            args.Set("star", 2);

            DData result = await BattleHelper.QueryBattle(battleType, player, args, BattleCheckKind.Battle);
            if (!ErrType.IsSuccess(result))
            {
                // 释放战斗锁
                Api.Legion.PostZone(7325, new DData("guid", role.Legion.Guid, "pointGuid", pointGuid));

                // On failure, the zone lock is released through 7325 and the local battle is
                // dropped.
                self.RemoveBattle(battle.ID);
                return result;
            }
            DData battleRecord = result.QueryData("logDb");
            player.RemoveBattle(battleType);

            bool isWin = battleRecord.QueryBoolean("iswin");
            args.SetBoolean("isWin", isWin);
            args.SetData("logDb", battleRecord);
            args.SetString("eGuid", defLegion);
            
            DData data = await self.AfterBattle(role, args, battle);
            data.Set("isWin", isWin);
            return data;
        }
        #endregion

        #region 原子功能

        /// <summary>
        /// 跨服报名：由跨服服务器发起
        /// </summary>
        public static async ETTask<DData> CMD_CS2G_ZONE_LEGIONWAR_MATCH(this LegionWarComponent self, DData args)
        {
            // Only a server in cross mode answers with teams; any other returns an empty success.
            if (!self.IsCross())
            {
                return ResponseUtil.Success;
            }

            long balanceTime = args.QueryLong("time");
            var legions = SingleComponent<LegionComponent>.Instance.Legions;
            if (legions.Count > 0)
            {
                DData teams = new DData();
                DData points = new DData();

                // 每个军团判断是否参加本场军团战
                foreach (KeyValuePair<string, Legion> kv in legions)
                {
                    var legion = kv.Value;
                    // isFirst is left false, so each member must have joined at least 86400
                    // earlier.
                    var data = self.TryJoinWar(legion, balanceTime); // 非第一天，假设不存在首次参赛的全新军团
                    if (data != null)
                    {
                        teams.Set(kv.Key, data);

                        // Every stronghold TryJoinWar just created is sent with its legion key
                        // under p10.
                        foreach (LegionPoint point in legion.Points.Values)
                        {
                            var trace = point.Dump(1);
                            trace.Set("p10", kv.Key);
                            points.Set(point.Guid, trace);
                        }
                    }
                }

                if (!self.Data.Scores.IsEmpty)
                {
                    // Local weekly scores are handed over once: they are included in this reply
                    // and then cleared, so a later call sends only newer scores.
                    DData self3 = new DData("teams", teams, "points", points, "scores", self.Data.Scores.Dump(0));
                    self.Data.Scores.Clear();
                    return self3;
                }
                return new DData("teams", teams, "points", points);
            }

            // Also reached in cross mode when the server has no legions, so no teams are sent.
            return ResponseUtil.Success;
        }

        /// <summary>
        /// 创建机器人据点
        /// </summary>
        public static async ETTask<DData> CMD_CS2G_ZONE_LEGIONWAR_MATCH_TEAM(this LegionWarComponent self, DData args)
        {
            // Ignored unless this server is in cross mode.
            if (!self.IsCross())
            {
                return ResponseUtil.Success;
            }

            // 该军团已无可报名队伍
            Legion legion = LegionSystem.GetLegion(SingleComponent<LegionComponent>.Instance, args.QueryString("s"));
            if (legion != null)
            {
                // The legion named by s is marked as having a bye.
                legion.LegionWar.Bye = true;
            }

            // 创建机器人据点
            Dictionary<string, int> robots = args.Query<Dictionary<string, int>>("data");
            // data maps legion keys to robot counts. Unknown legions are skipped.
            if (robots != null)
            {
                DData result = null;
                foreach (KeyValuePair<string, int> kv in robots)
                {
                    legion = LegionSystem.GetLegion(SingleComponent<LegionComponent>.Instance, kv.Key);
                    if (legion != null)
                    {
                        if (result == null) result = new DData();
                        // CreateRobotPoint caps each legion at 20 strongholds, and only the robots
                        // it actually creates are returned.
                        CreateRobotPoint(legion, kv.Value, result);
                    }
                }

                if (result != null)
                {
                    // Returns the new robot strongholds in the same p10-tagged shape used for
                    // matching.
                    return new DData("points", result);
                }
            }

            return ResponseUtil.Success;
        }

        /// <summary>
        /// 全跨服战斗进行结算：用于状态的跨服同步
        /// </summary>
        public static async ETTask<DData> CMD_CS2G_ZONE_LEGIONWAR_BALANCE(this LegionWarComponent self, DData args)
        {
            // Only a server in cross mode applies the daily results; others just acknowledge.
            if (self.IsCross())
            {
                long balanceTime = args.QueryLong("time");
                var guids = args.QueryStringList("guids");
                var states = args.QueryIntList("states");

                // guids and states are parallel lists, so states needs at least as many entries as
                // guids.
                int maxIndex = guids.Count;
                for (int i = 0; i < maxIndex; i++)
                {
                    Legion your = LegionSystem.GetLegion(SingleComponent<LegionComponent>.Instance, guids[i]);
                    if (your == null)
                    {
                        self.Trace($"跨服通知每日结算，军团({guids[i]}/{states[i]})不存在");
                        continue;
                    }

                    // 1 is a win, 2 a loss and 3 a bye. Any other state is ignored.
                    switch (states[i])
                    {
                        case 1: // 胜利
                            {
                                your.BalanceLegionWar(true, balanceTime);
                            }
                            break;
                        case 2: // 失败
                            {
                                your.BalanceLegionWar(false, balanceTime);
                            }
                            break;
                        case 3: // 轮空
                            {
                                your.BalanceLegionWarBye(balanceTime);
                            }
                            break;
                    }
                }

                self.Trace($"跨服通知每日结算，共{maxIndex}支军团队伍");
            }

            return ResponseUtil.Success;
        }

        /// <summary>
        /// 全跨服周排行进行结算：用于状态的跨服同步
        /// </summary>
        public static async ETTask<DData> CMD_CS2G_ZONE_LEGIONWAR_WEEK_BALANCE(this LegionWarComponent self, DData args)
        {
            if (self.IsCross())
            {
                long balanceTime = args.QueryLong("time");
                var list = args.QueryList<RankRecord>("list");
                foreach (RankRecord record in list)
                {
                    Legion legion = LegionSystem.GetLegion(SingleComponent<LegionComponent>.Instance, record.Guid);
                    if (legion == null)
                    {
                        self.Trace($"跨服通知每周结算，军团({record.Guid}/{record.Rank})不存在");
                        continue;
                    }

                    // Each legion on this server receives its weekly reward for its rank at the
                    // given time. Legions not found are traced and skipped.
                    legion.BalanceLegionWarWeekly(record.Rank, balanceTime);
                }

                self.Trace($"跨服通知每周结算，共{list.Count}支军团队伍");
            }

            return ResponseUtil.Success;
        }

        /// <summary>
        /// 本服战斗结算
        /// </summary>
        public static async ETTask<DData> CMD_CS2G_ZONE_LEGIONWAR_BATTLE_BALANCE(this LegionWarComponent self, DData args)
        {
            // Applies a cross battle's result to a legion on this server, given its key.
            Legion legion = LegionSystem.GetLegion(SingleComponent<LegionComponent>.Instance, args.QueryString("legion"));
            if (legion == null)
            {
                return ResponseUtil.CommonError("Legion_NoExist");
            }

            // A positive level adds to MopUpLevel, and star is added to the legion's war score as
            // sent.
            int level = args.QueryInt("level"); // 扫荡等级
            if (level > 0)
            {
                legion.LegionWar.MopUpLevel += level;
            }

            legion.LegionWar.AddScore(args.QueryInt("star"));

            var battle = args.Query<LegionWarData>("data");
            var point = legion.GetPoint(args.QueryString("role"));
            if (point != null)
            {
                int score = args.QueryInt("score");
                // Personal score and UpdateTime change only for a positive score, and the time
                // used is the battle's FinishTime rather than now.
                if (score > 0)
                {
                    point.Score += score;
                    point.UpdateTime = battle.FinishTime;
                }
            }

            var log = args.QueryData("log");
            // The log is recorded for this legion only when both the log and the legion are
            // present.
            self.SendBattleLog(legion, battle, log);
            return ResponseUtil.Success;
        }

        /// <summary>
        /// 本服战斗日志接收
        /// </summary>
        public static async ETTask MSG_CS2G_ZONE_LEGIONWAR_BATTLE_DEFEND(this LegionWarComponent self, DData args)
        {
            Legion legion = LegionSystem.GetLegion(SingleComponent<LegionComponent>.Instance, args.QueryString("legion"));
            if (legion == null)
            {
                return;
            }

            var dt = args.QueryData("point");
            if (dt != null)
            {
                // The stronghold is refreshed from the zone's data only if it exists locally. The
                // log is recorded either way.
                legion.GetPoint(args.QueryString("role"))?.Refresh(dt);
            }
            
            // 同步日志
            self.SendBattleLog(legion, args.Query<LegionWarData>("data"), args.QueryData("log"));
        }

        /// <summary>
        /// 跨服积分变动推送
        /// </summary>
        public static async ETTask MSG_CS2G_ZONE_LEGIONWAR_TEAM_SCORE(this LegionWarComponent self, DData args)
        {
            Legion legion = LegionSystem.GetLegion(SingleComponent<LegionComponent>.Instance, args.QueryString("legion"));
            if (legion == null)
            {
                return;
            }

            var score = args.QueryInt("star");
            // Only the legion's war score changes; neither the local team nor the ranking is
            // touched.
            legion.LegionWar.AddScore(score);
        }

        /// <summary>
        /// 跨服重置
        /// </summary>
        public static async ETTask MSG_CS2G_ZONE_LEGIONWAR_RESET(this LegionWarComponent self, DData args)
        {
            // A server not yet in cross mode ignores a zone reset.
            if (!self.IsCross())
            {
                Log.EventRed("本服未开启跨服军团战，跳过跨服军团战已重置！！");
                return;
            }

            // ResetLocal drops the local ranking, clears Profile, scores and teams, resets each
            // legion and recreates the timer. The legion pass below then runs TryResetLegionWar
            // again.
            self.ResetLocal();
            // 重置报名数量
            foreach (Legion legion in SingleComponent<LegionComponent>.Instance.Legions.Values)
            {
                legion.TryResetLegionWar(); // 重置个数
            }
            Log.EventRed("跨服军团战已重置！！");
        }
        #endregion
    }
}
