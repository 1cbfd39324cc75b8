/*
 * Runs one cross-server cup season from a chained timer. OnTimer sends each timer state to a
 * handler: season start loads members from rank 1003 records, score rounds 1–6 pair members at
 * random, OnScoreFinish seeds eight 15-slot groups from the ranking, and OnFinalRace plays the
 * group knockouts and an 18-slot final bracket. Results are stored in the profile as packed ints,
 * and each member's Opponent holds a packed next pairing for clients. Every round one vote match
 * is chosen for users to bet on, and OnRaceDone settles scores, advances opponents and pays vote
 * coins. Init must finish before Ready, because Ready builds the timer from the loaded profile's
 * version and state.
 */
using System;
using System.Linq;
using System.Text;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

using NLog;

using MongoDB.Bson;
using MongoDB.Bson.Serialization;

using ETModel;

namespace ETHotfix
{
    #region 定义
    /// ZoneCup组件系统
    public static partial class ZoneCupComponentSystem
    {
        #region 申请-同步
        /// 同步远程数据
        public static async ETTask MSG_G2CS_ZONECUP_SYNC_REMOTE(this ZoneCupComponent self, DData args)
        {
            // A dist of 0 makes SyncRemote post to every dist through PostDists; a positive dist
            // posts only to that one.
            var dist = args.QueryInt("dist", 0);
            self.SyncRemote(dist);
            await ETTask.CompletedTask;
        }
        #endregion
        #region 申请-投票
        /// 投票
        public static async ETTask<DData> CMD_G2CS_ZONECUP_VOTE(this ZoneCupComponent self, DData args)
        {
            // A vote counts only when the client's round equals the round that ZoneCupState
            // derives from the current timer state, so a vote sent after the state moves on gets
            // ZoneCup_Vote_Expired.
            var round = args.QueryInt("round", 0);
            if (round != ZoneCupState.GetVoteRound(self.Timer.State))
                return ResponseUtil.CommonError("ZoneCup_Vote_Expired");

            // Vote matches are keyed by round; they are added by RunScoreMatch for score rounds
            // and by SelectFinalVote for final rounds.
            var match = self.Data.VoteMatches.GetMatch(round);
            if (match == null)
                return ResponseUtil.CommonError("ZoneCup_Lack_VoteMatch");

            // The voter's choice and amount are stored under the role guid in VoteUsers;
            // OnRaceDone later reads these entries to pay coins.
            var role = args.QueryString("role");
            var target = args.QueryInt("target", 0);
            self.SetVote(role, target, args.QueryInt("num", 0));
            string guid2;
            // Any target other than 1 counts for side 2; for example target 0 increments Vote2 and
            // picks Guid2.
            if (target == 1)
            {
                match.Vote1++;
                guid2 = match.Guid1;
            }
            else
            {
                match.Vote2++;
                guid2 = match.Guid2;
            }
            // Looks up the chosen side's player so the bullet chat can show that player's name and
            // dist; it stays null for an empty guid.
            DData figure2 = null;
            if (!string.IsNullOrEmpty(guid2))
                figure2 = await Api.Figure.GetAsync(guid2);
            // When no figure was found, the name passes as null and the dist falls back to 0.
            CrossServerComponentSystem.SendBulletChat(SingleComponent<CrossServerComponent>.Instance, role, args.QueryString("name"), args.QueryInt("dist", 0), 1, round, 2, figure2?.QueryString("n"), figure2?.QueryInt("dist") ?? 0);
            // The same tally object is broadcast to every listener and returned to the caller.
            var result = new DData("round", round, "vote1", match.Vote1, "vote2", match.Vote2);
            CrossServerComponentSystem.BroadcastBullet(SingleComponent<CrossServerComponent>.Instance, 1, 514, result);
            return result;
        }
        /// 投票列表
        public static async ETTask<DData> CMD_G2CS_ZONECUP_VOTE_LIST(this ZoneCupComponent self, DData args)
        {
            // Matches are read by round numbers 1..Count, so round keys are expected to run from 1
            // with no gaps.
            var matches = self.Data.VoteMatches;
            var num = matches.Count;
            if (num > 0)
            {
                var list = new DData[num];
                for (int i = 0; i < num; ++i)
                    list[i] = await BuildToListResult(matches.GetMatch(i + 1));
                return new DData("datas", list);
            }
            // With no vote matches the caller gets the generic success reply, with no "datas" key.
            return ResponseUtil.Success;
        }
        /// 构建列表项
        private static async ETTask<DData> BuildToListResult(ZoneCupMatch match)
        {
            // Capacity 3 matches the three fields set below.
            var result = new DData(3);
            result.Set("win", match.Winner);
            result.Set("role1", await ResolveFigure(match.Guid1));
            result.Set("role2", await ResolveFigure(match.Guid2));
            return result;
        }
        /// 投票比赛
        public static async ETTask<DData> CMD_G2CS_ZONECUP_VOTE_MATCH(this ZoneCupComponent self, DData args)
        {
            // A round with no stored vote match returns the generic success reply.
            var round = args.QueryInt("round", 0);
            var match = self.Data.VoteMatches.GetMatch(round);
            if (match != null)
            {
                // Capacity 9 matches the nine fields set below.
                var result = new DData(9);
                result.Set("seed", match.Seed);
                result.Set("win", match.Winner);
                result.Set("team1", match.Team1);
                result.Set("team2", match.Team2);
                result.Set("vote1", match.Vote1);
                result.Set("vote2", match.Vote2);
                result.Set("version", match.Version);
                result.Set("role1", await ResolveSimple(match.Guid1));
                result.Set("role2", await ResolveSimple(match.Guid2));
                return result;
            }
            return ResponseUtil.Success;
        }
        /// 我的比赛
        public static async ETTask<DData> CMD_G2CS_ZONECUP_MY_MATCH(this ZoneCupComponent self, DData args)
        {
            // Opponent is 0 when the member has no pending pairing, because OnScoreFinish and
            // ClearFinalOpponent reset it to 0.
            var member = self.Data.Members.GetMember(args.QueryString("guid"));
            if (member != null)
            {
                var eteam = member.Opponent;
                if (eteam > 0)
                {
                    // DecodeOpponent splits the packed value into the opponent's member number,
                    // the 12-bit seed offset and the side bit.
                    var (target, seed, side) = DecodeOpponent(eteam);
                    var result = new DData(5);
                    // The stored seed is only the offset, (round<<8)|index or (group<<6)|index;
                    // adding StartTime rebuilds the full seed the battle used. For example, score
                    // round 2, pair 3 gives StartTime + 515.
                    result.Set("seed", self.Timer.StartTime + seed);
                    // Side 0 means the requester was the left player of the pair, so the requester
                    // fills team1/role1 and the opponent fills team2/role2; otherwise the sides
                    // swap.
                    if (side == 0)
                    {
                        result.Set("team1", member.Team);
                        result.Set("role1", await ResolveSimple(member.Guid));
                        // If no member matches the decoded target, only the requester's side is
                        // filled.
                        var ember1 = self.Data.Members.GetMember(target);
                        if (ember1 != null)
                        {
                            result.Set("team2", ember1.Team);
                            result.Set("role2", await ResolveSimple(ember1.Guid));
                        }
                    }
                    else
                    {
                        result.Set("team2", member.Team);
                        result.Set("role2", await ResolveSimple(member.Guid));
                        var ember2 = self.Data.Members.GetMember(target);
                        if (ember2 != null)
                        {
                            result.Set("team1", ember2.Team);
                            result.Set("role1", await ResolveSimple(ember2.Guid));
                        }
                    }
                    return result;
                }
            }
            return ResponseUtil.Success;
        }
        /// 解析信息
        private static async ETTask<DData> ResolveSimple(string guid)
        {
            // Returns null for an empty guid or a missing figure, so a side with no player
            // serializes as null.
            if (string.IsNullOrEmpty(guid))
                return null;
            var figure = await Api.Figure.GetAsync(guid);
            if (figure == null)
                return null;
            // The short figure keys n, ic, hf and lv are given readable names; unlike BuildFigure,
            // no guid or dist is added.
            return new DData("name", figure.Query("n"), "icon", figure.Query("ic"), "frame", figure.Query("hf"), "level", figure.Query("lv"));
        }
        #endregion
        #region 申请-信息
        /// 更新队伍
        public static async ETTask<DData> CMD_G2CS_ZONECUP_UPDATE_TEAM(this ZoneCupComponent self, DData args)
        {
            // Team changes are accepted only while the timer reports IsInRangeNoEnd for states 1–2
            // or 10–11; outside those windows the request is quietly ignored.
            if (self.Timer.IsInRangeNoEnd(1, 2) || self.Timer.IsInRangeNoEnd(10, 11))
            {
                var member = self.Data.Members.GetMember(args.QueryString("guid"));
                if (member != null)
                {
                    var team = args.QueryData("team");
                    // A missing team argument keeps the member's current team.
                    if (team != null)
                        member.Team = team;
                }
            }
            // Success is returned in every case, including an unknown guid or a closed window.
            return ResponseUtil.Success;
        }
        /// 加载minor信息
        public static async ETTask<DData> CMD_G2CS_ZONECUP_LOAD_GROUPS(this ZoneCupComponent self, DData args)
        {
            // The client must send the season start time as its version; OnSeasonBegin writes the
            // same value into Profile.Version, and any mismatch gets Data_Expired.
            if (args.QueryLong("version") != self.Timer.StartTime)
                return ResponseUtil.CommonError("Data_Expired");
            if (self.Data.IsEmpty)
                return ResponseUtil.Success;

            var profile = self.Data.Profile;
            var result = new DData(2);
            var groups = new DData();
            int i = 0;
            // Keys 0–7 are the group-stage brackets; key 8, added on the next line, is the final
            // bracket.
            for (; i < 8; ++i)
                groups.Set(DDomain.KEY(i), profile.GetFinalGroup(i));
            groups.Set(DDomain.KEY(8), profile.GetFinalGroup(8));
            result.Set("groups", groups);
            // One entry per final round, written by SetVoteIndex.
            result.Set("list", profile.GetVoteIndexArray());

            var members = self.Data.Members;
            // Rebuilds Ranks from every member, ordered by GetRankScore through SortHelper.SortQ,
            // so the slice below uses current scores.
            RefreshRank(members);
            if (args.QueryBoolean("member", false))
            {
                var dict = new Dictionary<int, DData>();
                // The first 64 ranked members matches the 8 seeds plus up to 56 fillers that
                // OnScoreFinish places in groups.
                var query = members.Ranks.Take(64);
                // Figures are keyed by member number because bracket slots store member numbers,
                // not guids.
                await Api.Figure.ResolveAsync(query, v => v.Guid, (v, item) => dict[v.No] = BuildFigure(v.Guid, item));
                result.Set("members", dict);
            }
            return result;
        }
        /// 加载final信息
        public static async ETTask<DData> CMD_G2CS_ZONECUP_LOAD_MATCH(this ZoneCupComponent self, DData args)
        {
            if (args.QueryLong("version") != self.Timer.StartTime)
                return ResponseUtil.CommonError("Data_Expired");
            if (self.Data.IsEmpty)
                return ResponseUtil.Success;

            // "index" is a winner slot in the bracket array, such as 8–14, or 17 in the final;
            // GetMatchPlayers maps it to its two player slots.
            var group = args.QueryInt("group");
            var round = args.QueryInt("index");
            var array = self.Data.Profile.GetFinalGroup(group);
            // An out-of-range slot, or a winner slot still 0 because that match was not played,
            // returns an error with an empty key.
            if (array == null || array.Length <= round)
                return ResponseUtil.CommonError("");
            if (array[round] <= 0)
                return ResponseUtil.CommonError("");

            var result = new DData(5);
            // This is the same seed BattleFinal used. For example, group 2 slot 9 gives StartTime
            // + ((2<<6)|9) = StartTime + 137.
            result.Set("seed", BuildFinalSeed(self.Timer.StartTime, group, round));
            // The index must be a key of s_PlayerIndex; any other value makes the dictionary
            // indexer throw.
            var (i, j) = GetMatchPlayers(round);
            var ember1 = self.Data.Members.GetMember(array[i]);
            var ember2 = self.Data.Members.GetMember(array[j]);
            if (ember1 != null)
            {
                result.Set("team1", ember1.Team);
                result.Set("role1", await ResolveSimple(ember1.Guid));
            }
            if (ember2 != null)
            {
                result.Set("team2", ember2.Team);
                result.Set("role2", await ResolveSimple(ember2.Guid));
            }
            return result;
        }
        /// 排名
        public static async ETTask<DData> CMD_G2CS_ZONECUP_DAN_RANK(this ZoneCupComponent self, DData args)
        {
            // The role arrives as a long, and RadixHelper.UID turns it into the guid string that
            // rank 1003 is keyed by.
            var guid = RadixHelper.UID(args.QueryLong("role"));
            var entry = await Api.Rank.QueryAsync(1003, guid);
            if (entry != null)
                return new DData("rank", entry.Rank, "score", entry.Score);
            // A role missing from rank 1003 gets rank 0 and score 1000.
            return new DData("rank", 0, "score", 1000);
        }
        #endregion
    }
    #endregion

    #region Group1
    /// ZoneCup组件系统_定义
    public static partial class ZoneCupComponentSystem
    {
        #region 初始化-销毁
        /// 初始化
        public static async ETTask Init(this ZoneCupComponent self)
        {
            // Profile, Members, VoteUsers and VoteMatches all come from here and must exist before
            // Ready reads the profile.
            self.Data = await GameplayDomain.Create<ZoneCup>();
        }
        /// 准备完成
        public static void Ready(this ZoneCupComponent self)
        {
            self.CreateTimer();
        }
        #endregion
        #region 计时器
        /// <summary>
        /// Binds OnTimer to an existing timer again; if no timer has been created yet, the
        /// null-conditional makes this a no-op.
        /// </summary>
        public static void Load(this ZoneCupComponent self)
        {
            self.Timer?.SetHandler(self.OnTimer);
        }

        private static void CreateTimer(this ZoneCupComponent self)
        {
            // Disposes any earlier timer so that only one timer drives OnTimer; Reset depends on
            // this when it calls CreateTimer again.
            self.Timer?.Dispose();
            self.Timer = ZoneCupConfig.CreateTimer();
            // Starting from the saved version and state lets a restarted process continue the
            // season at the recorded stage.
            self.Timer.SetHandler(self.OnTimer).Start(self.Data.Profile.Version, self.Data.Profile.State);
        }

        /// 计时回调
        private static async ETTask OnTimer(this ZoneCupComponent self, ChainTimer timer)
        {
            // The state is read from the component's own timer, and the handler's timer argument
            // is passed through for StartTime and node times.
            var state = self.Timer.State;
            switch (state)
            {
                case 1:
                    await self.OnSeasonBegin(timer);
                    break;
                case 2:
                    await self.OnScoreRace(timer);
                    break;
                // States 4–8 run score rounds 2–6. Round 1 is played in state 2 by OnScoreRace,
                // which also loads teams and sets first opponents.
                case 4:
                    await self.OnScoreRunMatch(timer, 2);
                    break;
                case 5:
                    await self.OnScoreRunMatch(timer, 3);
                    break;
                case 6:
                    await self.OnScoreRunMatch(timer, 4);
                    break;
                case 7:
                    await self.OnScoreRunMatch(timer, 5);
                    break;
                case 8:
                    await self.OnScoreRunMatch(timer, 6);
                    break;
                case 10:
                    await self.OnScoreFinish(timer);
                    break;
                case 11:
                    await self.OnFinalRace(timer);
                    break;
                case 15:
                    await self.OnSeasonFinish(timer);
                    break;
                // States without a case go to default and act only when ZoneCupState.IsDone
                // reports a settlement state.
                default:
                    if (ZoneCupState.IsDone(state))
                        await self.OnRaceDone(timer);
                    break;
            }
            // Profile.State is written only after the handler returns, so a handler that throws
            // leaves the previous state recorded.
            self.Data.Profile.State = state;
        }
        #endregion
        #region 赛季-积分赛
        /// 追踪
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        private static void Trace(this ZoneCupComponent self, string message)
        {
            // Each log line is tagged with the season start description, so events from different
            // seasons can be told apart.
            Log.Event($"[{nameof(ZoneCup)}({self.Timer.StartTimeDesc})] {message}");
        }
        /// 赛季开始
        private static async ETTask OnSeasonBegin(this ZoneCupComponent self, ChainTimer timer)
        {
            Trace(self, "开始新赛季");
            var data = self.Data;
            // All four stores are emptied before the new version is written, so nothing from the
            // last season leaks into the new one.
            data.Profile.Clear();
            data.Members.Clear();
            data.VoteUsers.Clear();
            data.VoteMatches.Clear();
            data.Profile.State = timer.State;
            // StartTime becomes the season version that request handlers compare against and that
            // rank and log calls use as their time key.
            data.Profile.Version = timer.StartTime;
            // Members load only when the zone service reports this season as working; otherwise
            // the season stays empty, and SyncRemote also returns early.
            if (self.IsWorking())
            {
                await self.LoadFromDanMatch(timer.StartTime);
                // LastNumber is the count of rank 1009 entries at the previous loop time;
                // SyncRemote reports it as "last".
                data.Profile.LastNumber = await Api.Rank.CountAsync(1009, timer.PrevLoopsTime);
            }
            self.SyncRemote();
        }
        /// 赛季结算
        private static async ETTask OnSeasonFinish(this ZoneCupComponent self, ChainTimer timer)
        {
            Trace(self, "开始赛季结算");
            // Rank 1009 is balanced only when the season had members.
            if (!self.Data.IsEmpty)
                await Api.Rank.BalanceRankAsync(1009, timer.StartTime, timer.GetNodeTime(), 0);
            Trace(self, "赛季结束");
        }
        /// 积分赛首轮匹配
        private static async ETTask OnScoreRace(this ZoneCupComponent self, ChainTimer timer)
        {
            Trace(self, "开始积分赛首轮匹配");
            if (self.Data.IsEmpty)
            {
                Trace(self, "参赛选手为0人");
                return;
            }
            Trace(self, "同步积分赛选手队伍数据");
            // Teams are reloaded before round 1 so battles use each member's current team.
            await self.LoadMembersTeam();
            Trace(self, "积分赛选手队伍数据同步完成");
            var list = self.Data.Members;

            // Ranks must be rebuilt before RunScoreMatch, which shuffles it in place.
            list.RefreshRank();
            await self.RunScoreMatch(timer.StartTime, 1, list.Ranks);
            // Round 1 opponents are written here; opponents for later score rounds are written by
            // OnRaceDone through RefreshScoreOpponent(score + 1).
            self.RefreshScoreOpponent(1);
        }
        /// 积分赛分组
        private static async ETTask OnScoreRunMatch(this ZoneCupComponent self, ChainTimer timer, int round)
        {
            if (self.Data.IsEmpty)
            {
                Trace(self, $"积分赛第{round}轮参赛选手为0人");
                return;
            }
            var list = self.Data.Members;
            list.RefreshRank();
            await self.RunScoreMatch(timer.StartTime, round, list.Ranks);
        }
        /// 积分赛匹配
        private static async ETTask RunScoreMatch(this ZoneCupComponent self, long time, int round, List<ZoneCupMember> list)
        {
            var profile = self.Data.Profile;
            var members = self.Data.Members;
            var matches = self.Data.VoteMatches;
            var total = list.Count;
            // Pair count is total/2 rounded up; for example, 7 members give 4 pairs, and the last
            // pair has only one member.
            var count = (total + 1) / 2;
            Trace(self, $"开始积分赛第{round}轮匹配及战斗");
            // The shuffle happens in place on Ranks, so pairings are random and Ranks loses its
            // order until the next RefreshRank.
            RandomX.I.Disorder(list);
            var results = new int[count];
            // All pair battles run at once through MultiTask; each writes only its own slot in
            // results, so they never share a slot.
            using (var task = MultiTask.Create())
            {
                for (int i = 0; i < count; ++i)
                    task.Add(RunScoreResult(time, round, list, total, results, i));
                await task.Run();
            }
            // Packed results are saved per round; OnRaceDone, RefreshScoreOpponent and PrintScore
            // read them back from here.
            profile.SetScoreRound(round, results);
            int index = -1;
            var min = long.MaxValue;
            // Picks the pair with the smallest absolute power gap; CalcPowerDelta returns -1 when
            // a member or team is missing, so those pairs are never picked. Ties keep the first
            // pair found.
            for (int i = 0; i < count; ++i)
            {
                var (lhs, rhs, _) = Decode(results[i]);
                var delta = members.CalcPowerDelta(lhs, rhs);
                if (delta >= 0 && delta < min)
                {
                    min = delta;
                    index = i;
                }
            }
            if (index == -1)
                index = RandomX.I.Next(Math.Max(1, (total & 1) != 0 ? (count - 1) : count));
            else
                Trace(self, $"选择积分赛第{round}轮竞猜场次，双方战力差值为{min}");
            // Rebuilds the seed that RunScoreResult used for this pair, so the vote match replays
            // the same battle.
            var seed = BuildScoreSeed(time, round, index);
            var (role1, role2, winner) = Decode(results[index]);
            // The vote match is stored under the round; CMD_G2CS_ZONECUP_VOTE and OnRaceDone look
            // it up by that key.
            matches.AddMatch(round, BuildVoteMatch(members, role1, role2, winner, seed));
            Trace(self, $"积分赛第{round}轮匹配及战斗完成");
        }
        /// 积分赛对手创和新
        private static void RefreshScoreOpponent(this ZoneCupComponent self, int round)
        {
            // Gives each player a packed Opponent: the other member number, the seed offset and a
            // side bit. For example, round 1 pair 5 has seed 261; members 12 and 30 get
            // (30<<13)|261 = 246021 and (12<<13)|(1<<12)|261 = 102661.
            var results = self.Data.Profile.GetScoreRound(round);
            if (results != null)
            {
                Trace(self, $"更新积分赛第{round}轮对手信息");
                var members = self.Data.Members;
                for (int i = 0; i < results.Length; ++i)
                {
                    var seed = BuildScoreSeed(round, i);
                    var (role1, role2, _) = Decode(results[i]);
                    // An rhs of 0 means no opponent, so only role1 is updated, and it gets target
                    // 0.
                    if (role1 > 0)
                        members.GetMember(role1).Opponent = EncodeOpponent(role2, seed, 0);
                    if (role2 > 0)
                        members.GetMember(role2).Opponent = EncodeOpponent(role1, seed, 1);
                }
            }
        }
        #endregion
        #region 战斗
        /// 战斗
        private static async ETTask<bool> StartBattle(long seed, DData team1, DData team2)
        {
            try
            {
                // Allows up to two attempts; the first failure retries, and the second logs and
                // falls back to comparing power.
                const int retryCount = 2;
                var retry = retryCount;
                while (retry > 0)
                {
                    var data = new DData("seed", seed, "team", team1, "eteam", team2);
                    var result = await BattleHelper.QueryBattle(BattleType.ZoneCup, data);
                    // Both a null reply and an error reply count as failure.
                    if (result == null || !ErrType.IsSuccess(result))
                    {
                        if (--retry > 0) continue;
                        Log.Error(result?.ToString() ?? $"[ZoneCup]战斗错误，无返回 : {data}");
                        return ComparePower(team1, team2);
                    }
                    // The battle reply's logDb.iswin is returned as whether team1 won.
                    return result.QueryData("logDb").QueryBoolean("iswin");
                }
            }
            catch (Exception e){ Log.Error(e); }
            // When an exception is caught, the result also falls back to comparing power.
            return ComparePower(team1, team2);
        }
        /// 比较战力
        private static bool ComparePower(DData team1, DData team2)
        {
            // A missing team2 means team1 wins, and a missing team1 means team1 loses.
            if (team2 == null)
                return true;
            if (team1 == null)
                return false;
            var guid1 = team1.QueryData("team")?.QueryLong("Power");
            var guid2 = team2.QueryData("team")?.QueryLong("Power");
            // Powers are nullable longs, so if either team lacks a Power value the lifted >= gives
            // false and team1 loses.
            return guid1 >= guid2;
        }
        /// 比较战力
        private static long CalcPowerDelta(this ZoneCupMemberContainer self, int lhs, int rhs)
        {
            // Returns the absolute power gap, or -1 when either member or team is missing. For
            // example, powers 5200 and 4800 give 400.
            var team1 = self.GetMember(lhs)?.Team;
            var team2 = self.GetMember(rhs)?.Team;
            if (team1 == null || team2 == null)
                return -1;
            var delta = team1.QueryData("team").QueryLong("Power") - team2.QueryData("team").QueryLong("Power");
            return delta < 0 ? -delta : delta;
        }
        /// 开始战斗
        public static async ETTask<bool> StartBattle(DData args)
        {
            // Makes one attempt with no retry, and a failed battle counts as a win for the first
            // team.
            var result = await BattleHelper.QueryBattle(BattleType.ZoneCup, args);
            if (result == null || !ErrType.IsSuccess(result))
            {
                Log.Error(result?.ToString() ?? $"[ZoneCup]战斗错误，无返回 : {args}");
                return true;
            }
            return result.QueryData("logDb").QueryBoolean("iswin");
        }
        /// 创建竞猜比赛
        private static DData BuildVoteMatch(ZoneCupMemberContainer members, int lhs, int rhs, int winner, long seed)
        {
            // Capacity 7 is for a match with one player, and 9 when p3 and p4 are added.
            var data = rhs <= 0 ? new DData(7) : new DData(9);
            var team1 = members.GetMember(lhs);
            data.Set("p1", team1.Guid);
            data.Set("p2", team1.Team);
            if (rhs > 0)
            {
                var team2 = members.GetMember(rhs);
                data.Set("p3", team2.Guid);
                data.Set("p4", team2.Team);
            }
            data.Set("p5", seed);
            // p6 records which side won: 1 when lhs won, otherwise 2. A winner of 0 from an empty
            // slot therefore also gives 2.
            data.Set("p6", winner == lhs ? 1 : 2);
            // Stores the current battle version with the match.
            data.Set("ver", BattleMgr.FVersion);
            return data;
        }
        #endregion
    }
    #endregion

    #region Group2
    /// ZoneCup组件系统_定义
    public static partial class ZoneCupComponentSystem
    {
        #region Score
        /// 战斗
        private static async ETTask RunScoreResult(long time, int round, List<ZoneCupMember> members, int total, int[] results, int index)
        {
            // Pair i takes ranks 2i and 2i+1; when 2i+1 is past the end there is no opponent and
            // member1 wins.
            var lhs = 2 * index;
            var rhs = 2 * index + 1;
            var member1 = members[lhs];
            var member2 = (rhs >= total) ? null : members[rhs];
            // If member2 has no team, member1 wins without a battle; if only member1 lacks a team,
            // member1 loses. Otherwise the battle decides.
            var result = ((member1 != null) && (member2 != null) && (member2.Team != null))
                ? (member1.Team != null ? await StartBattle(BuildScoreSeed(time, round, index), member1.Team, member2.Team) : false)
                : true;
            // The winner code 1 means lhs won and 2 means rhs won; a missing opponent is packed as
            // number 0.
            results[index] = Encode(member1.No, (member2 == null) ? 0 : member2.No, result ? 1 : 2);
        }
        /// 积分赛得分
        private static int CalcScore(ZoneCupMember member, bool isWin, long time)
        {
            // A null member scores 0 and is not touched.
            if (member == null)
                return 0;
            int score;
            if (isWin)
            {
                // A win earns 10 plus the current streak, then the streak grows; for example,
                // streak 2 gives +12 and the streak becomes 3.
                score = 10 + member.WinTimes;
                member.Score += score;
                member.WinTimes++;
            }
            else
            {
                // A loss costs 1 point and resets the streak.
                score = 1;
                member.Score -= score;
                member.WinTimes = 0;
            }
            // The member's rank 1009 entry is updated after every result.
            Api.Rank.TryInsert(1009, member.Guid, member.GetRankScore(), time);
            return score;
        }
        /// 比赛结束记录
        private static async ETVoid OnMatchFinish(ZoneCupMember member1, ZoneCupMember member2, int round, int winner, int lscore, int rscore, long time, long seed)
        {
            // Builds one record for both players: 9 fields for a match with one player, and 13
            // when seed, both teams and the battle version are added.
            object[] record;
            if (member1 != null && member2 != null)
            {
                record = new object[13];
                record[9] = seed;
                record[10] = member1.Team;
                record[11] = member2.Team;
                record[12] = BattleMgr.FVersion;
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
            // Figures are resolved before sending; an absent member gives null.
            record[7] = await ResolveFigure(member1?.Guid);
            record[8] = await ResolveFigure(member2?.Guid);
            // The same record goes to each present player's p19 log. Callers start this with
            // Coroutine and do not await it.
            if (member1 != null)
                Api.LogRecord.Send("p19", member1.Guid, record);
            if (member2 != null)
                Api.LogRecord.Send("p19", member2.Guid, record);
        }
        #endregion
        #region API
        /// 编码
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        private static int Encode(int lhs, int rhs, int winner)
        {
            // Winner code sits in bits 0–1, lhs in bits 2–11 and rhs from bit 12 up. For example,
            // Encode(5, 9, 1) = 1 | 20 | 36864 = 36885.
            return winner | (lhs << 2) | (rhs << 12);
        }
        /// 解码
        private static (int lhs, int rhs, int winner) Decode(int value)
        {
            // Decoding 36885 gives lhs = (36885>>2)&1023 = 5, rhs = 36885>>12 = 9, and code 1, so
            // the winner is 5. Any code other than 1 returns rhs as the winner.
            const int mask = 1023;
            const int mask3 = 3;
            var lhs = (value >> 2) & mask;
            var rhs = (value >> 12);
            var winner = ((value & mask3) == 1) ? lhs : rhs;
            return (lhs, rhs, winner);
        }
        /// 构建种子
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        private static long BuildScoreSeed(long time, int round, int index)
        {
            // The score seed is the season time plus (round<<8)|index, so the index must stay
            // below 256 for seeds to stay apart.
            return time + ((round << 8) | index);
        }
        /// 构建种子
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        private static int BuildScoreSeed(int round, int index)
        {
            // This form is the offset alone, stored in Opponent; CMD_G2CS_ZONECUP_MY_MATCH adds
            // StartTime to rebuild the full seed.
            return (round << 8) | index;
        }
        /// 构建种子
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        private static long BuildFinalSeed(long time, int group, int index)
        {
            // The final seed uses group<<6, so slots up to 63 stay apart; for example, group 8
            // slot 12 gives time + 524.
            return time + ((group << 6) | index);
        }
        /// 构建种子
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        private static int BuildFinalSeed(int group, int index)
        {
            return (group << 6) | index;
        }
        /// 编码
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        private static int EncodeOpponent(int target, int seed, int side)
        {
            // Opponent layout: seed offset in bits 0–11, side in bit 12, target from bit 13 up.
            return (target << 13) | (side << 12) | seed;
        }
        /// 解码
        private static (int target, int seed, int side) DecodeOpponent(int value)
        {
            // The side is returned as the raw masked bit, 0 or 4096, not shifted, so callers only
            // test it against 0.
            const int mask2 = 4095;
            const int mask3 = 4096;
            var target = value >> 13;
            var seed = value & mask2;
            var side = value & mask3;
            return (target, seed, side);
        }
        #endregion
    }
    #endregion

    #region Group3
    /// ZoneCup组件系统_定义
    public static partial class ZoneCupComponentSystem
    {
        #region Score Impl
        /// 积分赛最终结果
        private static async ETTask OnScoreFinish(this ZoneCupComponent self, ChainTimer timer)
        {
            Trace(self, "积分赛已结束");
            if (self.Data.IsEmpty)
            {
                Trace(self, "参赛选手为0人");
                return;
            }
            Trace(self, "进行小组赛分组匹配");
            // The season start time is passed to EnterFinalDefault as the rank time for every
            // member who moves on.
            var date = self.Timer.StartTime;
            var profile = self.Data.Profile;
            var members = self.Data.Members;
            members.RefreshRank();
            var list = members.Ranks;
            var total = list.Count;
            // The jumps counter picks the next SlotOrder slot; seeds use the first slot, and each
            // later pass of fillers uses the next one.
            int jumps = 0;
            var slot = ZoneCupConfig.SlotOrder[jumps++];
            // The top min(8, total) ranked members each head their own group i, in a new 15-slot
            // array. Slots 0–7 hold players, 8–11 first-round winners, 12–13 second-round winners
            // and 14 the group winner.
            for (int i = 0, j = Math.Min(8, total); i < j; ++i)
            {
                var result = new int[15];
                var member = list[i];
                EnterFinalDefault(member, date);
                result[slot] = member.No;
                profile.SetFinalGroup(i, result);
            }
            if (total > 8)
            {
                // Ranks 9–64 are shuffled and dealt one per group on each pass; 56 fillers make 7
                // full passes of 8. For example, with 12 fillers, pass one fills groups 0–7 and
                // pass two fills groups 0–3.
                list = list.Skip(8).Take(56).ToList();
                RandomX.I.Disorder(list);
                for (int i = 0, num = list.Count; i < num;)
                {
                    slot = ZoneCupConfig.SlotOrder[jumps++];
                    for (int j = 0; j < 8; ++j)
                    {
                        var member = list[i];
                        EnterFinalDefault(member, date);
                        profile.SetFinalGroupSlot(j, slot, member.No);
                        if (++i >= num) break;
                    }
                }
            }
            // All score-stage opponents are cleared, so only the first group round's pairings
            // show.
            foreach (var member in members.Values)
                ((ZoneCupMember)member).Opponent = 0;
            Trace(self, $"更新小组赛第1轮对手信息");
            // Pairs slots 0–7 in each of the eight groups.
            self.RefreshFinalOpponent(0, 8);
            await ETTask.CompletedTask;
        }
        /// 晋级赛默认积分
        private static void EnterFinalDefault(ZoneCupMember member, long time)
        {
            member.WinTimes = 0;
            // Moving on adds 200 points and resets the streak, and the rank 1009 entry is updated.
            member.Score += 200;
            Api.Rank.TryInsert(1009, member.Guid, member.GetRankScore(), time);
        }
        /// 刷新晋级赛对手
        private static void RefreshFinalOpponent(this ZoneCupComponent self, int begin, int num)
        {
            for (int i = 0; i < 8; ++i)
                self.RefreshFinalOpponent(i, begin, num);
        }
        /// 刷新晋级赛对手
        private static void RefreshFinalOpponent(this ZoneCupComponent self, int group, int begin, int num)
        {
            var array = self.Data.Profile.GetFinalGroup(group);
            if (array != null)
            {
                // The winner of the pair at (i, i+1) goes to slot begin+num+(i-begin)/2. For
                // example, begin 8 num 4 sends pairs (8,9) and (10,11) to slots 12 and 13; the
                // seed offset uses that winner slot, just as BattleFinal does.
                var end = begin + num;
                var index = begin + num;
                var members = self.Data.Members;
                for (int i = begin; i < end; i += 2)
                {
                    var role1 = array[i];
                    var role2 = array[i + 1];
                    var seed = BuildFinalSeed(group, index++);
                    if (role1 > 0)
                        members.GetMember(role1).Opponent = EncodeOpponent(role2, seed, 0);
                    if (role2 > 0)
                        members.GetMember(role2).Opponent = EncodeOpponent(role1, seed, 1);
                }
            }
        }
        /// 清理晋级赛对手
        private static void ClearFinalOpponent(this ZoneCupComponent self, int begin, int num)
        {
            for (int i = 0; i < 8; ++i)
                self.ClearFinalOpponent(i, begin, num);
        }
        /// 清理晋级赛对手
        private static void ClearFinalOpponent(this ZoneCupComponent self, int group, int begin, int num)
        {
            var array = self.Data.Profile.GetFinalGroup(group);
            if (array != null)
            {
                var members = self.Data.Members;
                // Zeros Opponent for every player in the given slot range so that finished
                // pairings disappear.
                for (int i = begin, j = begin + num; i < j; i += 2)
                {
                    var role1 = array[i];
                    var role2 = array[i + 1];
                    if (role1 > 0)
                        members.GetMember(role1).Opponent = 0;
                    if (role2 > 0)
                        members.GetMember(role2).Opponent = 0;
                }
            }
        }
        #endregion

        #region Final
        /// 晋级赛
        private static async ETTask OnFinalRace(this ZoneCupComponent self, ChainTimer timer)
        {
            Trace(self, "开始晋级赛匹配");
            if (self.Data.IsEmpty)
            {
                Trace(self, "参赛选手为0人");
                return;
            }
            Trace(self, "同步晋级赛选手队伍数据");
            // Teams are reloaded before any group battle.
            await self.LoadMembersTeam();

            var time = timer.StartTime;
            Trace(self, "进行小组赛第1轮战斗");
            {
                // All group and final battles are decided in this one handler; the later done
                // states only settle scores and show opponents.
                for (int i = 0; i < 8; ++i)
                    await self.DoFinalMatch(i, 0, 8, time);
            }
            // After each group round, one vote match is chosen across groups 0–7.
            self.SelectFinalVote(ZoneCupConfig.GetFinalRound(1), 0, 8, time);

            Trace(self, "进行小组赛第2轮战斗");
            {
                for (int i = 0; i < 8; ++i)
                    await self.DoFinalMatch(i, 8, 4, time);
            }
            self.SelectFinalVote(ZoneCupConfig.GetFinalRound(2), 8, 4, time);

            Trace(self, "进行小组赛第3轮战斗");
            {
                for (int i = 0; i < 8; ++i)
                    await self.DoFinalMatch(i, 12, 2, time);
            }
            self.SelectFinalVote(ZoneCupConfig.GetFinalRound(3), 12, 2, time);

            Trace(self, "进行总决赛分组匹配及战斗");
            var profile = self.Data.Profile;
            var jing = new List<int>(8);
            // Slot 14 holds each group's winner; groups with no winner are skipped, so there can
            // be fewer than 8 finalists.
            for (int i = 0; i < 8; ++i)
            {
                var member = profile.GetFinalGroupSlot(i, 14);
                if (member > 0)
                    jing.Add(member);
            }
            // Ranks is rebuilt from the finalists alone, so members below lists only them.
            self.Data.Members.RefreshRank(jing);
            var members = self.Data.Members.Ranks;
            var total = members.Count;
            // The final bracket has 18 slots: 0–7 quarterfinal players, 8–11 their winners, 12–13
            // semifinal winners, 14 champion, 15–16 third-place players and 17 the third-place
            // winner.
            var size = 18;
            var results = new int[size];
            if (total > 0)
            {
                // The first min(total, 4) SlotOrder slots are the candidate positions for the top
                // four finalists.
                var num = Math.Min(total, 4);
                jing.Clear();
                for (int i = 0; i < num; ++i)
                    jing.Add(ZoneCupConfig.SlotOrder[i]);

                //总决赛前4名区域分配
                var index = RandomX.I.Next(jing.Count);
                var slot1 = jing[index];
                jing.RemoveAt(index);
                results[slot1] = members[0].No;//冠军区域

                // For the second finalist, the slot SemifinalSlotMap pairs with the top finalist's
                // slot is taken out of the candidates before the draw, then returned for the third
                // and fourth. If that slot is not a candidate, nothing is removed.
                for (int i = 1; i < num; ++i)//第二名不在冠军半区
                {
                    int slot2 = -1;
                    if (i == 1 && RandomX.I.Next(100) < 100)
                    {
                        slot2 = ZoneCupConfig.SemifinalSlotMap[slot1];
                        if (!jing.Remove(slot2))
                            slot2 = -1;
                    }
                    index = RandomX.I.Next(jing.Count);
                    results[jing[index]] = members[i].No;
                    jing.RemoveAt(index);
                    if (slot2 >= 0)
                        jing.Add(slot2);
                }

                //总决赛其余区域分配
                if (total > 4)
                {
                    // Only finalists from the fifth onward are shuffled, starting at index 4, and
                    // each takes the matching SlotOrder position from 4 up.
                    RandomX.I.Disorder(members, 4, total - 4);
                    for (int i = 4; i < total; ++i)
                    {
                        var slot = ZoneCupConfig.SlotOrder[i];
                        results[slot] = members[i].No;
                    }
                }
            }
            var group = 8;
            // The bracket is saved before battles because DoFinalMatch reads group 8 from the
            // profile.
            profile.SetFinalGroup(group, results);

            Trace(self, "进行4强赛战斗");
            await self.DoFinalMatch(group, 0, 8, time);
            // Final-bracket vote matches come only from group 8.
            self.SelectFinalVote2(ZoneCupConfig.GetFinalRound(4), 0, 8, time);

            Trace(self, "进行半决赛战斗");
            await self.DoFinalMatch(group, 8, 4, time);
            self.SelectFinalVote2(ZoneCupConfig.GetFinalRound(5), 8, 4, time);

            Trace(self, "进行冠军赛战斗");
            await self.DoFinalMatch(group, 12, 2, time);
            self.SelectFinalVote2(ZoneCupConfig.GetFinalRound(6), 12, 2, time);

            Trace(self, "进行季军赛战斗");
            // The third-place slots get the semifinal losers: whichever of slots 8 and 9 did not
            // reach slot 12, and likewise 10/11 against 13. For example, 3 and 7 with 7 in slot 12
            // puts 3 in slot 15.
            results[15] = results[8] == results[12] ? results[9] : results[8];
            results[16] = results[10] == results[13] ? results[11] : results[10];
            await self.DoFinalMatch(group, 15, 2, time);
        }
        /// 选择投票
        private static void SelectFinalVote(this ZoneCupComponent self, int lower,int upper , int round, int begin, int num, long time)
        {
            var profile = self.Data.Profile;
            var members = self.Data.Members;
            var winner1 = 0;
            var winner2 = 0;
            var winner3 = 0;
            var seed = 0L;
            var voteIndex = -1;
            var min = long.MaxValue;
            // Scans every group from lower to upper and every pair in the slot range, keeping the
            // pair with the smallest power gap; pairs with an empty side are skipped.
            for (int k = lower; k <= upper; ++k)
            {
                var results = profile.GetFinalGroup(k);
                if (results != null)
                {
                    var end = begin + num;
                    // The winner slot starts after the player range and moves on with every pair,
                    // skipped pairs included, so it stays in line with DoFinalMatch.
                    var index = begin + num;
                    for (int i = begin; i < end; i += 2)
                    {
                        var team1 = results[i];
                        var team2 = results[i + 1];
                        if (team1 == 0 || team2 == 0)
                        {
                            index++;
                            continue;
                        }
                        var delta = members.CalcPowerDelta(team1, team2);
                        if (delta >= 0 && delta < min)
                        {
                            min = delta;
                            winner1 = team1;
                            winner2 = team2;
                            winner3 = results[index];
                            seed = BuildFinalSeed(time, k, index);
                            voteIndex = ZoneCupConfig.BuildVoteIndex(k, index);
                        }
                        index++;
                    }
                }
            }
            // Used when no pair had a valid gap. Each non-empty pair draws 1–1000, and full pairs
            // get +1000, so any full pair beats a one-player pair; the highest draw wins.
            if (voteIndex < 0)
            {
                var max = 0;
                for (int k = lower; k <= upper; ++k)
                {
                    var results = profile.GetFinalGroup(k);
                    if (results != null)
                    {
                        var end = begin + num;
                        var index = begin + num;
                        for (int i = begin; i < end; i += 2)
                        {
                            var team1 = results[i];
                            var team2 = results[i + 1];
                            if (team1 == 0 && team2 == 0)
                            {
                                index++;
                                continue;
                            }
                            var itemp = RandomX.I.Next(1000) + 1;
                            if (team1 != 0 && team2 != 0)
                                itemp += 1000;
                            if (itemp > max)
                            {
                                max = itemp;
                                // For a one-player pair, the present member is put first as the
                                // vote match's left player.
                                winner1 = team1 != 0 ? team1 : team2;
                                winner2 = team1 != 0 ? team2 : team1;
                                winner3 = results[index];
                                seed = BuildFinalSeed(time, k, index);
                                voteIndex = ZoneCupConfig.BuildVoteIndex(k, index);
                            }
                            index++;
                        }
                    }
                }
            }
            // Nothing is stored when every pair in range was empty.
            if (voteIndex >= 0)
            {
                var match = BuildVoteMatch(self.Data.Members, winner1, winner2, winner3, seed);
                profile.SetVoteIndex(round, voteIndex);
                self.Data.VoteMatches.AddMatch(round, match);
            }
        }
        /// 选择投票
        private static void SelectFinalVote(this ZoneCupComponent self, int round, int begin, int num, long time)
        {
            // Group-stage rounds choose among groups 0–7.
            self.SelectFinalVote(0, 7, round, begin, num, time);
        }
        /// 选择投票
        private static void SelectFinalVote2(this ZoneCupComponent self, int round, int begin, int num, long time)
        {
            // Final-bracket rounds choose within group 8 only.
            self.SelectFinalVote(8, 8, round, begin, num, time);
        }
        /// 最终比赛
        private static async ETTask DoFinalMatch(this ZoneCupComponent self, int group, int begin, int num, long time)
        {
            var profile = self.Data.Profile;
            var results = profile.GetFinalGroup(group);
            if (results == null)
                return;
            var end = begin + num;
            // Winner slots begin right after the player slots, so each pair's result lands in the
            // next winner slot.
            var index = begin + num;
            var members = self.Data.Members;
            for (int i = begin; i < end; i += 2)
            {
                var lhs = results[i];
                var rhs = results[i + 1];
                // A fully empty pair is skipped, but its winner slot is still advanced, so later
                // pairs keep the right slots.
                if (lhs == 0 && rhs == 0)
                {
                    index++;
                    continue;
                }
                await BattleFinal(members, lhs, rhs, results, group, index++, time);
            }
            // The filled winner slots are written back into the profile.
            profile.SetFinalGroup(group, results);
        }
        /// 战斗
        private static async ETTask BattleFinal(ZoneCupMemberContainer members, int lhs, int rhs, int[] result, int group, int index, long time)
        {
            // Checks run in order: missing member2, missing member1, member2 without a team,
            // member1 without a team. Each case hands the slot to the other side without a battle.
            var member1 = members.GetMember(lhs);
            var member2 = members.GetMember(rhs);
            if (member2 == null)
            {
                result[index] = lhs;
                return;
            }
            if (member1 == null)
            {
                result[index] = rhs;
                return;
            }
            if (member2.Team == null)
            {
                result[index] = lhs;
                return;
            }
            if (member1.Team == null)
            {
                result[index] = rhs;
                return;
            }
            // The seed (group<<6)|index matches the one given to clients through Opponent and
            // CMD_G2CS_ZONECUP_LOAD_MATCH.
            var flag = await StartBattle(BuildFinalSeed(time, group, index), member1.Team, member2.Team);
            result[index] = flag ? lhs : rhs;
        }
        /// 晋级赛结算
        private static void FinalResultScore(this ZoneCupMemberContainer members, int round, int[] array, int group, int begin, int num, long time, int extraWinScore = 0)
        {
            if (array == null)
                return;
            var end = begin + num;
            var index = begin + num;
            for (int i = begin; i < end; i += 2)
            {
                var lhs = array[i];
                var rhs = array[i + 1];
                if (lhs == 0 && rhs == 0)
                {
                    index++;
                    continue;
                }
                // The winner comes from the slot DoFinalMatch filled, and the winner code passed
                // on is 1 when lhs won, otherwise 2.
                var winner = array[index];
                var member1 = members.GetMember(lhs);
                var member2 = members.GetMember(rhs);
                var lscore = CalcFinalScore(member1, lhs == winner, time, extraWinScore);
                var rscore = CalcFinalScore(member2, rhs == winner, time, extraWinScore);
                // Log records are fired without waiting, so settlement does not wait on figure
                // lookups.
                OnMatchFinish(member1, member2, round, (lhs == winner) ? 1 : 2, lscore, rscore, time, BuildFinalSeed(time, group, index)).Coroutine();
                index++;
            }
        }
        /// 晋级赛得分
        private static int CalcFinalScore(ZoneCupMember member, bool isWin, long time, int extraWinScore)
        {
            if (member == null)
                return 0;
            int score;
            if (isWin)
            {
                // A win earns 50 plus the current streak plus the round bonus; for example, streak
                // 1 with bonus 200 gives 251.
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
            Api.Rank.TryInsert(1009, member.Guid, member.GetRankScore(), time);
            return score;
        }
        #endregion
        #region Race
        /// 比赛结束
        private static async ETTask OnRaceDone(this ZoneCupComponent self, ChainTimer timer)
        {
            if (self.Data.IsEmpty)
                return;
            var time = timer.StartTime;
            // The round number keys both the vote match and the log records for this settlement.
            var round = ZoneCupState.GetRound(timer.State);
            var members = self.Data.Members;
            if (ZoneCupState.IsScoreDone(timer.State))
            {
                var score = ZoneCupState.GetScoreRound(timer.State);
                Trace(self, $"积分赛第{score}轮已结束，结算积分");
                // Each packed pair is settled and logged, then the next score round's opponents
                // are written.
                var results = self.Data.Profile.GetScoreRound(score);
                for (int i = 0; i < results.Length; ++i)
                {
                    var (lhs, rhs, winner) = Decode(results[i]);
                    var member1 = members.GetMember(lhs);
                    var member2 = members.GetMember(rhs);
                    var lscore = CalcScore(member1, lhs == winner, time);
                    var rscore = CalcScore(member2, rhs == winner, time);
                    OnMatchFinish(member1, member2, round, (lhs == winner) ? 1 : 2, lscore, rscore, time, BuildScoreSeed(time, score, i)).Coroutine();
                }
                self.RefreshScoreOpponent(score + 1);
            }
            else
            {
                var final = ZoneCupState.GetFinalRound(timer.State);
                Trace(self, $"晋级赛第{final}轮已结束，结算积分");
                // Final rounds 1–3 are the group rounds, settled for each group; after each one,
                // the finished pairings are cleared and the next range is paired.
                if (final <= 3)
                {
                    for (int j = 0; j < 8; ++j)
                    {
                        var results = self.Data.Profile.GetFinalGroup(j);
                        switch (final)
                        {
                            case 1:
                                members.FinalResultScore(round, results, j, 0, 8, time);
                                Trace(self, $"更新小组赛第2轮对手信息");
                                self.ClearFinalOpponent(j, 0, 8);
                                self.RefreshFinalOpponent(j, 8, 4);
                                break;
                            case 2:     
                                members.FinalResultScore(round, results, j, 8, 4, time);
                                Trace(self, $"更新小组赛第3轮对手信息");
                                self.ClearFinalOpponent(j, 8, 4);
                                self.RefreshFinalOpponent(j, 12, 2);
                                break;
                            case 3:
                                members.FinalResultScore(round, results, j, 12, 2, time);
                                Trace(self, $"更新总决赛第1轮对手信息");
                                self.ClearFinalOpponent(j, 12, 2);
                                // After the last group round, the final bracket's quarterfinal
                                // pairings (group 8, slots 0–7) are shown; this runs again on each
                                // group pass with the same result.
                                self.RefreshFinalOpponent(8, 0, 8);
                                break;
                        }
                    }
                }
                else
                {
                    var group = 8;
                    var results = self.Data.Profile.GetFinalGroup(group);
                    switch (final)
                    {
                        case 4:
                            // Final-bracket wins get a growing bonus: 100 in quarterfinals, 200 in
                            // semifinals and 300 in the title match.
                            members.FinalResultScore(round, results, group, 0, 8, time, 100);
                            Trace(self, $"更新总决赛第2轮对手信息");
                            self.ClearFinalOpponent(group, 0, 8);
                            self.RefreshFinalOpponent(group, 8, 4);
                            break;
                        case 5:
                            members.FinalResultScore(round, results, group, 8, 4, time, 200);
                            Trace(self, $"更新总决赛第3轮对手信息");
                            self.ClearFinalOpponent(group, 8, 4);
                            self.RefreshFinalOpponent(group, 12, 2);
                            // After the semifinals, both the title pair (12–13) and the
                            // third-place pair (15–16) get opponents.
                            self.RefreshFinalOpponent(group, 15, 2);
                            break;
                        case 6:
                            members.FinalResultScore(round, results, group, 12, 2, time, 300);
                            // The third-place match is settled with no bonus.
                            members.FinalResultScore(round, results, group, 15, 2, time);
                            self.ClearFinalOpponent(group, 12, 2);
                            self.ClearFinalOpponent(group, 15, 2);
                            break;
                    }
                }
            }
            var match = self.Data.VoteMatches.GetMatch(round);
            if (match != null)
            {
                var users = self.Data.VoteUsers;
                if (users.Count > 0)
                {
                    // Each voter whose target equals the match winner is paid the win amount, and
                    // others the lose amount, both from ZoneCupConfig by their vote count; only
                    // positive amounts are sent, all at once.
                    var winner = match.Winner;
                    using (var task = MultiTask.Create())
                    {
                        foreach (var guid in users.Keys)
                        {
                            var (target, num) = users.GetVote(guid);
                            var coin = (target == winner) ? ZoneCupConfig.GetWinVoteCoin(num) : ZoneCupConfig.GetLoseVoteCoin(num);
                            if (coin > 0)
                                task.Add(self.SendVoteResult(guid, time, round, coin));
                        }
                        await task.Run();
                    }
                }
            }
            // VoteUsers is emptied after every settlement, even without a vote match, so votes
            // never carry into the next round.
            self.Data.VoteUsers.Clear();
        }
        #endregion
    }
    #endregion

    #region Group4
    /// ZoneCup组件系统_定义
    public static partial class ZoneCupComponentSystem
    {
        /// 映射关系
        private static Dictionary<int, int> s_PlayerIndex = new Dictionary<int, int>()
        {
            [8] = 0,
            [9] = 2,
            [10] = 4,
            [11] = 6,
            [12] = 8,
            [13] = 10,
            [14] = 12,
            [17] = 15,
        };
        /// 比赛双方位置
        private static (int, int) GetMatchPlayers(int index)
        {
            // Maps a winner slot to the first of its two player slots, for example 12 to (8, 9)
            // and 17 to (15, 16).
            var first = s_PlayerIndex[index];
            return (first, first + 1);
        }
        /// 解析信息
        private static async ETTask<DData> ResolveFigure(string guid)
        {
            if (string.IsNullOrEmpty(guid))
                return null;
            var guid2 = guid;
            var figure = await Api.Figure.GetAsync(guid);
            return BuildFigure(guid2, figure);
        }
        private static DData BuildFigure(string guid, DData figure)
        {
            // Unlike ResolveSimple, this adds the guid and dist to the figure fields.
            if (figure == null)
                return null;
            return new DData("guid", guid, "name", figure.Query("n"), "icon", figure.Query("ic"), "frame", figure.Query("hf"), "level", figure.Query("lv"), "dist", figure.Query("dist"));
        }
    }
    #endregion

    #region Group5
    /// ZoneCup组件系统_定义
    public static partial class ZoneCupComponentSystem
    {
        #region API
        /// 是否工作中
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static bool IsWorking(this ZoneCupComponent self)
        {
            // Whether the zone is working is checked for this season's start time.
            return Api.Zone.IsWorking(self.Timer.StartTime);
        }
        /// 同步远程
        public static void SyncRemote(this ZoneCupComponent self, int dist = 0)
        {
            if (!self.IsWorking())
                return;
            // Reports the season version, member count and LastNumber to other dists with message
            // 9212.
            var args = new DData("version", self.Timer.StartTime, "num", self.Data.Members.Count, "last", self.Data.Profile.LastNumber);
            if (dist > 0)
                Api.Zone.PostDist(dist, (ushort)9212, args);
            else
                Api.Zone.PostDists((ushort)9212, args, 0);
        }
        /// 发送结果
        public static async ETTask SendVoteResult(this ZoneCupComponent self, string role, long time, int round, int num)
        {
            var args = new DData("role", role, "num", num, "round", round, "time", time);
            // A failed send is only logged as a warning; there is no retry.
            var result = await Api.Zone.SendRole(role, 9216, args);
            if (!ErrType.IsSuccess(result))
                Log.Warning($"[{nameof(ZoneCup)}:{nameof(SendVoteResult)}] fail({result}) with args: {args}");
        }
        /// 从段位赛加载选手
        public static async ETTask LoadFromDanMatch(this ZoneCupComponent self, long date)
        {
            // Takes the top 256 records of rank 1003 at the season date as this season's entrants.
            var records = await Api.Rank.QueryRecordsAsync(1003, 1, 256, date);
            if (records != null)
            {
                var members = self.Data.Members;
                foreach (var rank in records)
                    members.AddMember(rank.Guid, rank.Rank, 1000);
                // RefreshMembers is called once, after every member has been added.
                members.RefreshMembers();
                foreach (var member in members.Members)
                {
                    // Iteration stops at the first null entry in Members.
                    if (member == null)
                        break;
                    // Each entrant gets a first rank 1009 entry from their starting rank score.
                    Api.Rank.TryInsert(1009, member.Guid, member.GetRankScore(), date);
                }
            }
            Trace(self, $"加载参赛选手，共{self.Data.Members.Count}人");
        }
        /// 加载队伍
        public static async ETTask LoadMembersTeam(this ZoneCupComponent self)
        {
            var members = self.Data.Members;
            if (members.Count > 0)
            {
                // Team loads for all members run at once; a null team keeps the member's current
                // team.
                using (var task = MultiTask.Create())
                {
                    foreach (var member2 in members.Values)
                        task.Add(self.LoadMemberTeam((ZoneCupMember)member2));
                    await task.Run();
                }
            }
        }
        /// 加载队伍
        public static async ETTask LoadMemberTeam(this ZoneCupComponent self, ZoneCupMember member)
        {
            var team = await Api.Player.GetTeamAsync(member.Guid, TeamType.ZoneCup);
            if (team != null)
                member.Team = team;
        }
        /// 设置投票
        public static void SetVote(this ZoneCupComponent self, string guid, int target, int num)
        {
            self.Data.VoteUsers.SetVote(guid, target, num);
        }
        /// 获取得分
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static long GetRankScore(this ZoneCupMember self)
        {
            // Score is shifted left 10 bits so it dominates, and 256 - No breaks ties in favor of
            // lower numbers; for example, Score 30 and No 4 give 30720 + 252 = 30972.
            return (self.Score << 10) + (256 - self.No);
        }
        /// 设置投票场次
        public static void SetVoteIndex(this ZoneCupProfile self, int round, int value)
        {
            // Rounds 7–12 map to indexes 0–5 of the six-element "p6" array, which is created when
            // first needed; for example, round 9 writes index 2.
            var index = round - 6 - 1;
            var array = self.GetIntArray("p6");
            if (array == null)
                array = new int[6];
            array[index] = value;
            self.Set("p6", array);
        }
        /// 获取投票场次
        public static int[] GetVoteIndexArray(this ZoneCupProfile self)
        {
            return self.GetIntArray("p6");
        }
        #endregion
        #region 统计
        /// 构建排行榜
        public static void RefreshRank(this ZoneCupMemberContainer self)
        {
            // The shared Ranks list is cleared and refilled from all members, then sorted by rank
            // score.
            var list = self.Ranks;
            list.Clear();
            var ary = self.Values;
            foreach (var member in ary)
                list.Add((ZoneCupMember)member);
            SortHelper.SortQ(list, m => (ulong)m.GetRankScore(), false);
        }
        /// 构建排行榜
        public static void RefreshRank(this ZoneCupMemberContainer self, List<int> members)
        {
            // Only numbers that resolve to a member are kept; unknown numbers are dropped.
            var list = self.Ranks;
            list.Clear();
            foreach (var no in members)
            {
                var member = self.GetMember(no);
                if (member != null)
                    list.Add(member);
            }
            SortHelper.SortQ(list, m => (ulong)m.GetRankScore(), false);
        }
        #endregion

        /// 重置
        public static async ETTask Reset(this ZoneCupComponent self)
        {
            // Clears the p19 logs of the current top 256 of rank 1003 and drops the rank 1009
            // board for this start time.
            var records = await Api.Rank.QueryRecordsAsync(1003, 1, 256, self.Timer.StartTime);
            if (records != null)
            {
                foreach (var record in records)
                    Api.LogRecord.Clear("p19", record.Guid, false);
            }
            Api.Rank.Drop(1009, self.Timer.StartTime);
            self.Data.Profile.Clear();
            self.Data.Members.Clear();
            self.Data.VoteUsers.Clear();
            self.Data.VoteMatches.Clear();
            // Message 9221 is posted to all dists after local data is cleared.
            Api.Zone.PostDists((ushort)9221, DData.Empty, 0);
            // The timer is rebuilt from the cleared profile's version and state.
            self.CreateTimer();
        }
        #region ShowInfo
        /// 打印
        public static void PrintScore(this ZoneCupComponent self)
        {
            var profile = self.Data.Profile;
            var members = self.Data.Members;
            var builder = new StringBuilder();
            builder.AppendLine($"当前赛季{self.Timer.StartTimeDesc}");
            for (int i = 1; i <= 6; ++i)
            {
                builder.AppendLine($"第{i}轮积分赛结果：");
                var results = profile.GetScoreRound(i);
                if (results == null)
                {
                    builder.AppendLine("  暂未开始");
                    continue;
                }
                foreach (var result in results)
                {
                    // Zero entries are skipped so unused pair slots are not printed.
                    if (result == 0)
                        continue;
                    var (lhs, rhs, winner) = Decode(result);
                    var guid1 = members.GetMember(lhs)?.Guid ?? "空";
                    var guid2 = members.GetMember(rhs)?.Guid ?? "空";
                    builder.AppendLine($"  ({guid1}:{guid2}->{((winner == lhs) ? guid1 : guid2)})");
                }
            }
            Log.Info(builder.ToString());
        }
        /// 打印
        public static void PrintFinal(this ZoneCupComponent self)
        {
            var profile = self.Data.Profile;
            var members = self.Data.Members;
            var builder = new StringBuilder();
            builder.AppendLine($"当前赛季{self.Timer.StartTimeDesc}");
            for (int group = 0; group < 8; ++group)
            {
                builder.AppendLine($"第{group + 1}小组比赛结果：");
                var results = profile.GetFinalGroup(group);
                // Group rounds use slot ranges 0–7, 8–11 and 12–13, matching OnFinalRace.
                Build(builder, members, results, 0, 8, 1);
                Build(builder, members, results, 8, 4, 2);
                Build(builder, members, results, 12, 2, 3);
            }
            {
                var group = 8;
                builder.AppendLine("总决赛比赛结果：");
                var results = profile.GetFinalGroup(group);
                Build(builder, members, results, 0, 8, 1);
                Build(builder, members, results, 8, 4, 2);
                Build(builder, members, results, 12, 2, 3);
                // The final also prints the third-place pair in slots 15–16.
                Build(builder, members, results, 15, 2, 3);
            }
            Log.Info(builder.ToString());
            void Build(StringBuilder builder, ZoneCupMemberContainer members, int[] array, int begin, int num, int indent)
            {
                if (array == null)
                {
                    builder.AppendLine("  暂未开始");
                    return;
                }
                var end = begin + num;
                // The winner slot starts right after the player range, as in DoFinalMatch.
                var index = begin + num;
                for (int i = begin; i < end; i += 2)
                {
                    var winner = array[index++];
                    var member1 = members.GetMember(array[i]);
                    var member2 = members.GetMember(array[i + 1]);
                    // A pair is printed when either side has a member, with "空" standing for an
                    // absent side.
                    if (member1 != null || member2 != null)
                    {
                        var guid1 = member1 == null ? "空" : member1.Guid;
                        var guid2 = member2 == null ? "空" : member2.Guid;
                        for (int j = 0; j < indent; j++)
                            builder.Append("  ");
                        builder.AppendLine($"({guid1}:{guid2}->{((winner == array[i]) ? guid1 : guid2)})");
                    }
                }
            }
        }
        #endregion
    }
    #endregion
}
