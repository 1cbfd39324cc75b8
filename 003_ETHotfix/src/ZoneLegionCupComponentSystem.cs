/*
 * Runs a cross-server legion cup as a timer-driven state machine whose handlers all read and write
 * one shared ZoneLegionCup object (Profile, Members, VoteUsers, VoteMatches, BattleResults).
 * OnTimer reacts to ChainTimer states in turn. Season begin clears the data and loads up to 16
 * entrants. The final-race state seeds eight three-slot groups and an 18-slot bracket, then plays
 * every duel at once and stores each winner and battle log. Each done state settles the scores for
 * one stage, moves the opponent links and pays out vote coins, and season finish records the
 * champion and pushes rank balances to each server. Init must set Data before Ready builds the
 * timer, and the query handlers reject any request whose version differs from the timer's start
 * time.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Text;
using ETModel;

namespace ETHotfix
{
    public static partial class ZoneLegionCupComponentSystem
    {
        #region 网络消息

        /// <summary>
        /// Passes the caller's dist through, so a positive value syncs only that server and a value
        /// of zero or less makes SyncRemote post to every server.
        /// </summary>
        public static async ETTask MSG_G2CS_ZONELEGIONCUP_SYNC_REMOTE(this ZoneLegionCupComponent self, DData args)
        {
            self.SyncRemote(args.QueryInt("dist"));
            await ETTask.CompletedTask;
        }

        /// <summary>
        /// Handles one spectator vote: it stores the user's choice for the coin payout in
        /// OnRaceDone, adds one to the chosen side's tally whatever the stake, posts a bullet chat
        /// and broadcasts the new totals.
        /// </summary>
        public static async ETTask<DData> CMD_G2CS_ZONELEGIONCUP_VOTE(this ZoneLegionCupComponent self, DData args)
        {
            var round = args.QueryInt("round");
            // Only the round that matches the timer's current state is open; a vote for any other
            // round, earlier or later, is refused as expired.
            if (round != ZoneLegionCupState.GetVoteRound(self.Timer.State))
                return ResponseUtil.CommonError("ZoneLegionCup_Vote_Expired");
            // Vote matches are stored by round number, starting at 1, by SelectFinalVote when the
            // bracket is played.
            var match = self.Data.VoteMatches.GetMatch(round);
            if (match == null)
                return ResponseUtil.CommonError("ZoneLegionCup_Lack_VoteMatch");

            var queryGuid = args.QueryString("role", null);
            var target = args.QueryInt("target");
            var num = args.QueryInt("num");
            // The stake is only recorded here; the tally below grows by exactly one per call, and
            // any target other than 1 counts toward side 2.
            self.SetVote(queryGuid, target, num);
            string participantInfo;
            if (target == 1)
            {
                match.Vote1 += 1;
                participantInfo = match.Guid1;
            }
            else
            {
                match.Vote2 += 1;
                participantInfo = match.Guid2;
            }

            DData legionFigure = null;
            // An empty legion guid leaves the figure null, so the chat goes out with a null legion
            // name and dist 0.
            if (!string.IsNullOrEmpty(participantInfo))
                legionFigure = Api.Legion.GetFigure(participantInfo);

            CrossServerComponentSystem.SendBulletChat(
                SingleComponent<CrossServerComponent>.Instance,
                queryGuid,
                args.QueryString("name", null),
                args.QueryInt("dist"),
                2,
                round,
                3,
                legionFigure?.QueryString("name", null),
                legionFigure?.QueryInt("dist") ?? 0);

            // The same object is both broadcast to all viewers and returned to the caller, so both
            // see identical round and vote counts.
            var result = new DData("round", round, "vote1", match.Vote1, "vote2", match.Vote2);
            CrossServerComponentSystem.BroadcastBullet(
                SingleComponent<CrossServerComponent>.Instance,
                2,
                517,
                result);
            return result;
        }

        public static async ETTask<DData> CMD_G2CS_ZONELEGIONCUP_VOTE_LIST(this ZoneLegionCupComponent self, DData args)
        {
            // Rounds are read as 1..Count, which assumes the container holds contiguous rounds
            // starting at 1.
            var container = self.Data.VoteMatches;
            var count = container.Count;
            if (count > 0)
            {
                var list = new DData[count];
                for (var i = 0; i < count; i++)
                    list[i] = await BuildVoteMatch(container.GetMatch(i + 1));
                return new DData("datas", list);
            }
            // An empty container returns a bare success with no "datas" key, and clients must
            // treat that as "no rounds yet".
            return ResponseUtil.Success;
        }

        /// <summary>
        /// Builds the full detail of one voted match: seed, winner, both rosters and resolved
        /// figures, both legions, summed team power and, once played, the stored battle log.
        /// </summary>
        public static async ETTask<DData> CMD_G2CS_ZONELEGIONCUP_VOTE_MATCH(this ZoneLegionCupComponent self, DData args)
        {
            var round = args.QueryInt("round");
            var match = self.Data.VoteMatches.GetMatch(round);
            if (match != null)
            {
                var result = new DData(8);
                result.Set("seed", match.Seed);
                result.Set("win", match.Winner);
                result.Set("list1", match.TeamList1);
                result.Set("list2", match.TeamList2);
                result.Set("vote1", match.Vote1);
                result.Set("vote2", match.Vote2);
                result.Set("role1", await ResolveSimple(match.TeamList1));
                result.Set("role2", await ResolveSimple(match.TeamList2));
                result.Set("legion1", Api.Legion.GetFigure(match.Guid1));
                result.Set("legion2", Api.Legion.GetFigure(match.Guid2));
                // Team power is the sum of each roster entry's team Power, and a missing team
                // section or Power value adds 0, so a side with no loaded team reports 0.
                var power = 0L;
                if (match.Team1 != null)
                {
                    foreach (var pair in match.Team1)
                        power += ((DData)pair.Value).QueryData("team")?.QueryLong("Power") ?? 0L;
                }
                result.Set("power1", power);
                power = 0L;
                if (match.Team2 != null)
                {
                    foreach (var pair in match.Team2)
                        power += ((DData)pair.Value).QueryData("team")?.QueryLong("Power") ?? 0L;
                }
                result.Set("power2", power);

                // The vote index array holds one encoded (group, winner slot) per round, with
                // round 1 at element 0; the bounds check keeps a round outside 1..Length from
                // indexing past the array.
                var list = self.Data.Profile.GetVoteIndexArray();
                if (list != null && round >= 1 && list.Length >= round)
                {
                    var (g, i) = ZoneLegionCupConfig.ParseVoteIndex(list[round - 1]);
                    // Combat stores results under the winner slot index, which is the same slot
                    // SelectFinalVote encoded, so this lookup finds the battle the vote was about.
                    var br = self.Data.BattleResults.GetResult(g, i);
                    if (br != null)
                    {
                        result.Add("result", br.ResultData);
                        result.Add("cache", br.CacheData);
                        result.Add("group", g);
                        result.Add("index", i);
                    }
                }
                return result;
            }
            return ResponseUtil.Success;
        }

        /// <summary>
        /// Resolves every guid in the list through the figure service and returns one entry per
        /// resolved guid, keyed by that guid, holding name, icon, frame, shape and dist; a null
        /// list yields an empty object.
        /// </summary>
        static async ETTask<DData> ResolveSimple(ICollection<string> list)
        {
            if (list == null)
                return new DData();
            var datas = new DData(list.Count);
            // The callback writes into the object passed as the last argument, so the results
            // collect in datas and not in a captured variable.
            await Api.Figure.ResolveAsync(list, (a, guid, figure) =>
            {
                a.Set(guid, new DData("name", figure.Query("n"), "icon", figure.Query("ic"), "frame", figure.Query("hf"), "shape", figure.Query("sp"), "dist", figure.Query("dist")));
            }, datas);

            return datas;
        }

        /// <summary>
        /// Returns the eight group arrays, the final bracket and the vote index array, plus the top
        /// 16 legions by rank when the caller asks for members.
        /// </summary>
        public static async ETTask<DData> CMD_G2CS_ZONELEGIONCUP_LOAD_GROUPS(this ZoneLegionCupComponent self, DData args)
        {
            // The version is the season's timer start time, which OnSeasonBegin also stamps into
            // Profile.Version; a client holding an older season gets Data_Expired and not stale
            // data.
            var version = args.QueryLong("version");
            if (version != self.Timer.StartTime)
                return ResponseUtil.CommonError("Data_Expired");

            if (self.Data.IsEmpty)
                return ResponseUtil.Success;

            var profile = self.Data.Profile;
            var result = new DData();
            var groups = new DData();
            // Groups 0 to 7 are the three-slot group stage, and key 8 holds the 18-slot final
            // bracket.
            for (var i = 0; i < 8; i++)
                groups.Set(DDomain.KEY(i), profile.GetFinalGroup(i));
            groups.Set(DDomain.KEY(8), profile.GetFinalGroup(8));
            result.Set("groups", groups);
            result.Set("list", profile.GetVoteIndexArray());

            var members = self.Data.Members;
            // The rank list is rebuilt from all members first, because OnFinalRace leaves Ranks
            // filtered down to the eight group winners.
            members.RefreshRank();
            if (args.QueryBoolean("member"))
            {
                var dict = new Dictionary<int, DData>();
                // Entries are keyed by member No, the entrant's place in the qualifying list, so
                // the client can match them with the numbers stored in the group arrays.
                foreach (var member in members.Ranks.Take(16))
                {
                    var data = Api.Legion.GetFigure(member.Guid);
                    data.Set("guid", member.Guid);
                    dict[member.No] = data;
                }
                result.Set("members", dict);
            }
            return result;
        }

        /// <summary>
        /// Describes one played match, identified by group and the index of its winner slot, with
        /// both sides' rosters, figures, legions, summed power and the stored battle log.
        /// </summary>
        public static async ETTask<DData> CMD_G2CS_ZONELEGIONCUP_LOAD_MATCH(this ZoneLegionCupComponent self, DData args)
        {
            var version = args.QueryLong("version");
            if (version != self.Timer.StartTime)
                return ResponseUtil.CommonError("Data_Expired");

            if (self.Data.IsEmpty)
                return ResponseUtil.Success;

            var group = args.QueryInt("group");
            var index = args.QueryInt("index");
            var profile = self.Data.Profile;
            var array = profile.GetFinalGroup(group);
            // An out-of-range index, or a winner slot still 0 because the match has not been
            // played or was empty, returns a blank error.
            if (array == null || index < 0 || array.Length <= index)
                return ResponseUtil.CommonError("");
            var number = array[index];
            if (number <= 0)
                return ResponseUtil.CommonError("");

            // This is the same seed Combat used for the match, so the client can replay it. For
            // example, group 8 and index 12 give (8 << 6) | 12 = 524, added to the start time.
            var seed = BuildFinalSeed(self.Timer.StartTime, group, index);
            var result = new DData(5);
            result.Set("seed", seed);

            int i1;
            int i2;
            // A group-stage match always pits slots 0 and 1 against each other, while the bracket
            // maps each winner slot back to its pair, for example index 12 to slots 8 and 9; an
            // index missing from that table makes the lookup throw.
            if (group < 8)
            {
                i1 = 0;
                i2 = 1;
            }
            else
            {
                (i1, i2) = GetMatchPlayers(index);
            }
            var member = self.Data.Members.GetMember(array[i1]);
            var enemy = self.Data.Members.GetMember(array[i2]);
            if (member != null)
            {
                result.Set("list1", member.TeamList);
                result.Set("role1", await ResolveSimple(member.TeamList));
                result.Set("legion1", Api.Legion.GetFigure(member.Guid));

                long power = 0L;
                if (member.Team != null)
                {
                    foreach (var pair in member.Team)
                        power += ((DData)pair.Value).QueryData("team")?.QueryLong("Power") ?? 0L;
                }
                result.Set("power1", power);
            }
            if (enemy != null)
            {
                result.Set("list2", enemy.TeamList);
                result.Set("role2", await ResolveSimple(enemy.TeamList));
                result.Set("legion2", Api.Legion.GetFigure(enemy.Guid));

                long power = 0L;
                if (enemy.Team != null)
                {
                    foreach (var pair in enemy.Team)
                        power += ((DData)pair.Value).QueryData("team")?.QueryLong("Power") ?? 0L;
                }
                result.Set("power2", power);
            }
            // A result exists only if Combat actually fought the match; a forfeit because one side
            // had no roster stores a winner but no log.
            var br = self.Data.BattleResults.GetResult(group, index);
            if (br != null)
            {
                result.Add("result", br.ResultData);
                result.Add("cache", br.CacheData);
            }
            return result;
        }

        /// <summary>
        /// Returns the stored team data of one fighter from each side of a played match, picked by
        /// guid1 on the left and guid2 on the right, using the same slot lookup as LOAD_MATCH.
        /// </summary>
        public static async ETTask<DData> CMD_G2CS_ZONELEGIONCUP_GET_TEAM(this ZoneLegionCupComponent self, DData args)
        {
            var version = args.QueryLong("version");
            if (version != self.Timer.StartTime)
                return ResponseUtil.CommonError("Data_Expired");

            if (self.Data.IsEmpty)
                return ResponseUtil.Success;

            var group = args.QueryInt("group");
            var index = args.QueryInt("index");
            var guid1 = args.QueryString("guid1", null);
            var guid2 = args.QueryString("guid2", null);
            var profile = self.Data.Profile;
            var array = profile.GetFinalGroup(group);
            if (array == null || index < 0 || array.Length <= index)
                return ResponseUtil.CommonError("");
            var number = array[index];

            if (number <= 0)
                return ResponseUtil.CommonError("");

            var seed = BuildFinalSeed(self.Timer.StartTime, group, index);
            var result = new DData(5);
            result.Set("seed", seed);

            int i1;
            int i2;
            if (group < 8)
            {
                i1 = 0;
                i2 = 1;
            }
            else
            {
                (i1, i2) = GetMatchPlayers(index);
            }
            var member = self.Data.Members.GetMember(array[i1]);
            var enemy = self.Data.Members.GetMember(array[i2]);
            if (member != null)
                result.Set("p1", member.Team.QueryData(guid1));
            if (enemy != null)
                result.Set("p2", enemy.Team.QueryData(guid2));
            return result;
        }

        /// <summary>
        /// With no recorded champion the reply is a bare success; otherwise it holds the champion
        /// count, the stored power, the consecutive-title count, the listed members and the
        /// legion's figure.
        /// </summary>
        public static async ETTask<DData> CMD_G2CS_ZONELEGIONCUP_LAST_CHAMPION(this ZoneLegionCupComponent self, DData args)
        {
            if (string.IsNullOrEmpty(self.Data.LastProfile.LastChampionGuid))
                return ResponseUtil.Success;
            var result = new DData(4);
            result.Set("p1", self.Data.LastProfile.LastChampionIndex);
            result.Set("p2", self.Data.LastProfile.LastChampionPower);
            result.Set("p3", self.Data.LastProfile.LastChampionWinTimes);
            result.Set("p4", self.Data.LastProfile.LastChampionMember);
            result.Set("legion", Api.Legion.GetFigure(self.Data.LastProfile.LastChampionGuid));
            return result;
        }

        #endregion

        public static void Awake(this ZoneLegionCupComponent self)
        {
        }

        /// <summary>
        /// Must finish before Ready, because CreateTimer reads Data.Profile to resume the timer.
        /// </summary>
        public static async ETTask Init(this ZoneLegionCupComponent self)
        {
            self.Data = await GameplayDomain.Create<ZoneLegionCup>();
        }

        public static void Ready(this ZoneLegionCupComponent self)
        {
            self.CreateTimer();
        }

        /// <summary>
        /// Binds OnTimer again onto the existing timer without restarting it, and does nothing
        /// before Ready has made a timer.
        /// </summary>
        public static void Load(this ZoneLegionCupComponent self)
        {
            self.Timer?.SetHandler(self.OnTimer);
        }

        private static void CreateTimer(this ZoneLegionCupComponent self)
        {
            // Disposing the previous timer first keeps two timers from firing handlers on the same
            // data, for example after Reset.
            self.Timer?.Dispose();
            self.Timer = ZoneLegionCupConfig.CreateTimer();
            // Starting from the stored version and state resumes the cycle where the persisted
            // profile left off, not from a fresh season.
            self.Timer.SetHandler(self.OnTimer).Start(self.Data.Profile.Version, self.Data.Profile.State);
        }

        /// <summary>
        /// Dispatches one timer step by state: 1 starts the season, 11 plays the whole bracket, 15
        /// closes the season, and any other state that ZoneLegionCupState reports as done settles a
        /// stage.
        /// </summary>
        static async ETTask OnTimer(this ZoneLegionCupComponent self, ChainTimer timer)
        {
            var state = self.Timer.State;
            switch (state)
            {
                case 1:
                    await OnSeasonBegin(self, timer);
                    break;

                case 11:
                    await OnFinalRace(self, timer);
                    break;

                case 15:
                    await OnSeasonFinish(self, timer);
                    break;

                default:
                    if (ZoneLegionCupState.IsDone(state))
                        await OnRaceDone(self, timer);
                    break;
            }
            // The state is written only after the handler returns, so an exception inside a
            // handler leaves the stored state at its previous value.
            self.Data.Profile.State = state;
        }

        #region 周期处理

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        static void Trace(this ZoneLegionCupComponent self, string message)
        {
            // Prefixes every log line with the season's start time, so traces from different
            // seasons can be told apart.
            Log.Info($"[{"ZoneLegionCup"}({self.Timer.StartTimeDesc})] {message}");
        }

        /// <summary>
        /// Wipes every container and stamps the new season's version; the network handlers compare
        /// incoming versions against this value.
        /// </summary>
        static async ETTask OnSeasonBegin(this ZoneLegionCupComponent self, ChainTimer timer)
        {
            Trace(self, "开始新赛季");
            var cup = self.Data;
            cup.Profile.Clear();
            cup.Members.Clear();
            cup.VoteUsers.Clear();
            cup.VoteMatches.Clear();
            cup.BattleResults.Clear();
            cup.Profile.State = timer.State;
            cup.Profile.Version = timer.StartTime;

            // Entrants and the previous season's count are loaded only while the zone is working;
            // otherwise the season starts empty and every stage handler returns early.
            if (Api.Zone.IsWorking(-1L))
            {
                await LoadFromMatch(self, timer.StartTime);
                // The count is taken at the previous loop's time, so it reports the last season's
                // number of ranked legions, which SyncRemote sends as "last".
                cup.Profile.LastNumber = await Api.Rank.CountAsync(1011, timer.PrevLoopsTime);
            }
            // Pushes the new version and entrant count to the servers, so their clients drop data
            // from the old season.
            self.SyncRemote();
        }

        /// <summary>
        /// Records the season's champion and their standout members into LastProfile, then has each
        /// server balance the top-16 rank list.
        /// </summary>
        static async ETTask OnSeasonFinish(this ZoneLegionCupComponent self, ChainTimer timer)
        {
            Trace(self, "开始赛季结算");
            if (!self.Data.IsEmpty)
            {
                //记录上赛季冠军及参与者信息
                var lastChampionArr = await Api.Rank.QueryMembersAsync(1011, 1, 1, timer.StartTime);
                if (lastChampionArr != null && lastChampionArr.Length > 0)
                {
                    // The index counts how many seasons have produced a champion, and the
                    // win-times counter counts the same legion's consecutive titles, restarting at
                    // 1 when the guid changes.
                    self.Data.LastProfile.LastChampionIndex += 1;
                    if (lastChampionArr[0].Guid == self.Data.LastProfile.LastChampionGuid)
                    {
                        self.Data.LastProfile.LastChampionWinTimes += 1;
                    }
                    else
                    {
                        self.Data.LastProfile.LastChampionWinTimes = 1;
                        self.Data.LastProfile.LastChampionGuid = lastChampionArr[0].Guid;
                    }
                    // The champion is looked up among this season's members, so its summed team
                    // power and its roster come from the teams loaded for the bracket.
                    var currentChampionMember = self.Data.Members.GetMember(self.Data.LastProfile.LastChampionGuid);
                    self.Data.LastProfile.LastChampionPower = 0;
                    foreach (var user in currentChampionMember.Team)
                    {
                        var userData = (DData)user.Value;
                        self.Data.LastProfile.LastChampionPower += (ulong)(userData.QueryData("team")?.QueryLong("Power") ?? 0L);
                    }
                    if (self.Data.LastProfile.LastChampionMember == null)
                        self.Data.LastProfile.LastChampionMember = new DData();
                    self.Data.LastProfile.LastChampionMember.Clear();
                    // The leader is listed first with post 50 and the vice leaders after it with
                    // post 40, each with their best win streak from the bracket.
                    var leaderTimes = currentChampionMember.MaxMemberWinTimes.QueryInt(currentChampionMember.LeaderGuid);
                    self.Data.LastProfile.LastChampionMember.Set(currentChampionMember.LeaderGuid, new DData("post", 50, "name", await Api.Figure.GetNameAsync(currentChampionMember.LeaderGuid), "icon", await Api.Figure.GetIconAsync(currentChampionMember.LeaderGuid), "times", leaderTimes));
                    // Counts how many entries have been listed so far; the leader makes it start
                    // at 1.
                    var recordMemberCount = 1;
                    for (int i = 0; i < currentChampionMember.ViceList.Count; i++)
                    {
                        var viceTimes = currentChampionMember.MaxMemberWinTimes.QueryInt(currentChampionMember.ViceList[i]);
                        self.Data.LastProfile.LastChampionMember.Set(currentChampionMember.ViceList[i], new DData("post", 40, "name", await Api.Figure.GetNameAsync(currentChampionMember.ViceList[i]), "icon", await Api.Figure.GetIconAsync(currentChampionMember.ViceList[i]), "times", viceTimes));
                        recordMemberCount++;
                    }
                    //军团成员最高连胜次数
                    var moreWinGuid = string.Empty;
                    var moreWinTimes = 0;
                    // Finds the unlisted member with the highest best streak, using a strict
                    // comparison, so on a tie the first one in iteration order is kept.
                    foreach (var item in currentChampionMember.MaxMemberWinTimes)
                    {
                        if (!self.Data.LastProfile.LastChampionMember.ContainsKey(item.Key))
                        {
                            if ((int)item.Value > moreWinTimes)
                            {
                                moreWinTimes = (int)item.Value;
                                moreWinGuid = item.Key;
                            }
                        }
                    }
                    if (!string.IsNullOrEmpty(moreWinGuid))
                    {
                        //单局最佳玩家连胜次数大于1次才会记录
                        if (moreWinTimes > 1)
                        {
                            self.Data.LastProfile.LastChampionMember.Set(moreWinGuid, new DData("post", 0, "times", moreWinTimes, "name", await Api.Figure.GetNameAsync(moreWinGuid), "icon", await Api.Figure.GetIconAsync(moreWinGuid)));
                            recordMemberCount++;
                        }
                    }
                    //其余战力最高玩家
                    if (recordMemberCount < currentChampionMember.TeamList.Count)
                    {
                        for (int i = recordMemberCount + 1; i <= 5; i++)
                        {
                            var member = string.Empty;
                            long maxPower = 0;
                            foreach (var item in currentChampionMember.Team)
                            {
                                long teamPower = ((DData)item.Value).QueryData("team")?.QueryLong("Power") ?? 0L;
                                if (!self.Data.LastProfile.LastChampionMember.ContainsKey(item.Key))
                                {
                                    if (teamPower > maxPower)
                                    {
                                        maxPower = teamPower;
                                        member = item.Key;
                                    }
                                }
                            }
                            if (!string.IsNullOrEmpty(member))
                                self.Data.LastProfile.LastChampionMember.Set(member, new DData("post", 0, "name", await Api.Figure.GetNameAsync(member), "icon", await Api.Figure.GetIconAsync(member)));
                        }
                    }
                    self.Data.LastProfile.LastChampionMember = self.Data.LastProfile.LastChampionMember;
                }
                Trace(self, $"赛季结算点{timer.GetNodeTimeDesc()}开始结算{timer.StartTimeDesc}排行");
                // Balancing uses the 16 best entries of the season's rank list, and the node time
                // is passed on so the servers stamp the balance with the timer's settlement point.
                var records = await Api.Rank.QueryRecordsAsync(1011, 1, 16, timer.StartTime);
                await self.DoSeasonFinishBalance(records, timer.GetNodeTime());
                Trace(self, $"赛季结算点{timer.GetNodeTimeDesc()}完成结算{timer.StartTimeDesc}排行，共{(records == null ? 0 : records.Length)}个军团");

                await Api.Rank.BalanceRankAsync(1011, timer.StartTime, timer.GetNodeTime());
            }
            Trace(self, "赛季结束");
        }

        /// <summary>
        /// Reruns the season balance for one server only; cfg.Id filters the records to legions
        /// whose guid belongs to that app.
        /// </summary>
        public static async ETTask TrySeasonFinishBalance(this ZoneLegionCupComponent self, long rankDate, long time, int distId)
        {
            var cfg = GameServerConfigCategory.Instance.GetDist(distId);
            if (cfg == null)
            {
                Log.Error($"{nameof(ZoneLegionCupComponent)}.{nameof(TrySeasonFinishBalance)} not find dist({distId}).");
                return;
            }
            var records = await Api.Rank.QueryRecordsAsync(1011, 1, 16, rankDate);
            await self.DoSeasonFinishBalance(records, time, cfg.Id);
        }

        /// <summary>
        /// Groups the rank records by the app id encoded in each legion guid, then sends one
        /// balance request per app in parallel; a target of 0 keeps every app, and a null record
        /// array sends nothing.
        /// </summary>
        static async ETTask DoSeasonFinishBalance(this ZoneLegionCupComponent self, RankRecord[] records, long time, int target = 0)
        {
            if (records != null)
            {
                var config = new Dictionary<int, List<RankRecord>>();
                foreach (var r in records)
                    BuildBilataral(config, r, target);

                if (config.Count > 0)
                {
                    using (var task = MultiTask.Create())
                    {
                        foreach (var pair in config)
                            task.Add(self.SendSeasonFinishBalanceAsync(pair.Key, pair.Value, time));
                        await task.Run();
                    }
                }
            }
        }

        /// <summary>
        /// Sends one app its list of ranked legions plus each legion's best member streaks; a
        /// missing config or a failed reply is only logged and not retried.
        /// </summary>
        static async ETTask SendSeasonFinishBalanceAsync(this ZoneLegionCupComponent self, int appId, List<RankRecord> list, long time)
        {
            var config = GameServerConfigCategory.Instance.Get(appId);
            if (config == null)
            {
                Log.Error($"{nameof(ZoneLegionCupComponent)}.{nameof(SendSeasonFinishBalanceAsync)} not find dist({appId}).");
                return;
            }
            Trace(self, $"开始通知({config.DistId}/{config.Name})进行赛季结算，共{list.Count}支队伍");

            //收集军团成员连胜数据
            var times = new DData();
            for (int i = 0; i < list.Count; i++)
            {
                // Legions that are not members or have no streak data are left out of "times", so
                // the receiver must handle a missing key.
                var member = self.Data.Members.GetMember(list[i].Guid);
                if (member?.MaxMemberWinTimes?.Count > 0)
                    times.Add(list[i].Guid, member.MaxMemberWinTimes);
            }
            var args = new DData("list", list, "time", time, "times", times);
            var result = await InnerCommand.Send(config.InnerIPPort, (ushort)InnerCmd.ZoneLegionCupFinishBalance, args);
            if (!ErrType.IsSuccess(result))
            {
                Trace(self, $"通知({config.DistId}/{config.Name})进行赛季结算失败：{result}");
            }
            else
            {
                Trace(self, $"通知({config.DistId}/{config.Name})进行赛季结算成功");
            }
        }

        /// <summary>
        /// Fights one duel between the roster entries at slotArr[0] on the left and slotArr[1] on
        /// the right, passing each fighter's current streak, then adds one to the winner's streak.
        /// For example, if the left fighter had 2 wins and wins again, its count becomes 3.
        /// </summary>
        static async ETTask<DData> TryStartBattle(ZoneLegionCupMember member1, ZoneLegionCupMember member2, int[] slotArr, long seed, DData cache1, DData cache2)
        {
            string leftGuid = member1.TeamList[slotArr[0]];
            string rightGuid = member2.TeamList[slotArr[1]];
            var result = await StartBattle(seed, member1.Team.QueryData(leftGuid), member2.Team.QueryData(rightGuid),
                member1.MemberWinTimes?.QueryInt(leftGuid) ?? 0, member2.MemberWinTimes?.QueryInt(rightGuid) ?? 0, cache1, cache2);
            var isWin = result.QueryBoolean("iswin");
            if (isWin)
                member1.MemberWinTimes?.AddInt(leftGuid, 1);
            else
                member2.MemberWinTimes?.AddInt(rightGuid, 1);
            return result;
        }

        /// <summary>
        /// Queries the battle service at most twice; when both attempts fail or anything throws,
        /// the outcome falls back to a power comparison. The fallback holds only "iswin", so
        /// callers see no "fill" section and store no cache or cost time.
        /// </summary>
        static async ETTask<DData> StartBattle(long seed, DData team1, DData team2, int team1WinTimes, int team2WinTimes, DData cache1, DData cache2)
        {
            try
            {
                var retry = 2;
                while (retry > 0)
                {
                    var query = new DData("seed", seed, "team", team1, "eteam", team2, "win1", team1WinTimes, "win2", team2WinTimes);
                    if (cache1 != null)
                        query.Set("teamcache", cache1);
                    if (cache2 != null)
                        query.Set("eteamcache", cache2);

                    // The cache arguments are added only when present, so a fighter's first duel
                    // is sent without carried-over state.
                    var result = await BattleHelper.QueryBattle(BattleType.LegionCup, query);
                    if (result == null || !ErrType.IsSuccess(result))
                    {
                        if (--retry <= 0)
                        {
                            Log.Error(result?.ToString() ?? $"[ZoneLegionCup]战斗错误，无返回 : {query}");
                            return ComparePower(team1, team2);
                        }
                        continue;
                    }
                    // Only the "logDb" section goes back; Combat reads iswin and fill from it.
                    return result.QueryData("logDb");
                }
            }
            catch (Exception e)
            {
                Log.Error(e);
            }

            //出错时，进行队伍战力比较，战力的队伍胜利
            return ComparePower(team1, team2);
        }

        /// <summary>
        /// Decides a duel by team Power: a missing team loses, and equal power goes to team1. If
        /// either Power value is null, the lifted &gt;= comparison is false, so team2 wins.
        /// </summary>
        static DData ComparePower(DData team1, DData team2)
        {
            if (team2 == null)
                return new DData("iswin", true);
            if (team1 == null)
                return new DData("iswin", false);
            var tp1 = team1.QueryData("team")?.QueryLong("Power");
            var tp2 = team2.QueryData("team")?.QueryLong("Power");
            return new DData("iswin", tp1 >= tp2);
        }

        /// <summary>
        /// Returns the absolute difference between the two members' summed team power, or 0 when
        /// either side sums to 0. Equal totals return 1 and not 0, so SelectFinalVote, which skips
        /// a delta of 0, can still pick a perfectly even match; for example, 1500 against 1500
        /// gives 1, and 2000 against 1500 gives 500.
        /// </summary>
        static ulong CalcPowerDelta(this ZoneLegionCupMemberContainer self, int lhs, int rhs)
        {
            var member = self.GetMember(lhs);
            ulong left = 0;
            if (member != null && member.Team != null)
            {
                foreach (var pair in member.Team)
                {
                    var _d = (DData)pair.Value;
                    left += (ulong)(_d.QueryData("team")?.QueryLong("Power") ?? 0L);
                }
            }
            member = self.GetMember(rhs);
            ulong right = 0;
            if (member != null && member.Team != null)
            {
                foreach (var pair in member.Team)
                {
                    var _d = (DData)pair.Value;
                    right += (ulong)(_d.QueryData("team")?.QueryLong("Power") ?? 0L);
                }
            }
            if (left == 0 || right == 0)
                return 0;
            var ret = left > right ? left - right : right - left;
            return ret == 0 ? 1UL : ret;
        }

        /// <summary>
        /// Runs one battle from ready-made arguments; a failed or empty reply is logged and counts
        /// as a left-side win.
        /// </summary>
        public static async ETTask<bool> StartBattle(DData args)
        {
            var result = await BattleHelper.QueryBattle(BattleType.LegionCup, args);
            if (result == null || !ErrType.IsSuccess(result))
            {
                Log.Error(result?.ToString() ?? $"[ZoneLegionCup]战斗错误，无返回 : {args}");
                return true;
            }
            return result.QueryData("logDb").QueryBoolean("iswin");
        }

        /// <summary>
        /// Packs a vote match: p1/p2/p9 for the left member and p3/p4/p10 for the right one, which
        /// are present only when rhs is positive. p5 holds the seed and p6 is 1 when the left side
        /// won, otherwise 2.
        /// </summary>
        static DData BuildVoteMatch(ZoneLegionCupMemberContainer members, int lhs, int rhs, int winner, long seed)
        {
            var result = rhs > 0 ? new DData(9) : new DData(7);

            var m = members.GetMember(lhs);
            result.Set("p1", m.Guid);
            result.Set("p2", m.Team);
            result.Set("p9", m.TeamList);

            if (rhs > 0)
            {
                m = members.GetMember(rhs);
                result.Set("p3", m.Guid);
                result.Set("p4", m.Team);
                result.Set("p10", m.TeamList);
            }

            result.Set("p5", seed);
            result.Set("p6", winner == lhs ? 1 : 2);
            result.Set("ver", BattleMgr.FVersion);

            return result;
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        static long BuildFinalSeed(long time, int group, int index)
            => time + ((group << 6) | index);

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        static int BuildFinalSeed(int group, int index)
            => (group << 6) | index;

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        static int EncodeOpponent(int target, int seed)
            => (target << 12) | seed;

        static (int target, int seed) DecodeOpponent(int value)
        {
            var seed = value >> 12;
            var target = value & 0b11_1111_1111;
            return (seed, target);
        }

        /// <summary>
        /// Applies the per-group refresh to groups 0 through 7, the group stage.
        /// </summary>
        static void RefreshFinalOpponent(this ZoneLegionCupComponent self, int begin, int num)
        {
            for (var i = 0; i < 8; i++)
                self.RefreshFinalOpponent(i, begin, num);
        }

        /// <summary>
        /// Points both fighters of each pair in [begin, begin + num) at each other, along with the
        /// seed of the pair's winner slot, which starts at begin + num. For example, begin 0 and
        /// num 2 pair slots 0 and 1 with winner slot 2; a slot holding 0 is a bye and gets no link.
        /// </summary>
        static void RefreshFinalOpponent(this ZoneLegionCupComponent self, int group, int begin, int num)
        {
            var profile = self.Data.Profile;
            var array = profile.GetFinalGroup(group);
            if (array == null)
                return;
            var winBegin = begin + num;
            var seed = begin + num;
            var members = self.Data.Members;
            for (var i = begin; i < winBegin; i += 2)
            {
                var p1 = array[i];
                var p2 = array[i + 1];
                if (p1 > 0)
                    members.GetMember(p1).Opponent = EncodeOpponent(p2, BuildFinalSeed(group, seed));
                if (p2 > 0)
                    members.GetMember(p2).Opponent = EncodeOpponent(p1, BuildFinalSeed(group, seed));
                seed++;
            }
        }

        static void ClearFinalOpponent(this ZoneLegionCupComponent self, int begin, int num)
        {
            for (var i = 0; i < 5; i++)
                self.ClearFinalOpponent(i, begin, num);
        }

        /// <summary>
        /// Resets the opponent link to 0 for every occupied slot in the given pair range of one
        /// group, ahead of the next stage's refresh.
        /// </summary>
        static void ClearFinalOpponent(this ZoneLegionCupComponent self, int group, int begin, int num)
        {
            var profile = self.Data.Profile;
            var array = profile.GetFinalGroup(group);
            if (array == null)
                return;
            var members = self.Data.Members;
            var winBegin = begin + num;
            for (var i = begin; i < winBegin; i += 2)
            {
                var p1 = array[i];
                var p2 = array[i + 1];
                if (p1 > 0)
                    members.GetMember(p1).Opponent = 0;
                if (p2 > 0)
                    members.GetMember(p2).Opponent = 0;
            }
        }

        /// <summary>
        /// Plays the entire bracket while in this one state: it seeds the groups, fights the group
        /// stage, then the quarterfinals, semifinals, third-place match and final, and picks a vote
        /// match for each stage. Scores are not applied here; OnRaceDone settles them stage by
        /// stage.
        /// </summary>
        static async ETTask OnFinalRace(this ZoneLegionCupComponent self, ChainTimer timer)
        {
            Trace(self, "开始晋级赛匹配");

            if (self.Data.IsEmpty)
            {
                Trace(self, "参赛选手为0人");
                return;
            }
            var time = timer.StartTime;

            //小组循环赛
            Trace(self, "进行小组赛分组匹配");
            var profile = self.Data.Profile;
            var members = self.Data.Members;
            members.RefreshRank();

            var rankMembers = members.Ranks;
            var count = rankMembers.Count;
            var slotOrder = 0;
            // The first SlotOrder entry picks which of the three group slots the top eight occupy,
            // and the next entry is used for the second dealing round.
            var firstSlot = ZoneLegionCupConfig.SlotOrder[slotOrder++];

            //第一阶段8个晋级名额，按照积分排序获取前8名AB队进入
            for (var i = 0; i < Math.Min(8, count); i++)
            {
                // Each group holds two fighter slots and one winner slot; index 2 is where
                // DoFinalMatch writes the winner of pair (0, 1).
                var array = new[] { 0, 0, 0 };
                var member = rankMembers[i];
                // Entering the cup adds 200 to the score and resets the win streak before any
                // match is settled.
                member.OnCup(time);
                array[firstSlot] = member.No;
                profile.SetFinalGroup(i, array);
            }

            if (count > 8)
            {
                //将剩下的玩家打散放置到不同小组1中
                rankMembers = rankMembers.Skip(8).Take(8).ToList();
                RandomX.I.Disorder(rankMembers);
                for (int i = 0, listCount = rankMembers.Count; i < listCount;)
                {
                    firstSlot = ZoneLegionCupConfig.SlotOrder[slotOrder++];
                    for (int g = 0; g < 8; g++)
                    {
                        var member = rankMembers[i];
                        member.OnCup(time);
                        profile.SetFinalGroupSlot(g, firstSlot, member.No);

                        if (++i >= listCount)
                            break;
                    }
                }
            }

            //刷新各小组对手关系
            foreach (ZoneLegionCupMember member in members.Values)
                member.Opponent = 0;

            Trace(self, "更新小组赛第1轮对手信息");
            self.RefreshFinalOpponent(0, 2);  //刷新小组赛第1轮对手

            Trace(self, "同步晋级赛选手队伍数据");
            // Teams must be loaded before any battle, because Combat treats a member without a
            // TeamList as a forfeit.
            await self.LoadMembersTeam();

            Trace(self, "进行小组赛第1轮战斗");
            for (var i = 0; i < 8; i++)
                await self.DoFinalMatch(i, 0, 2, time);  //小组赛阶段第1轮

            // Picks one group-stage pair across groups 0 to 7 as the vote match for the first
            // final round.
            self.SelectFinalVote(ZoneLegionCupConfig.GetFinalRound(1), 0, 2, time);  //选择一个4强进入总决赛的对战

            Trace(self, "进行总决赛分组匹配及战斗");
            var djsmembers = new List<int>(8);
            // Collects each group's winner from slot 2, so at most eight teams move on; groups
            // where no match was fought add nothing.
            for (var i = 0; i < 8; i++)
            {
                var value = profile.GetFinalGroupSlot(i, 2);
                if (value > 0)
                    djsmembers.Add(value);
            }
            // Ranks now holds only these winners, sorted by rank score, and LOAD_GROUPS later
            // rebuilds it from all members.
            self.Data.Members.RefreshRank(djsmembers); //统计前8支队伍
            var rankMembers2 = self.Data.Members.Ranks;
            var count2 = rankMembers2.Count;
            // The first four and the rest are shuffled separately, so teams mix only within their
            // rank band before taking their bracket slots.
            if (count2 > 4)
            {
                // 将第一轮未获胜队伍打散
                RandomX.I.Disorder(rankMembers2, 0, 4);
                // 将第一轮获胜队伍打散
                RandomX.I.Disorder(rankMembers2, 4, count2 - 4);
            }
            else
            {
                RandomX.I.Disorder(rankMembers2, 0, count2);
            }

            var group = 8;
            // Bracket layout: slots 0 to 7 are the quarterfinal pairs and 8 to 11 their winners,
            // which are also the semifinal pairs. Slots 12 and 13 are the semifinal winners and
            // final pair, 14 is the champion, 15 and 16 the third-place pair, and 17 its winner.
            var array2 = new int[18];
            for (var i = 0; i < count2; i++)
            {
                // FinalSlotOrder maps each rank position to a bracket slot; with fewer than eight
                // winners the unused slots stay 0 and become byes.
                var index = ZoneLegionCupConfig.FinalSlotOrder[i];
                array2[index] = rankMembers2[i].No;
            }
            profile.SetFinalGroup(group, array2);

            Trace(self, "进行4强赛战斗");
            await self.DoFinalMatch(group, 0, 8, time);

            self.SelectFinalVote2(ZoneLegionCupConfig.GetFinalRound(2), 0, 8, time);

            Trace(self, "进行半决赛战斗");
            await self.DoFinalMatch(group, 8, 4, time);

            //安排冠亚军及季军赛名额
            self.SelectFinalVote2(ZoneLegionCupConfig.GetFinalRound(3), 8, 4, time);
            Trace(self, "进行季军赛战斗");
            // Puts each semifinal's loser into the third-place pair. For example, if slot 8 holds
            // 3, slot 9 holds 5 and the winner in slot 12 is 5, then slot 15 gets 3.
            array2[15] = array2[8] == array2[12] ? array2[9] : array2[8];
            array2[16] = array2[10] == array2[13] ? array2[11] : array2[10];
            await self.DoFinalMatch(group, 15, 2, time);
            self.SelectFinalVote2(ZoneLegionCupConfig.GetFinalRound(4), 15, 2, time);
            Trace(self, "进行冠军赛战斗");
            await self.DoFinalMatch(group, 12, 2, time);
            self.SelectFinalVote2(ZoneLegionCupConfig.GetFinalRound(5), 12, 2, time);
        }

        /// <summary>
        /// Chooses the vote match from the group-stage groups 0 to 7.
        /// </summary>
        static void SelectFinalVote(this ZoneLegionCupComponent self, int round, int begin, int num, long time)
        {
            self.SelectFinalVote(0, 7, round, begin, num, time);
        }

        /// <summary>
        /// Chooses the vote match from the final bracket alone, group 8.
        /// </summary>
        static void SelectFinalVote2(this ZoneLegionCupComponent self, int round, int begin, int num, long time)
        {
            self.SelectFinalVote(8, 8, round, begin, num, time);
        }

        /// <summary>
        /// Picks the fully filled pair with the smallest non-zero power gap across the given groups
        /// and saves it as the vote match for the round. If no pair qualifies, one is drawn at
        /// random, and pairs with two entrants get 1000 added to their weight, so they beat any
        /// bye.
        /// </summary>
        static void SelectFinalVote(this ZoneLegionCupComponent self, int lower, int upper, int round, int begin, int num, long time)
        {
            var profile = self.Data.Profile;
            var members = self.Data.Members;

            var lhs = 0;
            var rhs = 0;
            var winner = 0;
            long seed = 0;
            int index = -1;
            // Starts at the largest value, so the first qualifying pair is taken; because the
            // check is strictly smaller, the earliest pair wins ties.
            ulong delta = ulong.MaxValue;
            int winBeginIndex;

            for (var i = lower; i <= upper; i++)
            {
                var array = profile.GetFinalGroup(i);
                if (array == null)
                    continue;
                winBeginIndex = begin + num;
                var seedIndex = begin + num;

                for (var j = begin; j < winBeginIndex; j += 2, seedIndex++)
                {
                    var number1 = array[j];
                    var number2 = array[j + 1];
                    if (number1 == 0 || number2 == 0)
                        continue;

                    var _delta = members.CalcPowerDelta(number1, number2);
                    if (_delta > 0 && _delta < delta) {
                        delta = _delta;
                        lhs = number1;
                        rhs = number2;
                        // The winner is read from the pair's winner slot, which the battles
                        // already filled, so the vote's outcome is fixed when it is chosen.
                        winner = array[seedIndex];
                        seed = BuildFinalSeed(time, i, seedIndex);
                        index = ZoneLegionCupConfig.BuildVoteIndex(i, seedIndex);
                    }
                }
            }

            if (index < 0)
            {
                var max = 0;
                for (var i = lower; i <= upper; i++)
                {
                    var array = profile.GetFinalGroup(i);
                    if (array == null)
                        continue;
                    winBeginIndex = begin + num;
                    var seedIndex = begin + num;

                    for (var j = begin; j < winBeginIndex; j += 2, seedIndex++)
                    {
                        var number1 = array[j];
                        var number2 = array[j + 1];
                        if (number1 == 0 && number2 == 0)
                            continue;

                        // A bye pair weighs 1 to 1000 and a full pair 1001 to 2000, so a bye is
                        // chosen only when no full pair exists in range.
                        var weight = RandomX.I.Next(1000) + 1;
                        if (number1 != 0 && number2 != 0)
                            weight += 1000;
                        if (weight > max)
                        {
                            max = weight;
                            lhs = number1;
                            rhs = number2;
                            winner = array[seedIndex];
                            seed = BuildFinalSeed(time, i, seedIndex);
                            index = ZoneLegionCupConfig.BuildVoteIndex(i, seedIndex);
                        }
                    }
                }
            }

            // No match is saved when every pair in range is empty, and then the round has no vote
            // match or vote index.
            if (index >= 0)
            {
                var match = BuildVoteMatch(self.Data.Members, lhs, rhs, winner, seed);
                profile.SetVoteIndex(round, index);
                self.Data.VoteMatches.AddMatch(round, match);
            }
        }

        /// <summary>
        /// Fights each pair in [begin, begin + num) of a group and writes each winner into the
        /// slots starting at begin + num, then stores the array back on the profile.
        /// </summary>
        static async ETTask DoFinalMatch(this ZoneLegionCupComponent self, int group, int begin, int num, long time)
        {
            var profile = self.Data.Profile;
            var array = profile.GetFinalGroup(group);
            if (array == null)
                return;

            var winBeginIndex = begin + num;
            var seedIndex = begin + num;
            var members = self.Data.Members;

            for (var i = begin; i < winBeginIndex; i += 2)
            {
                var myNum = array[i];
                var enemyNum = array[i + 1];

                // An empty pair still moves the winner slot forward, so later pairs keep their
                // slot positions; its winner slot stays 0.
                if (myNum == 0 && enemyNum == 0)
                {
                    ++seedIndex;
                    continue;
                }

                await self.Combat(members, myNum, enemyNum, array, group, seedIndex++, time);
            }
            profile.SetFinalGroup(group, array);
        }

        /// <summary>
        /// Decides one match between two legions and writes the winner's number into result[index].
        /// A side that is missing or has no roster forfeits, and if both lack rosters the left side
        /// wins. Otherwise rosters fight across three arenas, and a fighter keeps its place until
        /// it loses.
        /// </summary>
        static async ETTask Combat(this ZoneLegionCupComponent self, ZoneLegionCupMemberContainer members, int lhs, int rhs, int[] result, int group, int index, long time)
        {
            var member1 = members.GetMember(lhs);
            var member2 = members.GetMember(rhs);

            var winner = lhs;
            if (member2 == null || member2.TeamList == null)
            {
                winner = lhs;
            }
            else if (member1 == null || member1.TeamList == null)
            {
                winner = rhs;
            }
            else
            {
                long seed = BuildFinalSeed(time, group, index);
                int[] slotArr1 = new int[] { -1, -1 };
                int[] slotArr2 = new int[] { -1, -1 };
                int[] slotArr3 = new int[] { -1, -1 };
                var battleResult = new DData();
                var cacheData = new DData();
                // The next unused roster position on each side; each arena refill moves them
                // forward, and the match ends when a side runs out.
                int index1 = 0, index2 = 0;
                // Per-match streaks start from zero, while the best streaks in MaxMemberWinTimes
                // carry across matches and are merged at the end.
                member1.MemberWinTimes?.Clear();
                member2.MemberWinTimes?.Clear();

                var round = 0;
                bool isBattle1, isBattle2, isBattle3;

                do
                {
                    //填充擂台上的位置
                    FillIndex(ref slotArr1, ref index1, member1.TeamList.Count, ref index2, member2.TeamList.Count);
                    FillIndex(ref slotArr2, ref index1, member1.TeamList.Count, ref index2, member2.TeamList.Count);
                    FillIndex(ref slotArr3, ref index1, member1.TeamList.Count, ref index2, member2.TeamList.Count);

                    isBattle1 = slotArr1[0] != -1 && slotArr1[1] != -1;
                    isBattle2 = slotArr2[0] != -1 && slotArr2[1] != -1;
                    isBattle3 = slotArr3[0] != -1 && slotArr3[1] != -1;

                    // When no arena holds both sides, a right fighter from another arena is moved
                    // in beside a waiting left fighter. For example, if arena 1 has only a left
                    // fighter and arena 3 only a right one, the right fighter moves to arena 1.
                    if (!isBattle1 && !isBattle2 && !isBattle3)
                    {
                        //临时补循环位置
                        if (slotArr1[0] != -1 && Fill(ref slotArr1, ref slotArr1, ref slotArr2, ref slotArr3))
                            isBattle1 = true;
                        else if (slotArr2[0] != -1 && Fill(ref slotArr2, ref slotArr1, ref slotArr2, ref slotArr3))
                            isBattle2 = true;
                        else if (slotArr3[0] != -1 && Fill(ref slotArr3, ref slotArr1, ref slotArr2, ref slotArr3))
                            isBattle3 = true;
                    }

                    // Records the roster indices in each arena for the client's replay under keys
                    // "round_arena_side", where -1 means an empty seat.
                    battleResult.Set($"{round + 1}_1_1", slotArr1[0]);
                    battleResult.Set($"{round + 1}_1_2", slotArr1[1]);
                    battleResult.Set($"{round + 1}_2_1", slotArr2[0]);
                    battleResult.Set($"{round + 1}_2_2", slotArr2[1]);
                    battleResult.Set($"{round + 1}_3_1", slotArr3[0]);
                    battleResult.Set($"{round + 1}_3_2", slotArr3[1]);

                    //队伍1战斗
                    if (isBattle1)
                    {
                        // The cache for each fighter is the latest one stored up to the current round. The
                        // winner's cache is stored under round + 1 below, so only a fighter who
                        // stays on stage brings state into the next duel.
                        var radarDB = await TryStartBattle(member1, member2, slotArr1, seed, QueryCache(cacheData, member1.TeamList[slotArr1[0]], round), QueryCache(cacheData, member2.TeamList[slotArr1[1]], round));
                        var iswin = radarDB.QueryBoolean("iswin");
                        var fill = radarDB.QueryData("fill");
                        var tcache = iswin ? fill?.QueryData("teamcache") : fill?.QueryData("eteamcache");
                        var keystr = iswin ? member1.TeamList[slotArr1[0]] : member2.TeamList[slotArr1[1]];
                        // The winner's post-battle state from "fill" is saved under its guid with
                        // the next round number, and QueryCache looks for it there.
                        cacheData.Set($"{keystr}_{round + 1}", tcache);

                        //胜利的继续下个回合战斗
                        if (iswin)
                            slotArr1[1] = -1;
                        else
                            slotArr1[0] = -1;

                        // For the replay, 1 marks a left win and 2 a right win, and "ct" holds the
                        // reported cost time, or 0 after a fallback result.
                        battleResult.Set($"{round + 1}_1_w", iswin ? 1 : 2);
                        battleResult.Set($"{round + 1}_1_ct", fill?.QueryFloat("CostTime") ?? 0);
                    }

                    //队伍2战斗
                    if (isBattle2)
                    {
                        var radarDB = await TryStartBattle(member1, member2, slotArr2, seed, QueryCache(cacheData, member1.TeamList[slotArr2[0]], round), QueryCache(cacheData, member2.TeamList[slotArr2[1]], round));
                        var iswin = radarDB.QueryBoolean("iswin");
                        var fill = radarDB.QueryData("fill");
                        var tcache = iswin ? fill?.QueryData("teamcache") : fill?.QueryData("eteamcache");
                        var keystr = iswin ? member1.TeamList[slotArr2[0]] : member2.TeamList[slotArr2[1]];
                        cacheData.Set($"{keystr}_{round + 1}", tcache);

                        //胜利的继续下个回合战斗
                        if (iswin)
                            slotArr2[1] = -1;
                        else
                            slotArr2[0] = -1;

                        battleResult.Set($"{round + 1}_2_w", iswin ? 1 : 2);
                        battleResult.Set($"{round + 1}_2_ct", fill?.QueryFloat("CostTime") ?? 0);
                    }

                    //队伍3战斗
                    if (isBattle3)
                    {
                        var radarDB = await TryStartBattle(member1, member2, slotArr3, seed, QueryCache(cacheData, member1.TeamList[slotArr3[0]], round), QueryCache(cacheData, member2.TeamList[slotArr3[1]], round));
                        var iswin = radarDB.QueryBoolean("iswin");
                        var fill = radarDB.QueryData("fill");
                        var tcache = iswin ? fill?.QueryData("teamcache") : fill?.QueryData("eteamcache");
                        var keystr = iswin ? member1.TeamList[slotArr3[0]] : member2.TeamList[slotArr3[1]];
                        cacheData.Set($"{keystr}_{round + 1}", tcache);

                        //胜利的继续下个回合战斗
                        if (iswin)
                            slotArr3[1] = -1;
                        else
                            slotArr3[0] = -1;

                        battleResult.Set($"{round + 1}_3_w", iswin ? 1 : 2);
                        battleResult.Set($"{round + 1}_3_ct", fill?.QueryFloat("CostTime") ?? 0);
                    }

                    round++;
                }
                while (isBattle1 || isBattle2 || isBattle3);

                // The loop ends once no arena holds a pair; the side with a fighter still seated
                // has roster members left, so any remaining left fighter means the left legion
                // won.
                if ((slotArr1[0] != -1) || (slotArr2[0] != -1) || (slotArr3[0] != -1))
                    winner = lhs;
                else
                    winner = rhs;
                battleResult.Set("end", round);
                // The log and caches are stored under the winner slot index, which is how the
                // LOAD_MATCH and VOTE_MATCH handlers find them.
                self.Data.BattleResults.AddResult(group, index, new DData("p1", battleResult, "p2", cacheData));
            }

            result[index] = winner;

            // Folds the match's streaks into each member's best streaks, keeping the larger value
            // per guid.
            if (member1 != null && member1.MemberWinTimes != null)
            {
                foreach (var win in member1.MemberWinTimes)
                {
                    var maxWin = member1.MaxMemberWinTimes.QueryInt(win.Key);
                    if ((int)win.Value > maxWin)
                        member1.MaxMemberWinTimes.SetInt(win.Key, (int)win.Value);
                }
            }
            if (member2 != null && member2.MemberWinTimes != null)
            {
                foreach (var win in member2.MemberWinTimes)
                {
                    var maxWin = member2.MaxMemberWinTimes.QueryInt(win.Key);
                    if ((int)win.Value > maxWin)
                        member2.MaxMemberWinTimes.SetInt(win.Key, (int)win.Value);
                }
            }
        }

        /// <summary>
        /// Seats fighters in one arena: an empty arena is filled only if both rosters still have
        /// someone left, and an arena with one vacated side refills just that side. For example,
        /// with two rosters of five, the first three calls seat (0,0), (1,1) and (2,2).
        /// </summary>
        static void FillIndex(ref int[] slotArr, ref int indexLeft, int listCountLeft, ref int indexRight, int listCountRight)
        {
            if (slotArr[0] == -1 && slotArr[1] == -1)
            {
                if (indexLeft < listCountLeft && indexRight < listCountRight)
                {
                    slotArr[0] = indexLeft++;
                    slotArr[1] = indexRight++;
                }
            }
            else
            {
                if (slotArr[0] == -1 && indexLeft < listCountLeft)
                    slotArr[0] = indexLeft++;
                if (slotArr[1] == -1 && indexRight < listCountRight)
                    slotArr[1] = indexRight++;
            }
        }

        /// <summary>
        /// Moves the first right-side fighter found in arenas 1 to 3 into slotArr's right seat and
        /// empties its old seat; it returns false when no right fighter is seated anywhere.
        /// </summary>
        static bool Fill(ref int[] slotArr, ref int[] slotArr1, ref int[] slotArr2, ref int[] slotArr3)
        {
            if (slotArr1[1] != -1)
            {
                slotArr[1] = slotArr1[1];
                slotArr1[1] = -1;
                return true;
            }
            if (slotArr2[1] != -1)
            {
                slotArr[1] = slotArr2[1];
                slotArr2[1] = -1;
                return true;
            }
            if (slotArr3[1] != -1)
            {
                slotArr[1] = slotArr3[1];
                slotArr3[1] = -1;
                return true;
            }
            return false;
        }

        /// <summary>
        /// Returns the newest cache saved for the guid, searching round numbers from round down to
        /// 1. For example, a fighter that won in rounds 1 and 2 is found under key _2 at round 3;
        /// round 0 or no earlier win returns null.
        /// </summary>
        private static DData QueryCache(DData cacheData, string guid, int round)
        {
            for (var r = round; r > 0; r--)
            {
                var key = $"{guid}_{r}";
                if (cacheData.ContainsKey(key))
                    return cacheData.QueryData(key);
            }
            return null;
        }

        #endregion

        /// <summary>
        /// Settles the stage that has just ended, moves the opponent links to the next stage, then
        /// pays spectators whose vote matched the result.
        /// </summary>
        static async ETTask OnRaceDone(this ZoneLegionCupComponent self, ChainTimer timer)
        {
            if (self.Data.IsEmpty)
                return;
            var time = timer.StartTime;
            var cupRound = ZoneLegionCupState.GetRound(timer.State);
            var members = self.Data.Members;

            var djsRound = ZoneLegionCupState.GetFinalRound(timer.State);
            Trace(self, $"晋级赛第{djsRound}轮已结束，结算积分");
            // Final round 1 is the group stage, settled per group with no extra score; rounds 2 to
            // 4 settle the bracket stages.
            if (djsRound <= 1)
            {
                for (var i = 0; i < 8; i++)
                {
                    var array = self.Data.Profile.GetFinalGroup(i);
                    switch (djsRound)
                    {
                        case 1:
                            members.SettleGroupScore(cupRound, array, i, 0, 2, time);
                            Trace(self, $"更新总决赛第1轮对手信息");
                            self.ClearFinalOpponent(i, 0, 2);      //清空小组赛第1轮对手关系
                            // This refresh repeats once for each of the eight groups with the same
                            // arguments, so every pass sets the same quarterfinal links.
                            self.RefreshFinalOpponent(8, 0, 8);  //刷新总决赛第1轮对手
                            break;
                    }
                }
            }
            else
            {
                var group = 8;
                var array2 = self.Data.Profile.GetFinalGroup(group);
                switch (djsRound)
                {
                    case 2:
                        // Quarterfinal wins add 100 on top of the base score. For example, a team
                        // on a streak of 1 gets 50 + 1 + 100 = 151.
                        members.SettleGroupScore(cupRound, array2, group, 0, 8, time, 100);

                        Trace(self, $"更新总决赛第2轮对手信息");
                        self.ClearFinalOpponent(group, 0, 8);  //清空总决赛第1轮对手关系
                        self.RefreshFinalOpponent(group, 8, 4);  //刷新总决赛第2轮对手
                        break;
                    case 3:
                        members.SettleGroupScore(cupRound, array2, group, 8, 4, time, 200);

                        Trace(self, $"更新总决赛第3轮对手信息");
                        self.ClearFinalOpponent(group, 8, 4);  //清空总决赛第2轮对手关系
                        self.RefreshFinalOpponent(group, 12, 2);  //刷新总决赛第3轮对手
                        // The final and the third-place pair are both linked here, because they
                        // follow the semifinals at the same stage.
                        self.RefreshFinalOpponent(group, 15, 2);  //刷新总决赛第3轮对手
                        break;
                    case 4:
                        members.SettleGroupScore(cupRound, array2, group, 12, 2, time, 300);
                        // The third-place match is settled with no extra score, while the final
                        // adds 300.
                        members.SettleGroupScore(cupRound, array2, group, 15, 2, time);

                        self.ClearFinalOpponent(group, 12, 2);  //清空总决赛第3轮对手关系
                        self.ClearFinalOpponent(group, 15, 2);  //清空总决赛第3轮对手关系
                        break;
                }
            }

            //玩家押注结算
            var match = self.Data.VoteMatches.GetMatch(cupRound);
            if (match != null)
            {
                var users = self.Data.VoteUsers;
                if (users.Count > 0)
                {
                    var winner = match.Winner;
                    using (var task = MultiTask.Create())
                    {
                        foreach (string guid in users.Keys)
                        {
                            var vote = users.GetVote(guid);
                            // The payout depends on whether the stored target equals the match's
                            // winner value, with separate win and lose amounts from config for the
                            // staked number; amounts of zero or less are not sent.
                            var coin = vote.Item1 == winner ? ZoneLegionCupConfig.GetWinVoteCoin(vote.Item2) : ZoneLegionCupConfig.GetLoseVoteCoin(vote.Item2);
                            if (coin > 0)
                                task.Add(self.SendVoteResult(guid, time, cupRound, coin));
                        }
                        await task.Run();
                    }
                }
            }
            // Votes are cleared after every done state, even when the round had no vote match, so
            // stakes never carry into the next round.
            self.Data.VoteUsers.Clear();
        }

        #region 辅助

        /// <summary>
        /// Maps each bracket winner slot to the first of its two fighter slots: 8 to 11 point at
        /// the quarterfinal pairs, 12 and 13 at the semifinal pairs, 14 at the final pair and 17 at
        /// the third-place pair.
        /// </summary>
        static Dictionary<int, int> s_PlayerIndex = new Dictionary<int, int>
        {
            { 8, 0 },
            { 9, 2 },
            { 10, 4 },
            { 11, 6 },
            { 12, 8 },
            { 13, 10 },
            { 14, 12 },
            { 17, 15 },
        };

        /// <summary>
        /// The second fighter always sits right after the first; an index not in the table throws.
        /// </summary>
        static (int, int) GetMatchPlayers(int index)
        {
            var begin = s_PlayerIndex[index];
            return (begin, begin + 1);
        }

        /// <summary>
        /// Gives the short form used by the vote list: the winner value and both legions' figures.
        /// </summary>
        static async ETTask<DData> BuildVoteMatch(ZoneLegionCupMatch match)
        {
            var result = new DData(3);
            result.Set("win", match.Winner);
            result.Set("legion1", Api.Legion.GetFigure(match.Guid1));
            result.Set("legion2", Api.Legion.GetFigure(match.Guid2));
            return result;
        }

        static void BuildBilataral(Dictionary<int, List<RankRecord>> result, RankRecord record, int target)
        {
            // The owning app id is taken from the legion guid, so records from each server are
            // grouped for a single request to that server.
            var appId = RadixHelper.AppId(record.Guid);
            if (target > 0 && target != appId)
                return;
            CollectionHelper.Add(result, appId, record);
        }

        /// <summary>
        /// Called once when a member enters the bracket; the new rank score is written to the rank
        /// list at the season's time.
        /// </summary>
        static void OnCup(this ZoneLegionCupMember member, long time)
        {
            member.WinTimes = 0;
            member.Score += 200;
            Api.Rank.TryInsert(1011, member.Guid, member.GetRankScore(), time);
        }

        /// <summary>
        /// Applies scores for each pair in [begin, begin + num) using the winner slots from begin +
        /// num, then logs a match record for both sides without waiting for it.
        /// </summary>
        static void SettleGroupScore(this ZoneLegionCupMemberContainer members, int round, int[] array, int group, int begin, int num, long time, int extraWinScore = 0)
        {
            if (array == null)
                return;

            var winBeginIndex = begin + num;
            var seedIndex = begin + num;

            for (var i = begin; i < winBeginIndex; i += 2, seedIndex++)
            {
                var p1 = array[i];
                var p2 = array[i + 1];
                if (p1 == 0 && p2 == 0)
                    continue;

                var winner = array[seedIndex];
                var member1 = members.GetMember(p1);
                var member2 = members.GetMember(p2);
                var score1 = SettleScore(member1, p1 == winner, time, extraWinScore);
                var score2 = SettleScore(member2, p2 == winner, time, extraWinScore);
                // Coroutine starts the record send without awaiting it, so settlement does not
                // wait on figure lookups or logging.
                SendMatchRecord(member1, member2, round, p1 == winner ? 1 : 2, score1, score2, time, BuildFinalSeed(time, group, seedIndex)).Coroutine();
            }
        }

        /// <summary>
        /// A win adds 50 plus the current streak plus any stage bonus and extends the streak; a
        /// loss takes away 1 and resets the streak. For example, a streak of 2 and bonus 200 give
        /// 252 for a win. A null member scores 0.
        /// </summary>
        static int SettleScore(ZoneLegionCupMember member, bool isWin, long time, int extraWinScore = 0)
        {
            if (member == null)
                return 0;

            int score;
            if (isWin)
            {
                score = 50 + member.WinTimes + extraWinScore;
                member.Score += score;
                member.WinTimes++;
            }
            else
            {
                score = 1;
                member.Score -= score;
                member.WinTimes = 0;
            }
            Api.Rank.TryInsert(1011, member.Guid, member.GetRankScore(), time);
            return score;
        }

        static async ETVoid SendMatchRecord(ZoneLegionCupMember member1, ZoneLegionCupMember member2, int round, int winner, int lscore, int rscore, long time, long seed)
        {
            object[] record;
            // Both sides present give a 15-slot record that also holds the seed, both teams and
            // rosters and the battle version; a bye gives only the first 9 slots.
            if (member1 != null && member2 != null)
            {
                record = new object[15];
                record[9] = seed;
                record[10] = member1.Team;
                record[11] = member2.Team;
                record[12] = member1.TeamList;
                record[13] = member2.TeamList;
                record[14] = BattleMgr.FVersion;
            }
            else
            {
                record = new object[9];
            }
            record[0] = time;
            record[1] = round;
            record[2] = winner;
            record[3] = lscore;
            record[4] = rscore;
            record[5] = member1 == null ? 0 : member1.Score;
            record[6] = member2 == null ? 0 : member2.Score;
            record[7] = await ResolveFigure(member1?.Guid);
            record[8] = await ResolveFigure(member2?.Guid);

            // The same record is logged under each member that exists.
            if (member1 != null)
                Api.LogRecord.Send("p20", member1.Guid, record);
            if (member2 != null)
                Api.LogRecord.Send("p20", member2.Guid, record);
        }

        /// <summary>
        /// A null or empty guid yields null without a lookup, and a lookup that finds no figure
        /// also yields null.
        /// </summary>
        static async ETTask<DData> ResolveFigure(string guid)
        {
            if (string.IsNullOrEmpty(guid))
                return null;
            var _guid = guid;
            var figure = await Api.Figure.GetAsync(guid);
            return BuildFigure(_guid, figure);
        }

        static DData BuildFigure(string guid, DData figure)
        {
            if (figure == null)
                return null;
            return new DData("guid", guid,
                "name", figure.Query("n"),
                "icon", figure.Query("ic"),
                "frame", figure.Query("hf"),
                "level", figure.Query("lv"),
                "dist", figure.Query("dist"));
        }

        /// <summary>
        /// Sends the season version, entrant count and last season's count; a positive dist targets
        /// one server, otherwise every server gets it. Nothing is sent while the zone is not
        /// working.
        /// </summary>
        public static void SyncRemote(this ZoneLegionCupComponent self, int dist = 0)
        {
            if (!Api.Zone.IsWorking(-1L))
                return;
            var args = new DData("version", self.Timer.StartTime, "num", self.Data.Members.Count, "last", self.Data.Profile.LastNumber);
            if (dist > 0)
                Api.Zone.PostDist(dist, (ushort)InnerCmd.ZoneLegionCupSyncRemote, args);
            else
                Api.Zone.PostDists((ushort)InnerCmd.ZoneLegionCupSyncRemote, args);
        }

        #endregion

        #region 依赖接口

        /// <summary>
        /// Sends one user their coins for a settled round; a failure is only logged, so that user's
        /// payout is lost.
        /// </summary>
        public static async ETTask SendVoteResult(this ZoneLegionCupComponent self, string role, long time, int round, int num)
        {
            var data = new DData("role", role, "num", num, "round", round, "time", time);
            var result = await Api.Zone.SendRole(role, (ushort)InnerCmd.ZoneLegionCupVoteCoin, data);
            if (!ErrType.IsSuccess(result))
              Log.Warning($"[{"ZoneLegionCup"}:{"SendVoteResult"}] fail({result}) with args: {data}");
        }

        /// <summary>
        /// Enters the top 16 of the qualifying rank list, each starting at score 1000 with its rank
        /// as its number, then writes their rank scores. Review mode loads no one.
        /// </summary>
        public static async ETTask LoadFromMatch(this ZoneLegionCupComponent self, long date)
        {
            var records = await Api.Rank.QueryRecordsAsync(1006, 1, 16, date);
            if (records != null && !App.IsInReview)
            {
                var members = self.Data.Members;
                foreach (var r in records)
                    members.AddMember(r.Guid, r.Rank, 1000);
                members.RefreshMembers();

                // Stops at the first null slot, so only members stored before that slot get a rank
                // entry.
                foreach (var member in members.Members)
                {
                    if (member == null)
                        break;
                    Api.Rank.TryInsert(1011, member.Guid, member.GetRankScore(), date);
                }
            }
            Trace(self, $"加载参赛选手，共{self.Data.Members.Count}人");
        }

        /// <summary>
        /// Loads every member's team in parallel and waits for all of them before the bracket is
        /// seeded and fought.
        /// </summary>
        public static async ETTask LoadMembersTeam(this ZoneLegionCupComponent self)
        {
            var members = self.Data.Members;
            if (members.Count > 0)
            {
                using (var task = MultiTask.Create())
                {
                    foreach (ZoneLegionCupMember t in members.Values)
                        task.Add(self.LoadMemberTeam(t));
                    await task.Run();
                }
            }
        }

        public static async ETTask LoadMemberTeam(this ZoneLegionCupComponent self, ZoneLegionCupMember member)
        {
            // A failed reply leaves the member's TeamList untouched, so a member never loaded
            // keeps a null roster and forfeits in Combat.
            var teamResult = await Api.Legion.SendZoneDist(member.Guid, (ushort)InnerCmd.ZoneLegionCupLoadMemberTeam, new DData("guid", member.Guid));
            if (!ErrType.IsSuccess(teamResult))
            {
                Log.Error("军团争霸" + member.Guid + "不存在");
                return;
            }

            member.TeamList = new List<string>();
            CollectionHelper.Copy(member.TeamList, teamResult.QueryStringList("list", false));
            member.Team = new DData();
            for (var i = 0; i < member.TeamList.Count; i++)
            {
                var guid = member.TeamList[i];
                // Roster guids whose team fetch returns null stay in TeamList but get no entry in
                // Team.
                var team = await Api.Player.GetTeamAsync(guid, TeamType.ZoneLegionCup);
                if (team != null)
                    member.Team.Add(guid, team);
            }
            member.LeaderGuid = teamResult.QueryString("leader", null);
            member.ViceList = teamResult.QueryStringList("vice", false);
            // Fresh streak tables are made here, so Combat and the season close find them present
            // for every loaded member.
            member.MemberWinTimes = new DData();
            member.MaxMemberWinTimes = new DData();
        }

        public static void SetVote(this ZoneLegionCupComponent self, string guid, int target, int num)
        {
            self.Data.VoteUsers.SetVote(guid, target, num);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static long GetRankScore(this ZoneLegionCupMember self)
        {
            return (self.Score << 10) + (16 - self.No);
        }

        /// <summary>
        /// Stores a vote index at slot round - 1 in a five-element array made on first use, so
        /// rounds must be 1 to 5.
        /// </summary>
        public static void SetVoteIndex(this ZoneLegionCupProfile self, int round, int value)
        {
            var index = round - 1;
            var array = self.GetIntArray("p6");
            if (array == null)
                array = new int[5];
            array[index] = value;
            self.Set("p6", array);
        }

        public static int[] GetVoteIndexArray(this ZoneLegionCupProfile self)
        {
            return self.GetIntArray("p6");
        }

        /// <summary>
        /// Rebuilds Ranks from every member and sorts them by rank score.
        /// </summary>
        public static void RefreshRank(this ZoneLegionCupMemberContainer self)
        {
            self.Ranks.Clear();
            foreach (ZoneLegionCupMember item in self.Values)
                self.Ranks.Add(item);
            self.Ranks.SortQ(m => (ulong)m.GetRankScore());
        }

        /// <summary>
        /// Rebuilds Ranks from the given numbers only, skipping numbers with no member, and sorts
        /// them the same way.
        /// </summary>
        public static void RefreshRank(this ZoneLegionCupMemberContainer self, List<int> members)
        {
            self.Ranks.Clear();
            foreach (var number in members)
            {
                var member = self.GetMember(number);
                if (member != null)
                    self.Ranks.Add(member);
            }
            self.Ranks.SortQ(m => (ulong)m.GetRankScore());
        }

        #endregion

        #region GM测试

        /// <summary>
        /// Test reset: clears match logs for the qualifying entrants, drops this season's cup rank,
        /// wipes all data, tells every server to reset and starts a fresh timer.
        /// </summary>
        public static async ETTask Reset(this ZoneLegionCupComponent self)
        {
            self.Data.Profile.Version = 0;
            var records = await Api.Rank.QueryRecordsAsync(1006, 1, 16, self.Timer.StartTime);
            if (records != null)
            {
                foreach (var record in records)
                    Api.LogRecord.Clear("p20", record.Guid);
            }
            Api.Rank.Drop(1011, self.Timer.StartTime);
            self.Data.Profile.Clear();
            self.Data.Members.Clear();
            self.Data.VoteUsers.Clear();
            self.Data.VoteMatches.Clear();
            self.Data.BattleResults.Clear();

            Api.Zone.PostDists((ushort)InnerCmd.ZoneLegionCupReset, DData.Empty);
            self.CreateTimer();
            Log.EventRed("军团争霸重置数据完成");
        }

        /// <summary>
        /// Logs the final bracket stage by stage: quarterfinals, semifinals, final and third-place
        /// match.
        /// </summary>
        public static void PrintFinal(this ZoneLegionCupComponent self)
        {
            var profile = self.Data.Profile;
            var members = self.Data.Members;
            var str = new StringBuilder();
            str.AppendLine($"当前赛季{self.Timer.StartTimeDesc}");
          
             str.AppendLine($"总决赛比赛结果：");
            var index = 8;
            Build(str, members, profile.GetFinalGroup(index), 0, 8, 1);
            Build(str, members, profile.GetFinalGroup(index), 8, 4, 2);
            Build(str, members, profile.GetFinalGroup(index), 12, 2, 3);
            Build(str, members, profile.GetFinalGroup(index), 15, 2, 3);
            
            Log.Info(str.ToString());

            // Prints each occupied pair, indented, with a winner picked by comparing the winner
            // slot to the left fighter; an unplayed match with an empty winner slot shows the
            // right side, and a missing bracket prints a not-started line.
            static void Build(StringBuilder builder, ZoneLegionCupMemberContainer members, int[] array, int begin, int num, int indent)
            {
                if (array == null)
                {
                    builder.AppendLine("  暂未开始");
                    return;
                }
                
                var winBeginIndex = begin + num;
                var seedIndex = begin + num;

                for (var i = begin; i < winBeginIndex; i += 2)
                {
                    var g = array[seedIndex++];
                    var m1 = members.GetMember(array[i]);
                    var m2 = members.GetMember(array[i + 1]);
                    if (m1 != null || m2 != null)
                    {
                        var str1 = m1 == null ? "空" : $"[{m1.No}]{m1.Guid}";
                        var str2 = m2 == null ? "空" : $"[{m2.No}]{m2.Guid}";
                        for (var n = 0; n < indent; n++)
                            builder.Append("  ");
                        builder.AppendLine($"({str1}:{str2}->{(g == array[i] ? str1 : str2)})");
                    }
                }
            }
        }

        #endregion
    }
}
