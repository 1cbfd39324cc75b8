/*
 * Runs the game-server side of the cup match and the dan ladder. A ChainTimer built by
 * ZoneCupConfig drives state changes: start clears the vote cache, vote rounds hand out vote coins
 * to logged-in roles, and finish settles leftover coins. Version, Number and LastNumber come from
 * MSG_CS2G_ZONECUP_SYNC_REMOTE, and Sync copies them into each role's ZoneCupInfo. IsValid
 * requires Version to equal the timer's StartTime, so commands and ticks are ignored until the
 * remote data matches the local schedule. Client commands go to the zone through Api.Zone, keyed
 * by the cup start time or a dan season.
 */
using System;
using System.Linq;
using System.Runtime.CompilerServices;
using ETModel;

namespace ETHotfix
{
    /// <summary>
    /// 跨服巅峰赛
    /// </summary>
    public static partial class CupMatchSystem
    {
        public static void Awake(this CupMatchComponent self)
        {
            CreateTimer(self);
        }

        /// <summary>
        /// Rebinds the timer that already exists to OnTimer without recreating it, so its state and
        /// StartTime are kept; a null Timer is skipped.
        /// </summary>
        public static void Load(this CupMatchComponent self)
        {
            self.Timer?.SetHandler(self.OnTimer);
        }

        static void CreateTimer(CupMatchComponent self)
        {
            // The old timer is disposed before it is replaced, so only one timer calls OnTimer.
            self.Timer?.Dispose();
            self.Timer = ZoneCupConfig.StartClient(self.OnTimer);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static bool IsValid(this CupMatchComponent self)
        {
            // Version is the start time reported by the zone. Comparing it with Timer.StartTime
            // ties the remote data to the local schedule, and Number > 0 further requires a
            // nonzero count from that data. This needs a non-null Timer.
            return self.Number > 0 && self.Version == self.Timer.StartTime;
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static bool IsVersionValid(this CupMatchComponent self)
        {
            return self.Version == self.Timer.StartTime;
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        static void Trace(this CupMatchComponent self, string message)
        {
            ETModel.Log.Info($"[ZoneCupG({self.Timer.StartTimeDesc})] {message}");
        }

        /// <summary>
        /// Vote states are tested first, so a vote state never reaches the checks for 1 or 15.
        /// </summary>
        static void OnTimer(this CupMatchComponent self, ChainTimer timer)
        {
            if (!self.IsValid())
                return;
            int state = timer.State;
            if (ZoneCupState.IsVote(state))
            {
                OnVote(self, timer);
            }
            else if (1 == state)
            {
                OnStart(self, timer);
            }
            else if (15 == state)
            {
                OnFinish(self, timer);
            }
        }

        /// <summary>
        /// Clearing VoteCookie to 0 makes the next UpdateVoteList see an old cookie and fetch
        /// again.
        /// </summary>
        static void OnStart(this CupMatchComponent self, ChainTimer timer)
        {
            self.VoteList = null;
            self.VoteCookie = 0;
        }

        static void OnVote(this CupMatchComponent self, ChainTimer timer)
        {
            int round = ZoneCupState.GetRound(timer.State);
            // Captured once before the broadcast, so every role is checked against this tick's
            // start time.
            long version = timer.StartTime;
            self.Trace($"广播发放第{round}轮竞猜币");
            PlayerComponent.Instance.BroadcastAction(r => { self.SyncVote(r, version, round); }, "SyncVote");
            BulletChatComponentSystem.Cleanup(BulletChatComponent.Instance, 1);
        }

        static void OnFinish(this CupMatchComponent self, ChainTimer timer)
        {
            self.Trace($"广播结算竞猜币");
            // balanced=true, so the IsBalanced latch lets each role settle at most once.
            PlayerComponent.Instance.BroadcastAction(r => { r.ZoneCup.CleanVoteCoin(true); }, "CleanVoteCoin");
            BulletChatComponentSystem.Cleanup(BulletChatComponent.Instance, 1);
        }

        /// <summary>
        /// Wipes the remote data so IsValid stays false until a new sync arrives. SyncRemote runs
        /// before CreateTimer, so the request is keyed by the old timer's StartTime.
        /// </summary>
        public static void Reset(this CupMatchComponent self)
        {
            self.VoteList = null;
            self.VoteCookie = 0;
            self.Number = 0;
            self.Version = 0;
            self.LastNumber = 0;
            self.SyncRemote();
            CreateTimer(self);
        }

        static void SyncVote(this CupMatchComponent self, Role role, long version, int round)
        {
            // Roles that are locked or not logged in are skipped here; Sync gives them their round
            // coins when they enter the world.
            if (!role.IsUnlock(103) || !role.Player.IsLogined)
                return;
            role.ZoneCup.SyncVoteCoin(version, round);
        }

        /// <summary>
        /// The grant depends on the role's stored Version and on VoteRound, which only grows.
        /// Example: with VoteRound 2, a round 3 call sets VoteRound to 3 and adds 50; a second
        /// round 3 call returns early, so repeated ticks or Sync calls grant once per round.
        /// </summary>
        static void SyncVoteCoin(this ZoneCupInfo self, long version, int round)
        {
            if (version != self.Version)
                return;
            if (self.VoteRound >= round)
                return;
            self.VoteRound = round;
            (self as IRoleObject).Domain.AddZoneCupVoteCoin(50, "巅峰王者");
        }

        public static int GetRound(this CupMatchComponent self)
        {
            return ZoneCupState.GetRound(self.Timer.State);
        }

        public static async ETTask UpdateTeam(this CupMatchComponent self, Role role)
        {
            if (!self.IsValid())
                return;
            // Uploads are made only inside the two windows that IsInRangeNoEnd tests; outside them
            // the method returns without a reply.
            if (!self.Timer.IsInRangeNoEnd(1, 2)
                && !self.Timer.IsInRangeNoEnd(10, 11))
                return;
            DData content = new DData("guid", role.Guid, "team", role.Player.GetTeamDb(TeamType.StarChallenge));
            await Api.Zone.SendZone(self.GetCupVersion(), (ushort)G2Z_ZoneCup.StarChallenge, content);
        }

        /// <summary>
        /// Brings one role up to the global state. The role is reset when the cup version changed,
        /// when updated is forced, or when eligibility (Number &gt; 0) no longer matches CanJoin.
        /// Example: if info.Version is the old start time, leftover coins are mailed, the info is
        /// cleared and the new version and flags are stored. After that, an over state settles the
        /// coins and a vote state grants the current round.
        /// </summary>
        public static void Sync(this CupMatchComponent self, Role role, bool updated = false)
        {
            if (!self.IsVersionValid() || !role.IsUnlock(103))
                return;
            var info = role.ZoneCup;
            var version = (long)self.Version;
            var clean = version != info.Version || updated;
            if (clean || info.CanJoin != self.Number > 0)
            {
                // Settles the coins before Clear, so the coin count is read before the info is
                // reset.
                info.CleanVoteCoin(true);
                info.Clear();
                info.Version = version;
                info.CanJoin = self.Number > 0;
                info.CanWorship = self.Number > 0;
            }
            int state = self.Timer.State;
            if (ZoneCupState.IsOver(state))
            {
                info.CleanVoteCoin(true);
            }
            if (ZoneCupState.IsVote(state))
            {
                info.SyncVoteCoin(version, ZoneCupState.GetRound(state));
            }
        }

        /// <summary>
        /// With balanced=true, the IsBalanced latch makes this run at most once, and the latch is
        /// set even when there are no coins. With balanced=false it runs on every call. The whole
        /// balance is removed and mailed back as the same count of item 1058: a VoteCoin of 120
        /// becomes a deduction of 120 and an attachment of 120.
        /// </summary>
        public static void CleanVoteCoin(this ZoneCupInfo self, bool balanced = false)
        {
            if (balanced)
            {
                if (self.IsBalanced)
                    return;
                self.IsBalanced = true;
            }
            int count = self.VoteCoin;
            if (count <= 0)
                return;
            var domain = (self as IRoleObject).Domain;
            domain.SubZoneCupVoteCoin(count, "巅峰王者");
            MailComponentSystem.Post(Mail.Personal.Create(Mail_ZoneCupVoteTitle, Mail_ZoneCupVoteContent, null).SetAttach(BonusInfo.Build(1058, count), "巅峰王者"), domain.Guid);
        }

        /// <summary>
        /// Posts without waiting for a reply and sends this server's DistId, keyed by the current
        /// timer start time.
        /// </summary>
        public static void SyncRemote(this CupMatchComponent self)
        {
            // 同步全局数据
            Api.Zone.PostZone(self.GetCupVersion(), (ushort)G2Z_ZoneCup.Sync, new DData("dist", App.DistId));
        }

        /// <summary>
        /// After CheckVote, the round must also equal the timer's current round, so a vote for an
        /// earlier round is treated as expired. Role details are added to args before they go to
        /// the zone. Coins are deducted and the vote is recorded only if the zone reports success;
        /// on failure the balance is untouched.
        /// </summary>
        public static async ETTask<DData> CMD_ZONECUP_VOTE(this CupMatchComponent self, Role role, DData args)
        {
            int num = args.QueryInt("num");
            int round = args.QueryInt("round");
            int target = args.QueryInt("target");
            string reason = self.CheckVote(role, round, target, num);
            if (reason != null)
            {
                return ResponseUtil.CommonError(reason);
            }
            if (round != ZoneCupState.GetRound(self.Timer.State))
            {
                return ResponseUtil.CommonError("ZoneCup_Vote_Expired");
            }
            args.Set("role", role.Guid);
            args.Set("name", role.Name);
            args.Set("dist", role.Figure.DistId);
            DData response = await Api.Zone.SendZone(self.GetCupVersion(), (ushort)G2Z_ZoneCup.SupportCoin, args);
            if (ErrType.IsSuccess(response))
            {
                role.SubZoneCupVoteCoin(num, "巅峰王者");
                role.ZoneCup.SetVote(round, target);
                role.ZoneCup.SetVoteValue(round, num);
            }
            return response;
        }

        /// <summary>
        /// Rejects a client whose version differs from the global one. It refreshes the cache only
        /// once the timer reaches 272 and returns the first count entries, where count is the
        /// number of rounds that may be viewed.
        /// </summary>
        public static async ETTask<DData> CMD_ZONECUP_VOTE_LIST(this CupMatchComponent self, Role role, DData args)
        {
            if (!self.IsValid())
                return ResponseUtil.Success;
            if (args.QueryLong("version") != self.Version)
                return ResponseUtil.CommonError("Data_Expired");
            if (self.Timer.IsGreaterOrEqual(272))
            {
                await self.UpdateVoteList();
            }
            int count = ZoneCupState.GetViewVoteRound(self.Timer.State);
            if (count <= 0)
                return ResponseUtil.Success;
            var arr = self.VoteList;
            if (arr == null)
                return ResponseUtil.CommonError("Data_Failed");
            DData response = new DData("datas", arr.Take(count).ToArray());
            return response;
        }

        static async ETTask UpdateVoteList(this CupMatchComponent self)
        {
            // Fetches when the cookie is more than 3000 older than DateMgr.Game.Now, or when the
            // list has 6 or fewer entries and the timer has reached 4112. A failed reply or
            // missing data keeps the old cache and cookie, so a later call tries again.
            if (DateMgr.Game.Now - self.VoteCookie > 3000 || self.VoteList.Length <= 6 && self.Timer.IsGreaterOrEqual(4112))
            {
                DData response = await Api.Zone.SendZone(self.GetCupVersion(), (ushort)G2Z_ZoneCup.VoteList, DData.Empty);
                if (ErrType.IsSuccess(response))
                {
                    DData[] datas = response.QueryDataArray("datas");
                    if (datas != null)
                    {
                        self.VoteList = datas;
                        self.VoteCookie = DateMgr.Game.Now;
                    }
                }
            }
        }

        public static async ETTask<DData> CMD_ZONECUP_VOTE_MATCH(this CupMatchComponent self, Role role, DData args)
        {
            int round = args.QueryInt("round");
            // Only rounds 1 through 12 are accepted; the round indexes VoteStates, and a request
            // is refused until the timer reaches that round's state.
            if (round <= 0 || round > 12)
            {
                return ResponseUtil.CommonError(string.Empty);
            }
            if (!self.IsValid())
                return ResponseUtil.Success;
            if (args.QueryLong("version") != self.Version)
                return ResponseUtil.CommonError("Data_Expired");
            int state = ZoneCupState.VoteStates[round];
            if (!self.Timer.IsGreaterOrEqual(state))
                return ResponseUtil.CommonError("Data_Error");
            DData response = await Api.Zone.SendZone(self.GetCupVersion(), (ushort)G2Z_ZoneCup.VoteMatch, args);
            return response;
        }

        public static async ETTask<DData> CMD_ZONECUP_MY_MATCH(this CupMatchComponent self, Role role, DData args)
        {
            if (!self.IsValid())
                return ResponseUtil.Success;
            // Outside timer states 2 to 24640 the reply is an empty success, not a zone call.
            if (!self.Timer.IsInRange(2, 24640))
            {
                return ResponseUtil.Success;
            }
            DData response = await Api.Zone.SendZone(self.GetCupVersion(), (ushort)G2Z_ZoneCup.MyMatch, new DData("guid", role.Guid));
            return response;
        }

        public static async ETTask<DData> CMD_ZONECUP_UPDATE_TEAM(this CupMatchComponent self, Role role, DData args)
        {
            // Uses the same windows as UpdateTeam, but returns an error outside them and otherwise
            // hands the zone reply back to the client.
            if (!self.IsValid())
                return ResponseUtil.CommonError("");
            if (!self.Timer.IsInRangeNoEnd(1, 2)
                && !self.Timer.IsInRangeNoEnd(10, 11))
                return ResponseUtil.CommonError("");
            DData content = new DData("guid", role.Guid, "team", role.Player.GetTeamDb(TeamType.StarChallenge));
            return await Api.Zone.SendZone(self.GetCupVersion(), (ushort)G2Z_ZoneCup.StarChallenge, content);
        }

        public static async ETTask<DData> CMD_ZONECUP_LOAD_GROUPS(this CupMatchComponent self, Role role, DData args)
        {
            if (!self.IsValid())
                return ResponseUtil.Success;
            return await Api.Zone.SendZone(self.GetCupVersion(), (ushort)G2Z_ZoneCup.LoadGroups, args);
        }

        public static async ETTask<DData> CMD_ZONECUP_LOAD_MATCH(this CupMatchComponent self, Role role, DData args)
        {
            if (!self.IsValid())
                return ResponseUtil.Success;
            return await Api.Zone.SendZone(self.GetCupVersion(), (ushort)G2Z_ZoneCup.LoadMatch, args);
        }

        /// <summary>
        /// Unlike the other cup commands, this one does no IsValid check.
        /// </summary>
        public static async ETTask<DData> CMD_ZONECUP_DAN_RANK(this CupMatchComponent self, Role role, DData args)
        {
            return await Api.Zone.SendZone(self.GetCupVersion(), (ushort)G2Z_ZoneCup.DanRank, new DData("role", role.ActorId));
        }

        /// <summary>
        /// A loaded role gets the coins inside Player.Run. Otherwise the args are pushed under
        /// PushZoneCupVote, whose handler credits the same num later.
        /// </summary>
        public static async ETTask<DData> CMD_CS2G_ZONECUP_VOTE(this CupMatchComponent self, Role role, string me, DData args)
        {
            if (role != null)
            {
                var num = args.QueryInt("num");
                await role.Player.Run(r =>
                {
                    r.AddZoneCupVoteCoin(num, "巅峰王者");
                }, "CMD_CS2G_ZONECUP_VOTE");
            }
            else
            {
                PlayerComponent.Instance.Push(me, "PushZoneCupVote", args);
            }
            return ResponseUtil.Success;
        }

        /// <summary>
        /// Overwrites the global data, then broadcasts Sync with updated=true, which forces every
        /// role to settle leftovers and take the new version.
        /// </summary>
        public static async ETTask MSG_CS2G_ZONECUP_SYNC_REMOTE(this CupMatchComponent self, DData args)
        {
            self.Version = args.QueryLong("version");
            self.Number = args.QueryInt("num");
            self.LastNumber = args.QueryInt("last");
            PlayerComponent.Instance.BroadcastAction(r => { self.Sync(r, true); }, "SyncRemote");
            await ETTask.CompletedTask;
        }

        public static async ETTask MSG_CS2G_ZONECUP_RESET(this CupMatchComponent self, DData args)
        {
            self.Reset();
            await ETTask.CompletedTask;
        }

        /// <summary>
        /// Stores the view week and a score of 1000 before the join starts. The join is not
        /// awaited, and unlock=true keeps its reply from changing ZoneDanInfo.
        /// </summary>
        public static void TryJoinZoneDan(this CupMatchComponent self, Role role)
        {
            role.ZoneDanInfo.LastViewTime = role.Weekly.Week;
            role.ZoneDanInfo.LastViewScore = 1000;
            self.JoinZoneDanAsync(role).Coroutine();
        }

        static async ETVoid JoinZoneDanAsync(this CupMatchComponent self, Role role)
        {
            DData res = await self.CMD_ZONEDAN_JOIN(role, DData.Empty, true);
            if (!ErrType.IsSuccess(res))
            {
                ETModel.Log.Error($"[ZoneDan]{role.Guid}加入失败：{res}");
            }
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        static long GetDanVersion(this CupMatchComponent self)
        {
            return ZoneDanConfig.GetTimeVersion();
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static long GetCupVersion(this CupMatchComponent self)
        {
            return self.Timer.StartTime;
        }

        /// <summary>
        /// Returns the later of the dan time version and the cup start time: a dan version of 100
        /// and a start time of 150 give 150.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static long GetDanSeason(this CupMatchComponent self)
        {
            long season = ZoneDanConfig.GetTimeVersion();
            if (season < self.Timer.StartTime)
                season = self.Timer.StartTime;
            return season;
        }

        /// <summary>
        /// 加入服务器段位赛
        /// </summary>
        public static async ETTask<DData> CMD_ZONEDAN_JOIN(this CupMatchComponent self, Role role, DData args, bool unlock = false)
        {
            long version = self.GetDanSeason();
            // The season is sent both as the routing key and in the payload.
            DData response = await Api.Zone.SendZone(version, (ushort)G2Z_ZoneDan.DanJoin, new DData("iid", role.ActorId, "version", version));
            if (ErrType.IsSuccess(response) && !unlock)
            {
                int score = response.QueryInt("score");
                int rank = ZoneDanConfigCategory.Instance.GetRank(score, response.QueryInt("rank"));
                var info = role.ZoneDanInfo;
                // MaxRankId only grows.
                if (info.MaxRankId < rank)
                {
                    info.MaxRankId = rank;
                }
                // With the sign flag set, the stored view score and week are brought into line
                // with the zone reply.
                if (args.QueryBoolean("sign"))
                {
                    if (info.LastViewScore != score)
                        info.LastViewScore = score;
                    // 异常修正
                    int week = role.Weekly.Week;
                    if (info.LastViewTime != week)
                        info.LastViewTime = week;
                }
            }
            return response;
        }

        /// <summary>
        /// Diamonds are checked first but spent only after Finish succeeds. If the opponent's team
        /// can't be loaded or the battle query fails, GiveUp is posted with the battle id.
        /// </summary>
        public static async ETTask<DData> CMD_ZONEDAN_MATE(this CupMatchComponent self, Role role)
        {
            int needDiamond = role.ZoneDanInfo.GetBuyBattleNumDiamond();
            if (needDiamond > 0 && !role.CheckDiamond(needDiamond))
            {
                return ResponseUtil.CommonError("NotEnough_Diamond");
            }
            DData response = await Api.Zone.SendZone(self.GetDanVersion(), (ushort)G2Z_ZoneDan.Match, new DData("iid", role.ActorId, "name", role.Name));
            if (!ErrType.IsSuccess(response))
            {
                return response;
            }
            long battleId = response.QueryLong("id");
            string defender = response.QueryString("target");
            DData enemyTeam = await Api.Player.GetTeamAsync(defender, TeamType.StarChallenge);
            if (enemyTeam == null)
            {
                Api.Zone.PostZone(self.GetDanVersion(), (ushort)G2Z_ZoneDan.GiveUp, new DData("id", battleId));
                ETModel.Log.EventRed($"{role.Name}/{role.Guid}在ZoneDan匹配对手{defender}，获取信息失败");
                return ResponseUtil.CommonError("Ladder_Match_Error");
            }

            // 战报
            var battleType = BattleType.ZoneDan;
            long seed = response.QueryLong("seed");
            // The battle is registered only around QueryBattle and removed right after it,
            // whatever the result.
            role.Player.AddBattle(battleType, seed, enemyTeam);
            DData myTeam = role.Player.GetTeamDb(TeamType.StarChallenge);
            var battleDb = new DData("team", myTeam, "cbv", BattleMgr.FVersion);
            DData result = await BattleHelper.QueryBattle(battleType, role.Player, battleDb, BattleCheckKind.Battle);
            role.Player.RemoveBattle(battleType);
            if (!ErrType.IsSuccess(result))
            {
                Api.Zone.PostZone(self.GetDanVersion(), (ushort)G2Z_ZoneDan.GiveUp, new DData("id", battleId));
                return result;
            }
            DData record = result.QueryData("logDb");
            DData resultDb = result.QueryData("resultDb");
            var isWin = record.QueryBoolean("iswin");
            var lpower = myTeam.QueryData("team").QueryLong("Power");
            var rpower = enemyTeam.QueryData("team").QueryLong("Power");
            DData repo = new DData("id", battleId, "win", isWin, "lpower", lpower, "rpower", rpower, "record", record);
            result = await Api.Zone.SendZone(self.GetDanVersion(), (ushort)G2Z_ZoneDan.Finish, repo);
            if (!ErrType.IsSuccess(result))
            {
                return result;
            }
            // 扣消耗
            if (needDiamond > 0)
            {
                role.UseDiamond(needDiamond, "跨服段位赛");
            }
            // 更新信息
            int lrank = result.QueryInt("lrank");
            int lscore = result.QueryInt("lscore");
            int rrank = result.QueryInt("rrank");
            int rscore = result.QueryInt("rscore");
            var info = role.ZoneDanInfo;
            if (isWin)
            {
                info.WinCount++;
                int rankId = ZoneDanConfigCategory.Instance.GetRank(lscore, lrank);
                if (info.MaxRankId < rankId)
                {
                    info.MaxRankId = rankId;
                    role.SetTaskMaxRecord(1134, rankId);
                }
            }
            info.BattleCount++;
            info.LastViewScore = lscore;
            info.LastViewTime = role.Weekly.Week;
            // These values come from the Match reply and describe both sides at match time, while
            // lrank, lscore, rrank and rscore come from Finish. The log gets the own rank before
            // the fight and both sides after it, and the opponent's rank at match time is attached
            // to enemyTeam.
            int brank = response.QueryInt("lrank");
            int bscore = response.QueryInt("lscore");
            int bdan = ZoneDanConfigCategory.Instance.GetRank(bscore, brank);
            int lrank2 = response.QueryInt("rrank");
            int lscore2 = response.QueryInt("rscore");
            int ldan2 = ZoneDanConfigCategory.Instance.GetRank(lscore2, lrank2);

            TA.LogZoneDanBattle(role.Player, 100, DateMgr.Game.GetWeekStartTime().ToString()
                , new DData("rank", brank, "score", bscore, "dan", bdan)
                , new DData("rank", lrank, "score", lscore, "dan", ZoneDanConfigCategory.Instance.GetRank(lscore, lrank))
                , new DData("rank", rrank, "score", rscore, "dan", ZoneDanConfigCategory.Instance.GetRank(rscore, rrank)));
            enemyTeam.Set("rank", ldan2);
            enemyTeam.Set("dist", response.Query("dist"));
            role.AddDailyTaskProg(22, 1);
            role.AddTaskRecord(1104, 1);
            return new DData("seed", seed, "opponent", enemyTeam, "resultDb", resultDb
                , "result", result.Query("result"), "score", lscore, "rank", lrank);
        }

        /// <summary>
        /// Type 0 claims worship 1 and 2, type 1 or 2 claims only that one, and each claim not yet
        /// made adds 60. Example: with 1 done and 2 open, type 0 gives 60. Other types, or nothing
        /// new, return an error.
        /// </summary>
        public static async ETTask<DData> CMD_ZONEDAN_WORSHIP(this CupMatchComponent self, Role role, DData args)
        {
            if (!role.IsUnlock(103))
            {
                return ResponseUtil.CommonError("NotOpen");
            }
            int num = 0;
            int type = args.QueryInt("type");
            switch (type)
            {
                case 0:
                    {
                        if (!role.ZoneDanInfo.IsWorship(1))
                        {
                            role.ZoneDanInfo.SetWorship(1);
                            num += 60;
                        }
                        if (!role.ZoneDanInfo.IsWorship(2))
                        {
                            role.ZoneDanInfo.SetWorship(2);
                            num += 60;
                        }
                        break;
                    }
                case 1:
                case 2:
                    {
                        if (!role.ZoneDanInfo.IsWorship(type))
                        {
                            role.ZoneDanInfo.SetWorship(type);
                            num += 60;
                        }
                        break;
                    }
            }
            if (num <= 0)
            {
                return ResponseUtil.CommonError("");
            }
            role.GiveBonus(1133, num, "跨服段位赛");
            return new DData("num", num);
        }

        public static async ETTask<DData> CMD_ZONEDAN_DAILY_REWARD(this CupMatchComponent self, Role role, DData args)
        {
            var info = role.ZoneDanInfo;
            int battleCount = info.BattleCount;
            int winCount = info.WinCount;
            // Task type 0 compares BattleCount and type 1 compares WinCount with NeedValue. The
            // continue inside the switch moves on to the next config, and other types are skipped.
            // Each Id is paid at most once through SetDailyReward.
            foreach (var o in ZoneDanDailyTaskConfigCategory.Instance.Values)
            {
                if (info.IsDailyReward(o.Id))
                    continue;
                switch (o.TaskType)
                {
                    case 0:
                        {
                            if (battleCount < o.NeedValue)
                                continue;
                            role.GiveBonus(o.GetBonusInfos(), "跨服段位赛");
                            info.SetDailyReward(o.Id);
                            break;
                        }
                    case 1:
                        {
                            if (winCount < o.NeedValue)
                                continue;
                            role.GiveBonus(o.GetBonusInfos(), "跨服段位赛");
                            info.SetDailyReward(o.Id);
                            break;
                        }
                }
            }
            return ResponseUtil.Success;
        }

        public static async ETTask<DData> CMD_ZONEDAN_REACH_REWARD(this CupMatchComponent self, Role role, DData args)
        {
            var info = role.ZoneDanInfo;
            int maxRank = info.MaxRankId;
            // Pays every id from the first unclaimed one up to MaxRankId; for example, 3 and 5 pay
            // ids 3, 4 and 5. Missing configs are skipped, and ReachIds and ReachNums are paired
            // by index.
            int minRank = info.FirstUnRankReward(ZoneDanConfigCategory.Instance.MaxId, 2);
            for (int id = minRank; id <= maxRank; ++id)
            {
                var config = ZoneDanConfigCategory.Instance.Get(id);
                if (config == null)
                    continue;
                info.SetRankReward(config.Id);
                var ids = config.ReachIds;
                var nums = config.ReachNums;
                for (int index = 0, length = ids.Length; index < length; ++index)
                {
                    role.GiveBonus(ids[index], nums[index], "跨服段位赛");
                }
            }
            return ResponseUtil.Success;
        }
    }
}
