/*
 * Runs a zone-wide legion war across merged servers, stepped by a chain timer whose state encodes
 * either a round marker or a day plus a step. OnTimer sends each state to its handler and then
 * saves the timer's state into Data.Profile. Matching gathers teams, points and scores from every
 * game dist, scores and pairs the teams, and sends member-gap and robot data back to the dists.
 * Battle requests check and lock a point, then settle stars and scores and notify both legions'
 * dists. Daily and weekly balances group legions by the app id taken from each guid and notify
 * each game server in parallel.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ETModel;

namespace ETHotfix
{
    /// <summary>
    /// 合服之后，战区需要统一调度军团战的各个阶段
    /// </summary>
    public static partial class ZoneLegionWarComponentSystem
    {
        #region 生命周期方法

        /// <summary>
        /// 战前流程和生命周期
        /// </summary>
        /// <param name="self"></param>
        public static async ETTask Init(this ZoneLegionWarComponent self)
        {
            // Data must exist before Ready, because CreateTimer reads Data.Profile to restart the
            // timer, so Init has to finish first.
            self.Data = await GameplayDomain.Create<ZoneLegionWar>();
        }

        public static async ETTask Unload(this ZoneLegionWarComponent self)
        {
            // The timer is nulled after disposal so that the null-conditional SetHandler in Load
            // does nothing until Ready builds a new one.
            self.Timer?.Dispose();
            self.Timer = null;
        }

        public static void Ready(this ZoneLegionWarComponent self)
        {
            self.CreateTimer();
        }

        public static void Load(this ZoneLegionWarComponent self)
        {
            // Rebinds the handler on the existing timer without restarting it, so the current
            // state is kept; when no timer exists yet this is a no-op.
            self.Timer?.SetHandler(self.OnTimer);
        }

        private static void CreateTimer(this ZoneLegionWarComponent self)
        {
            // Disposing the previous timer first keeps a single timer driving the states; Reset
            // also relies on this when it rebuilds the timer.
            self.Timer?.Dispose();
            self.Timer = LegionWarConfig.CreateZoneTimer();
            // Starting from the persisted Version and State lets a restarted process resume the
            // schedule where the profile left it, not from the beginning.
            self.Timer.SetHandler(self.OnTimer).Start(self.Data.Profile.Version, self.Data.Profile.State);
        }

        public static async ETTask MergeAsync(this ZoneLegionWarComponent self, CrossServerConfig target, IList<CrossServerConfig> sources)
        {
            Log.EventBlue($"战区 [{target.Id}] 开始执行 [军团战] 合并操作");

            // 合服仅合并积分排行，时间过后不要再合并其他数据，任务处理会有不尽如人意的地方
            string[] objectKeys = null;
            // If the day encoded in the timer state is not today's game weekday, or today's step
            // value is 5 or more, only the "p2" object key is requested; otherwise objectKeys
            // stays null and is passed through as is.
            if (LegionWarState.GetDay(self.Timer.State) != DateMgr.Game.GetDayOfWeek())
            {
                objectKeys = new string[] { "p2" };
                Log.EventBlue("[军团战] 今天为非活动日，仅合并积分");
            }
            else if (LegionWarState.GetDayStep(self.Timer.State) >= 5)
            {
                objectKeys = new string[] { "p2" };
                Log.EventBlue("[军团战] 本轮已结算，仅合并积分");
            }

            // Each source is merged into self.Data in turn; a source that returns null is logged
            // and skipped, so the merge continues with the remaining sources instead of stopping.
            foreach (CrossServerConfig source in sources)
            {
                DData data = await SingleComponent<GameplayComponent>.Instance.GetDomainAsync(source, nameof(ZoneLegionWar), objectKeys);

                if (data != null)
                {
                    self.Data.Refresh(data, true);
                }
                else
                {
                    Log.EventRed($"[军团战] 从战区 [{source.Id}] 合并数据失败");
                }
            }

            // The cache is rebuilt once, after every source has been applied, not after each
            // refresh.
            self.Data.RefreshCache();
        }

        private static async ETTask OnTimer(this ZoneLegionWarComponent self, ChainTimer timer)
        {
            // The handler is chosen from self.Timer's state, while the result stored at the end
            // comes from the timer argument after the awaited handler has finished.
            int state = self.Timer.State;
            switch (state)
            {
                case LegionWarState.Begin:
                    self.OnBegin(timer);
                    break;
                case LegionWarState.Finish:
                    await self.OnFinish(timer);
                    break;
                case LegionWarState.Null:
                    break;
                default:
                    // Per-day states pack a day and a step; GetDay and GetDayStep unpack them, and
                    // a step that matches no case does nothing.
                    int day = LegionWarState.GetDay(state);
                    switch (LegionWarState.GetDayStep(state))
                    {
                        case LegionWarState.Match:
                            await self.OnMatch(timer, day);
                            break;
                        case LegionWarState.Prepare:
                            self.OnPrepare(timer, day);
                            break;
                        case LegionWarState.WarPlay:
                            self.OnWarPlay(timer, day);
                            break;
                        case LegionWarState.WarStop:
                            self.OnWarStop(timer, day);
                            break;
                        case LegionWarState.Balance:
                            await self.OnBalance(timer, day);
                            break;
                    }
                    break;
            }
            self.Data.Profile.State = timer.State;
        }

        private static void OnBegin(this ZoneLegionWarComponent self, ChainTimer timer)
        {
            // 新的一轮开始
            LegionWarProfile profile = self.Data.Profile;
            // Version takes the round's StartTime, which CreateTimer later feeds back into Start;
            // the rank calls elsewhere key the round on Timer.StartTime.
            profile.Version = timer.StartTime;
            profile.State = timer.State;
            // Weekly scores reset only here, at the start of a round; teams and points reset on
            // every match day instead.
            self.Data.Scores.Clear();

            self.Trace($"周起点{timer.GetNodeTimeDesc()}开始新的赛程");
        }

        private static async ETTask OnMatch(this ZoneLegionWarComponent self, ChainTimer timer, int day)
        {
            self.Trace($"第{day}天{timer.GetNodeTimeDesc()}开启匹配");
            // Teams and points are cleared before the skip check, so a skipped match day leaves no
            // teams, TeamCount logs 0, and that day's balance finds nothing to settle.
            self.Data.Teams.Clear();
            self.Data.Points.Clear();

            if (!Api.Zone.IsWorking() || Api.Zone.IsMerging(timer.GetNodeTime()))
            {
                self.Trace($"第{day}天{timer.GetNodeTimeDesc()}跳过匹配");
                return;
            }
            // Sends the time of the same day's Balance state, rebuilt from the day number and the
            // Balance step.
            long time = timer.GetStateTime(LegionWarState.GetDayState(day, LegionWarState.Balance));
            DData args = new DData("time", time);

            // Each dist's reply carries its own teams, points and scores, and AddWarTeam merges
            // them into the zone's data.
            Dictionary<int, DData> datas = await Api.Legion.SendZoneDists(ZoneLegionWarOpcode.CS2G_ZONE_LEGIONWAR_MATCH_SYNC_DAY, args);

            foreach (DData data in datas.Values)
            {
                self.AddWarTeam(data.QueryData("teams"), data.QueryData("points"), data.QueryData("scores"));
            }

            // 匹配计算
            self.CalcTeamMatchScore();

            self.Data.Teams.RefreshMatch();
            List<LegionWarTeam> teams = self.Data.Teams.MatchList;
            if (teams.Count > 0)
            {
                LegionWarTeam robot = null;
                Dictionary<string, int> robotWards = null;
                int mc = teams.Count;
                // With an odd count the last team has no opponent. For 5 teams, mc becomes 4,
                // pairs are (0,1) and (2,3), and teams[4] gets an empty enemy, which
                // DoBalanceAsync treats as a robot fight.
                if ((mc & 1) != 0)
                {
                    // 单数个的时候，最后的队伍是随机机器人
                    mc -= 1;
                    robot = teams[mc]; // 最后一个
                    robot.SetEnemy(string.Empty);
                }
                for (int i = 0; i < mc; i += 2)
                {
                    LegionWarTeam team1 = teams[i];
                    LegionWarTeam team2 = teams[i + 1];
                    team1.SetEnemy(team2.Guid);
                    team2.SetEnemy(team1.Guid);

                    // When the member counts differ, the smaller team gets an entry of min(larger,
                    // 20) minus smaller. For 12 against 30 that is 20 - 12 = 8; for 25 against 30
                    // it is 20 - 25 = -5, so no entry is made. Equal counts are skipped.
                    int mc1 = team1.MemberCount;
                    int mc2 = team2.MemberCount;
                    if (mc1 != mc2)
                    {
                        if (mc1 < mc2)
                        {
                            int boss = System.Math.Min(mc2, 20) - mc1;
                            if (boss > 0)
                            {
                                if (robotWards == null)
                                {
                                    robotWards = new Dictionary<string, int>();
                                }
                                robotWards[team1.Guid] = boss;
                            }
                        }
                        else
                        {
                            int boss = System.Math.Min(mc1, 20) - mc2;
                            if (boss > 0)
                            {
                                if (robotWards == null)
                                {
                                    robotWards = new Dictionary<string, int>();
                                }
                                robotWards[team2.Guid] = boss;
                            }
                        }
                    }

                }

                // When any gap entry exists, one broadcast carries the whole map and the robot
                // team's guid under "s" (null when the count was even). Points returned in
                // successful replies are merged.
                if (robotWards != null)
                {
                    // 有机器人护盾的需要同步过去
                    Dictionary<int, DData> responses  = await Api.Legion.SendZoneDists(ZoneLegionWarOpcode.CS2G_ZONE_LEGIONWAR_ROBOT_POINT_SYNC, new DData("data", robotWards, "s", robot?.Guid));
                    if (responses != null)
                    {
                        foreach ((int _, DData response) in responses)
                        {
                            // Replies that are not successful are ignored, so their points are
                            // never merged.
                            if (response.IsSuccess())
                            {
                                DData points = response.QueryData("points");
                                if (points != null && points.Count > 0)
                                {
                                    self.Data.Points.Refresh(points);
                                }
                            }
                        }
                    }
                }
                else if (robot != null)
                {
                    // 单独同步一只队伍
                    await Api.Legion.SendZoneDist(robot.Dist, ZoneLegionWarOpcode.CS2G_ZONE_LEGIONWAR_ROBOT_POINT_SYNC, new DData("s", robot.Guid));
                }
            }

            // Runs on every non-skipped path, including when no teams came back.
            self.Data.Points.RefreshLegions();
        }

        /// <summary>
        /// Points are applied only alongside a non-empty team set. Scores are applied on their own,
        /// and each one is also written into the round's rank, keyed by Timer.StartTime and stamped
        /// with the current game time.
        /// </summary>
        private static void AddWarTeam(this ZoneLegionWarComponent self, DData teams, DData points, DData scores)
        {
            if (teams != null && teams.Count > 0)
            {
                self.Data.Teams.Refresh(teams);
                if (points != null)
                {
                    self.Data.Points.Refresh(points);
                }
            }

            if (scores != null && scores.Count > 0)
            {
                self.Data.Scores.Refresh(scores, true);
                int time = DateMgr.Game.Now;
                foreach (string item in scores.Keys)
                {
                    Api.Rank.TryInsert(RankTypeId.LegionWar, item, scores.QueryInt(item, 0), self.Timer.StartTime, time);
                }
            }
        }


        private static void OnPrepare(this ZoneLegionWarComponent self, ChainTimer timer, int day)
        {
            self.Trace($"第{day}天{timer.GetNodeTimeDesc()}进入备战，共{self.Data.TeamCount}支队伍");
        }
        
        private static void OnWarPlay(this ZoneLegionWarComponent self, ChainTimer timer, int day)
        {
            self.Trace($"第{day}天{timer.GetNodeTimeDesc()}开始对抗战，共{self.Data.TeamCount}支队伍");
        }

        private static void OnWarStop(this ZoneLegionWarComponent self, ChainTimer timer, int day)
        {
            self.Trace($"第{day}天{timer.GetNodeTimeDesc()}结束对抗战，共{self.Data.TeamCount}支队伍");
        }

        private static async ETTask OnBalance(this ZoneLegionWarComponent self, ChainTimer timer, int day)
        {
            self.Trace($"第{day}天{timer.GetNodeTimeDesc()}进行结算，共{self.Data.TeamCount}支队伍");

            // While the zone is not working the day's settlement does not run, and nothing here
            // retries it later.
            if (Api.Zone.IsWorking())
            {
                // 对队伍进行结算
                await self.TryBalance(timer.GetNodeTime());
            }
        }

        private static async ETTask OnFinish(this ZoneLegionWarComponent self, ChainTimer timer)
        {
            self.Trace($"周结算点{timer.GetNodeTimeDesc()}开始结算{timer.StartTimeDesc}排行");

            if (Api.Zone.IsWorking())
            {
                // Reads the LegionWar rank records keyed by this round's start time, with
                // arguments 1 and 16; DoWeeklyBalanceAsync does nothing when the result is null.
                RankRecord[] datas = await Api.Rank.QueryRecordsAsync(RankTypeId.LegionWar, 1, 16, timer.StartTime);
                await self.DoWeeklyBalanceAsync(datas, timer.GetNodeTime());

                // The count falls back to 0 when the query returned null.
                self.Trace($"周结算点{timer.GetNodeTimeDesc()}完成结算{timer.StartTimeDesc}排行，共{datas?.Length ?? 0}个军团");
            }
        }

        private static void Trace(this ZoneLegionWarComponent self, string message)
        {
            Log.Event("ZoneLegionWar", message);
        }

        #endregion

        /// <summary>
        /// 向全服进行结算
        /// </summary>
        /// <param name="self"></param>
        /// <param name="time"></param>
        public static ETTask TryBalance(this ZoneLegionWarComponent self, long time)
        {
            // A target of 0 means every game server. In this mode EachLegion filters nothing, and
            // teams without an opponent get +10 score.
            return self.DoBalanceAsync(time, 0);
        }
        
        /// <summary>
        /// 指定game服进行结算
        /// </summary>
        /// <param name="self"></param>
        /// <param name="time"></param>
        public static async ETTask TryBalance(this ZoneLegionWarComponent self, long time, int distId)
        {
            // GetDist turns the dist id into a config, and config.Id becomes the app id compared
            // against each legion guid.
            GameServerConfig config = GameServerConfigCategory.Instance.GetDist(distId);
            if (config == null)
            {
                Log.Error($"{nameof(ZoneLegionWarComponent)}.{nameof(TryBalance)} not find dist({distId}).");
                return;
            }
            await self.DoBalanceAsync(time, config.Id);
        }

        private static async ETTask DoBalanceAsync(this ZoneLegionWarComponent self, long time, int target)
        {
            LegionWarTeamContainer teams = self.Data.Teams;
            // MatchList is rebuilt first, then consumed by removing entries, so each pair is
            // settled once.
            teams.RefreshMatch();
            List<LegionWarTeam> match = teams.MatchList;
            if (match.Count > 0)
            {
                Dictionary<int, List<string>> guids = new Dictionary<int, List<string>>();
                Dictionary<int, List<int>> states = new Dictionary<int, List<int>>();

                while (match.Count > 0)
                {
                    // Takes the head of the list; its enemy is removed from the list further down
                    // so the pair is not processed a second time.
                    LegionWarTeam team1 = match[0];
                    match.RemoveAt(0);
                    // State codes sent to game servers are 1 for a win, 2 for a loss and 3 for a
                    // robot opponent. The +10 score applies only to whole-zone settlements, but
                    // the state is sent in both modes.
                    if (string.IsNullOrEmpty(team1.Enemy))
                    {
                        // 没有对手的队伍对战机器人，仅在全战区结算时加分
                        if (target == 0)
                        {
                            self.AddTeamScore(team1, 10, time, notify: true);
                        }
                        EachLegion(guids, states, team1.Guid, 3, target);
                        continue;
                    }

                    LegionWarTeam team2 = teams.GetTeam(team1.Enemy);
                    // If the enemy guid is not found, team1 is dropped without any state being
                    // sent, and the loop continues.
                    if (team2 == null)
                    {
                        Log.Error("ZoneLegionWar找不到 " + team1.Enemy + " 军团");
                        continue;
                    }
                    match.Remove(team2);
                    bool win1 = false;
                    bool win2 = false;
                    // Higher score wins, and an equal score goes to the lower Time. For 6 against
                    // 6 with Time 100 against 120, team1 wins. If both scores are 0, both flags
                    // stay false and both teams get state 2.
                    if (team1.Score != 0 || team2.Score != 0)
                    {
                        // 积分相同时比较时间，先达到者胜
                        win1 = team1.Score == team2.Score ? team1.Time < team2.Time : team1.Score > team2.Score;
                        win2 = !win1;
                    }
                    

                    EachLegion(guids, states, team1.Guid, win1 ? 1 : 2, target);
                    EachLegion(guids, states, team2.Guid, win2 ? 1 : 2, target);
                }

                // guids and states are parallel lists per app id, so index i of states belongs to
                // index i of guids.
                if (guids.Count > 0)
                {
                    // 进行分区结算
                    using (MultiTask task = MultiTask.Create())
                    {
                        foreach (int appId in guids.Keys)
                        {
                            // Sends one request per game server and runs them together; a failure
                            // is only traced and does not affect the other servers.
                            task.Add(self.SendBalanceAsync(appId, guids[appId], states[appId], time));
                        }
                        await task.Run();
                    }
                }
            }
        }

        private static async ETTask SendBalanceAsync(this ZoneLegionWarComponent self, int appId, List<string> guids, List<int> states, long time)
        {
            // Get resolves by app id, unlike GetDist in TryBalance, because the key here is the
            // app id taken from the guids.
            GameServerConfig config = GameServerConfigCategory.Instance.Get(appId);
            if (config == null)
            {
                Log.Error($"{nameof(ZoneLegionWarComponent)}.{nameof(SendBalanceAsync)} not find dist({appId}).");
                return;
            }

            self.Trace($"开始通知({config.DistId}/{config.Name})进行结算，共{guids.Count}支队伍");

            DData args = new DData("guids", guids, "states", states, "time", time);
            DData response = await InnerCommand.Send(config.InnerIPPort, ZoneLegionWarOpcode.CS2G_ZONE_LEGIONWAR_BALANCE, args);
            if (!response.IsSuccess())
            {
                self.Trace($"通知({config.DistId}/{config.Name})进行结算失败：{response}，发送参数{args}");
            }
            else
            {
                self.Trace($"通知({config.DistId}/{config.Name})进行结算成功");
            }
        }

        /// <summary>
        /// 指定game服进行结算
        /// </summary>
        /// <param name="self"></param>
        /// <param name="time"></param>
        public static async ETTask TryWeeklyBalance(this ZoneLegionWarComponent self, long rankDate, long time, int distId)
        {
            // rankDate chooses which round's rank is read, while time is passed on to the game
            // server separately.
            GameServerConfig config = GameServerConfigCategory.Instance.GetDist(distId);
            if (config == null)
            {
                Log.Error($"{nameof(ZoneLegionWarComponent)}.{nameof(TryWeeklyBalance)} not find dist({distId}).");
                return;
            }
            RankRecord[] records = await Api.Rank.QueryRecordsAsync(RankTypeId.LegionWar, 1, 16, rankDate);
            await self.DoWeeklyBalanceAsync(records, time, config.Id);
        }

        private static async ETTask DoWeeklyBalanceAsync(this ZoneLegionWarComponent self, RankRecord[] records, long time, int target = 0)
        {
            if (records != null)
            {
                // Records are grouped by the app id of each record's guid; target, when above 0,
                // keeps only that server's records.
                Dictionary<int, List<RankRecord>> result = new Dictionary<int, List<RankRecord>>();
                foreach (RankRecord record in records)
                {
                    EachRecord(result, record, target);
                }
                if (result.Count > 0)
                {
                    using (MultiTask task = MultiTask.Create())
                    {
                        foreach (var item in result)
                        {
                            task.Add(self.SendWeeklyBalanceAsync(item.Key, item.Value, time));
                        }
                        await task.Run();
                    }
                }
            }
        }

        private static async ETTask SendWeeklyBalanceAsync(this ZoneLegionWarComponent self, int appId, List<RankRecord> list, long time)
        {
            GameServerConfig config = GameServerConfigCategory.Instance.Get(appId);
            if (config == null)
            {
                Log.Error($"{nameof(ZoneLegionWarComponent)}.{nameof(SendWeeklyBalanceAsync)} not find dist({appId}).");
                return;
            }
            self.Trace($"开始通知({config.DistId}/{config.Name})进行每周结算，共{list.Count}支队伍");

            DData args = new DData("list", list, "time", time);
            DData response = await InnerCommand.Send(config.InnerIPPort, ZoneLegionWarOpcode.CS2G_ZONE_LEGIONWAR_WEEKLY_BALANCE, args);
            if (!response.IsSuccess())
            {
                self.Trace($"通知({config.DistId}/{config.Name})进行每周结算失败：{response}");
            }
            else
            {
                self.Trace($"通知({config.DistId}/{config.Name})进行每周结算成功");
            }
        }

        public static void Reset(this ZoneLegionWarComponent self)
        {
            // The rank is dropped under the current StartTime before the profile is cleared and
            // CreateTimer restarts from the cleared Version and State.
            Api.Rank.Drop(RankTypeId.LegionWar, self.Timer.StartTime);
            self.Data.Profile.Clear();
            self.Data.Scores.Clear();
            self.Data.Teams.Clear();
            self.Data.Points.Clear();
            // The reset is posted to every dist without awaiting any reply.
            Api.Legion.PostZoneDists(ZoneLegionWarOpcode.CS2G_ZONE_LEGIONWAR_RESET, DData.Empty);
            self.CreateTimer();
        }

        /// <summary>
        /// Reads the stored profile state, which OnTimer updates after each step; the battle check
        /// and the battle-error unlock both require this phase.
        /// </summary>
        public static bool IsValid(this ZoneLegionWarComponent self)
        {
            // 军团战阶段
            return LegionWarState.IsWarPlay(self.Data.Profile.State);
        }

        /// <summary>
        /// A time of 0 is replaced with the current game time. The team's own Score and Time, used
        /// for tie-breaking in DoBalanceAsync, are updated together with the cumulative weekly
        /// score.
        /// </summary>
        private static void AddTeamScore(this ZoneLegionWarComponent self, LegionWarTeam team, int score, long time = 0L, bool notify = false)
        {
            if (time == 0L)
            {
                time = DateMgr.Game.Now;
            }
            team.AddScore(score, time);

            int now = self.Data.Scores.AddScore(team.Guid, score);
            // The rank gets the accumulated total from Scores, not the increment.
            Api.Rank.TryInsert(RankTypeId.LegionWar, team.Guid, now, self.Timer.StartTime, time);

            if (notify)
            {
                // The notification carries only the increment under "star", not the new total.
                Api.Legion.PostZoneDist(team.Dist, ZoneLegionWarOpcode.CS2G_ZONE_LEGIONWAR_REFRESH_SCORE, new DData("legion", team.Guid, "star", score));
            }
        }

        #region 军团战针对客户端请求进行处理

        /// <summary>
        /// Returns the enemy team's score, its display info and its points, each point enriched
        /// with figure data for real players.
        /// </summary>
        public static async ETTask<DData> CMD_G2CS_ZONE_LEGIONWAR_GET_ENEMY_POINTS(this ZoneLegionWarComponent self, DData args)
        {
            LegionWarTeam team = self.GetTeam(args.QueryString("guid"));

            // A missing team or an empty enemy, as with a robot opponent, returns plain success
            // with no payload.
            if (team == null || string.IsNullOrEmpty(team.Enemy))
            {
                return ResponseUtil.Success;
            }

            LegionWarTeam enemyTeam = self.GetTeam(team.Enemy);
            if (enemyTeam == null)
            {
                return ResponseUtil.CommonError("Data_Error");
            }

            //获取这个团队拥有的PoitId (1-20)
            List<LegionWarPoint> points = self.GetLegionPoints(enemyTeam.Guid);
            if (points == null)
            {
                return ResponseUtil.CommonError("Data_Error");
            }

            DData result = new DData(6);

            result.Set("score", enemyTeam.Score);

            // Live figure data is used when available; otherwise the values cached on the team are
            // returned.
            DData figure = Api.Legion.GetFigure(enemyTeam.Guid);
            if (figure != null)
            {
                result.Set("name", figure.Query("name"));
                result.Set("icon", figure.Query("icon"));
                result.Set("dist", figure.Query("dist"));
                result.Set("level", figure.QueryInt("level", 1));
            }
            else
            {
                result.Set("name", enemyTeam.Name);
                result.Set("icon", enemyTeam.Icon);
                result.Set("dist", enemyTeam.Dist);
                result.Set("level", enemyTeam.Level);
            }

            List<string> merges = null;
            DData dataList = new DData(points.Count);
            foreach (LegionWarPoint point in points)
            {
                DData pointData = point.Dump(4);
                // Only points that are not robots have their guids collected for figure lookup;
                // robot points keep their dumped data alone.
                if (!point.IsRobot)
                {
                    if (merges == null)
                    {
                        merges = new List<string>();
                    }
                    merges.Add(point.Guid);
                }
                dataList.Set(point.Guid, pointData);
            }
            if (merges != null)
            {
                // The callback's key is a point guid, matching the key under which each entry was
                // set in dataList, and the fields are written straight into that entry.
                await Api.Figure.ResolveAsync(merges, (data, key, info) =>
                {
                    DData pointData = data.QueryData(key);
                    pointData.Set("n", info.Query("n"));//name
                    pointData.Set("ic", info.Query("ic"));//polity
                    pointData.Set("hf", info.Query("hf"));//headFrame
                    pointData.Set("lv", info.Query("lv"));//level
                }, dataList);
            }
            result.Set("points", dataList);
            return result;
        }

        public static async ETTask<DData> CMD_G2CS_ZONE_LEGIONWAR_BATTLE_CHECK(this ZoneLegionWarComponent self, DData args)
        {
            // Checks are only accepted during the war-play phase, and only for a team whose enemy
            // has joined.
            if (!self.IsValid())
            {
                return ResponseUtil.CommonError();
            }
            LegionWarTeam team = self.GetTeam(args.QueryString("guid"));
            if (team == null || !self.Data.IsJoin(team.Enemy))
            {
                return ResponseUtil.CommonError();
            }
            string pointGuid = args.QueryString("pointGuid");
            int star = args.QueryInt("star");
            bool mopup = args.QueryBoolean("m", false);
            bool isLock = args.QueryBoolean("lock", false);

            LegionWarPoint point = self.GetPoint(pointGuid);
            // PointIds above 20 are rejected outright.
            if (point == null || point.PointId > 20)
            {
                return ResponseUtil.CommonError();
            }
            // A point stays locked for 300 units of game time. With InBattle 1000 it is refused
            // while Now is under 1300; at Now 1300, 1300 > 1300 is false, so the check passes.
            if (point.InBattle + 300L > DateMgr.Game.Now)
            {
                return ResponseUtil.CommonError("Legion_War_In_Battle");
            }
            // A mop-up needs a 3-star point with fewer than 5 mop-ups. Otherwise the stars already
            // on the point plus the requested stars may not exceed 3: Star 2 with star 2 gives 4
            // and is refused, while star 1 is accepted.
            if (mopup)
            {
                if (point.Star < 3 || point.MopUpTimes >= 5)
                {
                    return ResponseUtil.CommonError();// 确保传这个true的时候一定是三星后检查扫荡次数
                }
            }
            else if (point.Star + star > 3)
            {
                return ResponseUtil.CommonError("Legion_War_No_Star");
            }

            // Only mop-ups or calls that ask for a lock set InBattle; a plain check leaves the
            // point free.
            if (mopup || isLock)
            {
                // 只有挑战或扫荡的才锁定，锁定目标
                point.InBattle = DateMgr.Game.Now;
            }

            // 战力与玩家上传的需要验证
            DData data = new DData(4);
            // These point values go back to the requesting game server.
            data.Set("p4", point.IsRobot);
            data.Set("p1", point.PointId);
            data.Set("p2", point.Power);
            data.Set("p10", point.Legion); // legion
            return data;
        }

        public static async ETTask<DData> CMD_G2CS_ZONE_LEGIONWAR_BATTLE_BALANCE(this ZoneLegionWarComponent self, DData args)
        {
            // Settles one battle. The point state is checked again because it may have changed
            // since the battle check, and every reject path clears the lock first.
            LegionWarData battle = args.Query<LegionWarData>("data");
            DData log = args.QueryData("log");

            LegionWarTeam team = self.GetTeam(battle.AttackLegion);
            LegionWarPoint attackPoint = self.GetPoint(battle.Attacker);
            LegionWarPoint enemyPoint = self.GetPoint(battle.Defender);
            if (team == null || attackPoint == null || enemyPoint == null)
            {
                return ResponseUtil.CommonError("Data_Error");
            }

            // 胜利加周星
            int star = 0;
            int score = 0;
            int level = 0;
            // Outcome is decided by whether the winner's guid equals the attacker's; attackPoint
            // is only checked for null.
            if (battle.Winner == battle.Attacker)
            {
                // 结算时按点位当前状态再次校验星数与扫荡次数
                if (battle.IsMopUp)
                {
                    if (enemyPoint.Star < 3 || enemyPoint.MopUpTimes >= 5)
                    {
                        enemyPoint.InBattle = 0L;
                        return ResponseUtil.CommonError();
                    }
                }
                else if (battle.TargetStar < 0 || enemyPoint.Star + battle.TargetStar > 3)
                {
                    enemyPoint.InBattle = 0L;
                    return ResponseUtil.CommonError("Legion_War_No_Star");
                }

                //扫荡
                if (battle.IsMopUp)
                {
                    // A mop-up win bumps MopUpTimes, gives score 5 and level 1, and leaves star at
                    // 0, so the team's weekly score is not changed.
                    enemyPoint.MopUpTimes++;        //扫荡次数
                    level = 1;      //胜利+1天活跃
                    score = 5;           //积分
                }
                else
                {
                    // A star win adds TargetStar to the point, takes score from the config for
                    // (PointId, TargetStar) or leaves it 0 when no config exists, and adds
                    // TargetStar to the team through AddTeamScore, stamped with the battle's
                    // FinishTime.
                    enemyPoint.Star += battle.TargetStar;
                    LegionWarStarConfig starConfig = LegionWarStarConfigCategory.Instance.GetConfig(battle.PointId, battle.TargetStar);
                    if (starConfig != null)
                    {
                        score = starConfig.Score;
                    }
                    star = battle.TargetStar;
                    self.AddTeamScore(team, star, battle.FinishTime);
                }
            }
            else
            {
                //攻击失败
                enemyPoint.DefSuccessTimes += 1;
                score = 1;
                if (!battle.IsMopUp)
                {
                    LegionWarStarConfig starConfig = LegionWarStarConfigCategory.Instance.GetConfig(battle.PointId, 0);
                    if (starConfig != null)
                    {
                        score = starConfig.Score;
                    }
                }
            }
            // The lock is released on every path that reaches here, whether the battle was won or
            // lost.
            enemyPoint.InBattle = 0L;

            DData response = new DData(7);
            response.Set("legion", battle.AttackLegion);
            response.Set("role", battle.Attacker);
            response.Set("score", score);
            response.Set("star", star);
            response.Set("level", level);
            response.Set("data", battle);
            response.Set("log", log); //客户端发上来的战斗日志

            // The attacker's dist is awaited and its reply becomes this method's return value; a
            // failure there is only traced.
            DData reponse = await Api.Legion.SendZoneDist(team.Dist, ZoneLegionWarOpcode.CS2G_ZONE_LEGIONWAR_REFRESH_ROLE, response);

            // 通知进攻方同步积分
            if (!reponse.IsSuccess())
            {
                self.Trace($"{battle.Attacker}({battle.AttackLegion})战斗结算通知更新积分失败：{score}-{star}-{level}，{reponse}");
            }

            // 通知防守方刷新点位
            LegionWarTeam enemy = self.GetTeam(battle.DefendLegion);
            if (enemy != null)
            {
                // The point is exported after its star, mop-up or defence counters changed, so the
                // defender gets the updated values; this post is not awaited.
                DData enemyPointData = enemyPoint.ExportToUpdate();//需要最新的信息
                Api.Legion.PostZoneDist(enemy.Dist, ZoneLegionWarOpcode.CS2G_ZONE_LEGIONWAR_REFRESH_POINT, new DData("legion", battle.DefendLegion, "role", battle.Defender, "point", enemyPointData, "data", battle, "log", log));
            }

            return reponse;
        }

        public static async ETTask MSG_G2CS_ZONE_LEGIONWAR_BATTLE_ERROR(this ZoneLegionWarComponent self, DData args)
        {
            // Clears the point's battle lock so it can be challenged again before the 300-unit
            // window ends; outside war play, or for an unknown team or point, nothing changes.
            if (!self.IsValid())
            {
                return;
            }
            LegionWarTeam team = self.GetTeam(args.QueryString("guid"));
            if (team == null)
            {
                return;
            }
            LegionWarPoint enemyPoint = self.GetPoint(args.QueryString("pointGuid"));
            if (enemyPoint == null)
            {
                return;
            }
            //解除锁定
            enemyPoint.InBattle = 0L;
        }

        #endregion

        #region 所有军团战的GM指令集合在这里

        public static async ETTask<DData> CMD_G2CS_ZONE_LEGIONWAR_GET_BATTLE_LIST_ZONE(this ZoneLegionWarComponent self, DData args)
        {
            string guid = args.QueryString("guid");
            // Only legions that joined this round can get their match list.
            if (!self.Data.IsJoin(guid))
            {
                return ResponseUtil.CommonError("Legion_War_No_Join");
            }
            return LegionExtension.GetMatchList(self.Data.Teams, guid);
        }

        public static void MSG_CS2G_DIRTY_FIGURES(this ZoneLegionWarComponent self, string guid, long power)
        {
            // Both power fields take the new value; a guid with no point is ignored.
            LegionWarPoint point = self.Data.GetPoint(guid);
            if (point != null)
            {
                point.Power = power;
                point.PvpPower = power;
            }
        }

        public static async ETTask SetWarRank(this ZoneLegionWarComponent self)
        {
            // Each legion in ZoneLegionComponent gets a random score from RandomX.I.Next(10, 20).
            // It replaces the weekly score with SetScore instead of adding to it, and is awaited
            // into the rank one legion at a time.
            foreach (var item in SingleComponent<ZoneLegionComponent>.Instance.Datas)
            {

                int score = RandomX.I.Next(10, 20);

                //随机设置战队的积分
                self.Data.Scores.SetScore(item.Key, score);
                await Api.Rank.TryInsertAsync(RankTypeId.LegionWar, item.Key, score, self.Timer.StartTime, DateMgr.Game.Now);
            }
            Log.EventRed("随机设置军团战积分完成");
        }

        /// <summary>
        /// 计算各军团匹配积分
        /// </summary>
        public static void CalcTeamMatchScore(this ZoneLegionWarComponent self)
        {
            // Min-max scaling. When max equals min the metric returns 1, so a metric that is the
            // same for every team gives all of them its full weight.
            float Normalize(float value, float min, float max)
            {
                if (max == min)
                    return 1;

                return (value - min) / (max - min);
            }

            (int maxScore, int minScore) = self.Data.Scores.GetMaxMinScore(self.Data.Teams.Keys);

            // -1 marks a range that is not yet set; each min is taken from the first team it sees,
            // because the check also passes while the value is still -1.
            float maxActive3day = -1;
            float minActive3day = -1;
            float maxPower = -1;
            float minPower = -1;
            float maxActive = -1;
            float minActive = -1;
            float maxLevel = -1;
            float minLevel = -1;
            float maxNum = -1;
            float minNum = -1;
            foreach (LegionWarTeam item in self.Data.Teams.Values)
            {
                if (item.ThreeDayActive > maxActive3day)
                {
                    maxActive3day = item.ThreeDayActive;
                }
                if (item.ThreeDayActive < minActive3day || minActive3day == -1)
                {
                    minActive3day = item.ThreeDayActive;
                }
                if (item.Power > maxPower)
                {
                    maxPower = item.Power;
                }
                if (item.Power < minPower || minPower == -1)
                {
                    minPower = item.Power;
                }
                if (item.Active > maxActive)
                {
                    maxActive = item.Active;
                }
                if (item.Active < minActive || minActive == -1)
                {
                    minActive = item.Active;
                }
                if (item.Level > maxLevel)
                {
                    maxLevel = item.Level;
                }
                if (item.Level < minLevel || minLevel == -1)
                {
                    minLevel = item.Level;
                }
                if (item.MemberCount > maxNum)
                {
                    maxNum = item.MemberCount;
                }
                if (item.MemberCount < minNum || minNum == -1)
                {
                    minNum = item.MemberCount;
                }
            }

            // 如果没有军团，防止除0
            if (self.Data.Teams.Values.Count > 0)
            {
                // 权重筛选
                foreach (LegionWarTeam item in self.Data.Teams.Values)
                {
                    // Example: scores between 10 and 30 give a team with 20 a scorePer of 0.5,
                    // which adds 0.5 × 0.75 = 0.375 before scaling.
                    float scorePer = Normalize(self.Data.Scores.GetScore(item.Guid), minScore, maxScore);
                    float actitvePer = Normalize(item.ThreeDayActive, minActive3day, maxActive3day);
                    float powerPer = Normalize(item.Power, minPower, maxPower);
                    float totalActitvePer = Normalize(item.Active, minActive, maxActive);
                    float levelPer = Normalize(item.Level, minLevel, maxLevel);
                    float numPer = Normalize(item.MemberCount, minNum, maxNum);

                    // The weights add up to 1.00, so matchScore stays between 0 and 1 while every
                    // input lies inside its range.
                    float matchScore = scorePer * 0.75f + actitvePer * 0.08f + powerPer * 0.06f + totalActitvePer * 0.05f + levelPer * 0.04f + numPer * 0.02f;

                    // Scaled by 10000 and truncated. A team with the top weekly score and the
                    // minimum on every other metric gets 7500.
                    item.MatchScore = (int)(matchScore * 10000);
                }
            }
        }

        /// <summary>
        /// 打印当前匹配数据
        /// </summary>
        public static void LogMatchScore(this ZoneLegionWarComponent self)
        {
            (int maxScore, int minScore) = self.Data.Scores.GetMaxMinScore(self.Data.Teams.Keys);

            // The metric ranges here are taken over MatchList, while the score range comes from
            // Teams.Keys; stored MatchScore values are logged as they are and not recomputed.
            float maxActive3day = -1;
            float minActive3day = -1;
            float maxPower = -1;
            float minPower = -1;
            float maxActive = -1;
            float minActive = -1;
            float maxLevel = -1;
            float minLevel = -1;
            float maxNum = -1;
            float minNum = -1;
            foreach (var item in self.Data.Teams.MatchList)
            {
                if (item.ThreeDayActive > maxActive3day)
                {
                    maxActive3day = item.ThreeDayActive;
                }
                if (item.ThreeDayActive < minActive3day || minActive3day == -1)
                {
                    minActive3day = item.ThreeDayActive;
                }
                if (item.Power > maxPower)
                {
                    maxPower = item.Power;
                }
                if (item.Power < minPower || minPower == -1)
                {
                    minPower = item.Power;
                }
                if (item.Active > maxActive)
                {
                    maxActive = item.Active;
                }
                if (item.Active < minActive || minActive == -1)
                {
                    minActive = item.Active;
                }
                if (item.Level > maxLevel)
                {
                    maxLevel = item.Level;
                }
                if (item.Level < minLevel || minLevel == -1)
                {
                    minLevel = item.Level;
                }
                if (item.MemberCount > maxNum)
                {
                    maxNum = item.MemberCount;
                }
                if (item.MemberCount < minNum || minNum == -1)
                {
                    minNum = item.MemberCount;
                }
            }

            Log.EventRed("军团匹配积分分析日志");
            Log.EventRed($"周积分{maxScore}/{minScore}   三日活跃{maxActive3day}/{minActive3day}   战力{maxPower}/{minPower}   总活跃{maxActive}/{minActive}   等级{maxLevel}/{minLevel}   成员数{maxNum}/{minNum}");
            // 权重筛选
            foreach (var item in self.Data.Teams.MatchList)
            {
                Log.EventRed($"队伍ID: {item.Name}, 匹配积分: {item.MatchScore}, 周积分: {self.Data.Scores.GetScore(item.Guid)}, 三日活跃: {item.ThreeDayActive}, 战力: {item.Power}, 总活跃: {item.Active}, 等级: {item.Level}, 成员数: {item.MemberCount}");
            }
        }

        #endregion

        private static void EachLegion(Dictionary<int, List<string>> guids, Dictionary<int, List<int>> states, string guid, int state, int target)
        {
            // The app id comes from the legion guid; when target is above 0, only that server's
            // legions are kept.
            int appId = RadixHelper.AppId(guid);
            if (target > 0 && appId != target)
            {
                return;
            }
            // Both lists are created together so that the state lists stay in step with the guid
            // lists.
            if (!guids.ContainsKey(appId))
            {
                guids.Add(appId, new List<string>());
                states.Add(appId, new List<int>());
            }
            guids[appId].Add(guid);
            states[appId].Add(state);
        }

        private static void EachRecord(Dictionary<int, List<RankRecord>> result, RankRecord record, int target)
        {
            // Same filtering as EachLegion, applied to weekly rank records; CollectionHelper.Add
            // groups the records under their app id.
            int appId = RadixHelper.AppId(record.Guid);
            if (target > 0 && target != appId)
            {
                return;
            }
            CollectionHelper.Add(result, appId, record);
        }
    }
}
