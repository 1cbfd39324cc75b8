/*
 * Keeps this game server's side of the zone legion cup in step with a remote zone service reached
 * through Api.Legion. The component's ChainTimer drives per-state callbacks (vote rounds, start,
 * finish) that broadcast vote-coin grants or settlements to players. Version and Number, pushed by
 * the remote service through MSG_CS2G_ZONELEGIONCUP_SYNC_REMOTE, decide whether the match counts
 * as active. Each role's LegionCupRoleInfo keeps its own Version, and Sync resets the role
 * whenever that differs from the component. CMD_ handlers check player requests and forward them
 * to the zone service, while CMD_CS2G_ and MSG_CS2G_ handlers answer calls arriving from it.
 */
using System;
using System.Runtime.CompilerServices;
using System.Collections.Generic;
using System.Linq;
using ETModel;

namespace ETHotfix {
    /// <summary>
    /// Routes the component's Awake to LegionCupMatchSystem.Awake, which creates the timer.
    /// </summary>
    [ObjectSystem]
    public class LegionCupMatchAwakeSystem : AwakeSystem<LegionCupMatchComponent> {
        public override void Awake(LegionCupMatchComponent self) {
            LegionCupMatchSystem.Awake(self);
        }
    }

    /// <summary>
    /// On hotfix load this only rebinds the existing timer's handler to the newly loaded OnTimer;
    /// unlike Awake, it does not create a new timer.
    /// </summary>
    [ObjectSystem]
    public class LegionCupMatchLoadSystem : LoadSystem<LegionCupMatchComponent> {
        public override void Load(LegionCupMatchComponent self) {
            LegionCupMatchSystem.Load(self);
        }
    }

    public static partial class LegionCupMatchSystem {
        public static void Awake(this LegionCupMatchComponent self) {
            self.CreateTimer();
        }

        public static void Load(this LegionCupMatchComponent self) {
            // The null-conditional skips the rebind when no timer has been created yet.
            self.Timer?.SetHandler(self.OnTimer);
        }

        private static void CreateTimer(this LegionCupMatchComponent self) {
            // The previous timer is disposed before it is replaced, so Reset does not leave the
            // old timer bound to OnTimer.
            self.Timer?.Dispose();
            self.Timer = ZoneLegionCupConfig.StartClient(self.OnTimer);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static bool IsValid(this LegionCupMatchComponent self) {
            // The match is active only when the remote service reported Number > 0 and its Version
            // equals the current timer's StartTime. A version left over from an earlier timer
            // cycle fails this check.
            return self.Number > 0 && self.Version == self.Timer.StartTime;
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static bool IsVersionValid(this LegionCupMatchComponent self) {
            // Unlike IsValid, this ignores Number, so Sync can still run for a version-matched
            // match with zero participants and set CanJoin to false.
            return self.Version == self.Timer.StartTime;
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        private static void Trace(this LegionCupMatchComponent self, string message) {
            Log.Info($"[ZoneLegionCupG({self.Timer.StartTimeDesc})] {message}");
        }

        private static void OnTimer(this LegionCupMatchComponent self, ChainTimer timer) {
            // Timer callbacks are ignored while the match is inactive or its version is stale, so
            // no coins are granted or settled then.
            if (!self.IsValid()) {
                return;
            }

            var state = timer.State;
            // Vote states are tested first. States 1 and 15 are handled only if IsVote rejects
            // them, and any other state does nothing.
            if (ZoneLegionCupState.IsVote(state)) {
                self.OnVote(timer);
                return;
            }

            if (1 == state) {
                self.OnStart(timer);
                return;
            }

            if (15 == state) {
                self.OnFinish(timer);
                return;
            }
        }

        private static void OnStart(this LegionCupMatchComponent self, ChainTimer timer) {
            // Clearing the cached vote list and its timestamp at the start means data cached in an
            // earlier cycle is not served again.
            self.VoteList = null;
            self.VoteCookie = 0;
        }

        private static void OnVote(this LegionCupMatchComponent self, ChainTimer timer) {
            var round = ZoneLegionCupState.GetRound(timer.State);
            // The cycle's version is captured here so each role's SyncVoteCoin can ignore roles
            // whose info belongs to another cycle.
            var version = timer.StartTime;
            self.Trace($"广播发放第{round}轮竞猜币");
            SingleComponent<PlayerComponent>.Instance.BroadcastAction(r => self.SyncVote(r, version, round), "SyncVote");
            SingleComponent<BulletChatComponent>.Instance.Cleanup(2);
        }

        private static void OnFinish(this LegionCupMatchComponent self, ChainTimer timer) {
            self.Trace("广播结算竞猜币");
            // Settlement passes balanced=true, so each role's remaining coins are taken and mailed
            // once; roles already marked IsBalanced are skipped.
            SingleComponent<PlayerComponent>.Instance.BroadcastAction(r => r.LegionCupRoleInfo.CleanVoteCoin(true), "CleanVoteCoin");
            SingleComponent<BulletChatComponent>.Instance.Cleanup(2);
        }

        /// <summary>
        /// Leaves the component inactive, because Number 0 fails IsValid. It then posts this
        /// server's DistId through SyncRemote and builds a new timer. Timer callbacks do nothing
        /// until MSG_CS2G_ZONELEGIONCUP_SYNC_REMOTE stores a matching version and a positive
        /// number.
        /// </summary>
        public static void Reset(this LegionCupMatchComponent self) {
            self.VoteList = null;
            self.VoteCookie = 0;

            self.Number = 0;
            self.Version = 0;
            self.LastNumber = 0;
            self.SyncRemote();
            self.CreateTimer();
        }

        /// <summary>
        /// The mail title and content are localized once, when the class's statics initialize, and
        /// reused for every settlement mail.
        /// </summary>
        private static string Mail_ZoneLegionCupVoteTitle = Mail.Localize("Mail_ZoneLegionCupVoteTitle");
        private static string Mail_ZoneLegionCupVoteContent = Mail.Localize("Mail_ZoneLegionCupVoteContent");

        private static void SyncVote(this LegionCupMatchComponent self, Role role, long version, int round) {
            // Roles without unlock 142, or whose player is not logged in, are skipped here; Sync
            // gives them the round grant later, for example on EnterWorld.
            if (!role.IsUnlock(142) || !role.Player.IsLogined) {
                return;
            }

            role.LegionCupRoleInfo.SyncVoteCoin(version, round);
        }

        private static void SyncVoteCoin(this LegionCupRoleInfo self, long version, int round) {
            // Grants at most once per round: the role's Version must match the cycle, and
            // VoteRound only moves forward. For example, with VoteRound 2 and round 3, VoteRound
            // becomes 3 and 50 coins are added; a repeated call for round 3 adds nothing.
            if (version != self.Version) {
                return;
            }

            if (self.VoteRound < round) {
                self.VoteRound = round;
                self.Domain.AddZoneLegionCupVoteCoin(50, "军团争霸");
            }
        }

        public static int GetRound(this LegionCupMatchComponent self) {
            return ZoneLegionCupState.GetRound(self.Timer.State);
        }

        public static async ETTask UpdateTeam(this LegionCupMatchComponent self, Role role) {
            if (!self.IsValid()) {
                return;
            }

            // Team changes are forwarded only while the timer is within states 1 to 11, as judged
            // by IsInRangeNoEnd.
            if (!self.Timer.IsInRangeNoEnd(1, 11)) {
                return;
            }

            var dd = new DData("guid", role.Guid);
            dd.Set("team", role.Player.GetTeamDb(TeamType.ZoneLegionCup));
            await Api.Legion.SendZone(13710, dd);
        }

        public static void Sync(this LegionCupMatchComponent self, Role role, bool updated = false) {
            // Uses IsVersionValid rather than IsValid, so roles are still reset and get CanJoin
            // false when Number drops to 0.
            if (!self.IsVersionValid() || !role.IsUnlock(142)) {
                return;
            }

            var roleInfy = role.LegionCupRoleInfo;
            var version = self.Version;
            // The role is wiped when its stored version differs, when the caller forces it (remote
            // sync passes updated=true), or when its CanJoin no longer matches Number > 0.
            // CleanVoteCoin runs before Clear so any remaining coins are settled first.
            if (version != roleInfy.Version || updated || roleInfy.CanJoin != self.Number > 0) {
                roleInfy.CleanVoteCoin(true);
                roleInfy.Clear();
                roleInfy.Version = version;
                roleInfy.CanJoin = self.Number > 0;
                roleInfy.CanWorship = self.Number > 0;
            }

            var state = self.Timer.State;
            // Once the state is past the end, leftover coins are settled. With the same version,
            // IsBalanced stops later syncs from settling again.
            if (ZoneLegionCupState.IsOver(state)) {
                roleInfy.CleanVoteCoin(true);
            }

            // During a vote state the role receives a round grant it has not yet had, for example
            // if it was offline when OnVote broadcast.
            if (ZoneLegionCupState.IsVote(state)) {
                roleInfy.SyncVoteCoin(version, ZoneLegionCupState.GetRound(state));
            }
        }

        /// <summary>
        /// With balanced=true, settlement happens once per role: the first call sets IsBalanced and
        /// later calls return early. With balanced=false the flag is neither checked nor set. A
        /// positive VoteCoin is subtracted and mailed back as an attachment of the same count.
        /// </summary>
        public static void CleanVoteCoin(this LegionCupRoleInfo self, bool balanced = false) {
            if (balanced) {
                if (self.IsBalanced) {
                    return;
                }

                self.IsBalanced = true;
            }

            var num = self.VoteCoin;
            if (num > 0) {
                self.Domain.SubZoneLegionCupVoteCoin(num, "军团争霸");
                MailComponentSystem.Post(Mail.Personal.Create(Mail_ZoneLegionCupVoteTitle, Mail_ZoneLegionCupVoteContent).SetAttach(BonusInfo.Build(1032, num), "军团争霸"), self.Domain.Guid);
            }
        }

        public static void SyncRemote(this LegionCupMatchComponent self) {
            Api.Legion.PostZone(13701, new DData("dist", App.DistId));
        }

        public static async ETTask<DData> CMD_ZONELEGIONCUP_VOTE(this LegionCupMatchComponent self, Role role, DData args) {
            var num = args.QueryInt("num");
            var round = args.QueryInt("round");
            var target = args.QueryInt("target");
            // Local checks and the round check both reject a request before any call to the zone
            // service.
            var error = self.CheckVote(role, round, target, num);
            if (error != null) {
                return ResponseUtil.CommonError(error);
            }

            // Rejects a vote for any round but the timer's current one; for example, round 2
            // submitted after the timer moved to round 3 returns ZoneLegionCup_Vote_Expired.
            if (round != ZoneLegionCupState.GetRound(self.Timer.State)) {
                return ResponseUtil.CommonError("ZoneLegionCup_Vote_Expired");
            }

            // Identity fields are added to the caller's args, which are then forwarded whole to
            // the zone service.
            args.Set("role", role.Guid);
            args.Set("name", role.Name);
            args.Set("dist", role.Figure.DistId);
            var dd = await Api.Legion.SendZone(13703, args);
            // Coins are subtracted and the vote recorded only after the zone service reports
            // success, so a failed remote call leaves the role unchanged.
            if (ErrType.IsSuccess(dd)) {
                role.SubZoneLegionCupVoteCoin(num, "军团争霸");
                role.LegionCupRoleInfo.SetVote(round, target);
                role.LegionCupRoleInfo.SetVoteValue(round, num);
            }
            return dd;
        }

        public static async ETTask<DData> CMD_ZONELEGIONCUP_VOTE_LIST(this LegionCupMatchComponent self, Role role, DData args) {
            if (!self.IsValid()) {
                return ResponseUtil.Success;
            }

            // A client holding a version from another cycle gets Data_Expired rather than another
            // cycle's list.
            if (args.QueryLong("version") != self.Version) {
                return ResponseUtil.CommonError("Data_Expired");
            }

            // From state 4112 onward, the cached list is refreshed first, subject to
            // UpdateVoteList's throttle.
            if (self.Timer.IsGreaterOrEqual(4112)) {
                await self.UpdateVoteList();
            }

            // Only the first n entries are sent, n coming from the current state; an n of zero or
            // less returns plain success.
            var n = ZoneLegionCupState.GetViewVoteRound(self.Timer.State);
            if (n <= 0) {
                return ResponseUtil.Success;
            }

            // A null list means no fetch has succeeded since the start or reset, so Data_Failed is
            // returned.
            if (self.VoteList == null) {
                return ResponseUtil.CommonError("Data_Failed");
            }
            return new DData("datas", self.VoteList.Take(n).ToArray());
        }

        private static async ETTask UpdateVoteList(this LegionCupMatchComponent self) {
            // Skips the fetch when the last stored fetch is no more than 3000 DateMgr.Game time
            // units old and either more than 5 entries are cached or the timer is before state
            // 4112. For example, age 1000 with 6 entries skips, but age 1000 with 3 entries at
            // state 4112 fetches again.
            if (DateMgr.Game.Now - self.VoteCookie <= 3000 && (self.VoteList.Length > 5 || !self.Timer.IsGreaterOrEqual(4112))) {
                return;
            }

            var result = await Api.Legion.SendZone(13704, DData.Empty);
            // VoteList and VoteCookie are replaced only on a successful reply with a non-null
            // array, so a failed fetch keeps the previous list and timestamp.
            if (ErrType.IsSuccess(result)) {
                var list = result.QueryDataArray("datas");
                if (list != null) {
                    self.VoteList = list;
                    self.VoteCookie = DateMgr.Game.Now;
                }
            }
        }

        public static async ETTask<DData> CMD_ZONELEGIONCUP_VOTE_MATCH(this LegionCupMatchComponent self, Role role, DData args) {
            var round = args.QueryInt("round");
            // The round is limited to 1..5 before it is used as an index into VoteStates.
            if (round <= 0 || round > 5) {
                return ResponseUtil.CommonError(string.Empty);
            }

            if (!self.IsValid()) {
                return ResponseUtil.Success;
            }

            if (args.QueryLong("version") != self.Version) {
                return ResponseUtil.CommonError("Data_Expired");
            }

            // The requested round's vote state must already be reached on the timer before match
            // data for it is fetched.
            var state = ZoneLegionCupState.VoteStates[round];
            if (!self.Timer.IsGreaterOrEqual(state)) {
                return ResponseUtil.CommonError("Data_Error");
            }
            return await Api.Legion.SendZone(13705, args);
        }

        public static async ETTask<DData> CMD_ZONELEGIONCUP_LOAD_GROUPS(this LegionCupMatchComponent self, Role role, DData args) {
            if (!self.IsValid()) {
                return ResponseUtil.Success;
            }

            return await Api.Legion.SendZone(13707, args);
        }

        public static async ETTask<DData> CMD_ZONELEGIONCUP_LOAD_MATCH(this LegionCupMatchComponent self, Role role, DData args) {
            if (!self.IsValid()) {
                return ResponseUtil.Success;
            }

            return await Api.Legion.SendZone(13708, args);
        }

        /// <summary>
        /// There is no IsValid check here, so the last champion can be requested even while the
        /// match is inactive.
        /// </summary>
        public static async ETTask<DData> CMD_ZONELEGIONCUP_LAST_CHAMPION(this LegionCupMatchComponent self, Role role, DData args) {
            return await Api.Legion.SendZone(13712, args);
        }

        public static async ETTask<DData> CMD_ZONELEGIONCUP_GET_TEAM(this LegionCupMatchComponent self, Role role, DData args) {
            if (!self.IsValid()) {
                return ResponseUtil.Success;
            }
            return await Api.Legion.SendZone(13716, args);
        }

        public static async ETTask<DData> CMD_CS2G_ZONELEGIONCUP_VOTE(this LegionCupMatchComponent self, Role role, string me, DData args) {
            // When the role is resolved, the coins are added inside the player's Run. Otherwise
            // args are pushed to me as PushZoneLegionCupVote, whose handler adds the same num.
            if (role != null) {
                var num = args.QueryInt("num");
                await role.Player.Run(r => r.AddZoneLegionCupVoteCoin(num, "军团争霸"), "CMD_CS2G_ZONELEGIONCUP_VOTE");
            }
            else {
                SingleComponent<PlayerComponent>.Instance.Push(me, "PushZoneLegionCupVote", args);
            }
            return ResponseUtil.Success;
        }

        public static async ETTask MSG_CS2G_ZONELEGIONCUP_SYNC_REMOTE(this LegionCupMatchComponent self, DData args) {
            // Stores the remote version and counts, then runs a forced Sync (updated=true) for
            // each player the broadcast reaches.
            self.Version = args.QueryLong("version");
            self.Number = args.QueryInt("num");
            self.LastNumber = args.QueryInt("last");
            SingleComponent<PlayerComponent>.Instance.BroadcastAction(r => self.Sync(r, true), "SyncRemote");
            await ETTask.CompletedTask;
        }

        public static async ETTask MSG_CS2G_ZONELEGIONCUP_RESET(this LegionCupMatchComponent self, DData args) {
            self.Reset();
            await ETTask.CompletedTask;
        }

        public static async ETTask<DData> CMD_CS2G_ZONELEGIONCUP_GET_TEAM_LIST(this LegionCupMatchComponent self, DData args) {
            var guid = args.QueryString("guid");
            var legion = SingleComponent<LegionComponent>.Instance.GetLegion(guid);
            if (legion == null) {
                return ResponseUtil.CommonError(string.Empty);
            }

            // The team list is created lazily so the Count check below never sees null.
            if (legion.CupInfo.TeamList == null) {
                legion.CupInfo.TeamList = new List<string>();
            }

            // The roster is built only while the list is empty. It takes members with a nonzero
            // LastOnlineTime no more than 604800 time units ago, and falls back to the leader when
            // none qualify.
            if (legion.CupInfo.TeamList.Count == 0) {
                foreach (LegionMember item in legion.Members.Values) {
                    if (item.LastOnlineTime == 0) {
                        continue;
                    }

                    if (DateMgr.Game.Now - item.LastOnlineTime > 604800) {
                        continue;
                    }

                    legion.CupInfo.TeamList.Add(item.Guid);
                }
                if (legion.CupInfo.TeamList.Count == 0) {
                    legion.CupInfo.TeamList.Add(legion.Profile.Leader);
                }

                // The roster is ordered by member Power through SortQ, then cut to its first 20
                // entries; with 27 eligible members, entries 20 through 26 are removed.
                legion.CupInfo.TeamList.SortQ(v => ((ulong)legion.GetMember(v).Power), false);
                if (legion.CupInfo.TeamList.Count > 20) {
                    legion.CupInfo.TeamList.RemoveRange(20, legion.CupInfo.TeamList.Count - 20);
                }
                legion.CupInfo.TeamList = legion.CupInfo.TeamList;
            }

            var result = new DData("list", legion.CupInfo.TeamList);
            // Besides the roster, the reply names the leader and every member whose Post is 40 as
            // vice.
            result.Set("leader", legion.GetLeader().Guid);
            var vices = new List<string>();
            foreach (LegionMember item in legion.Members.Values) {
                if (item.Post == 40) {
                    vices.Add(item.Guid);
                }
            }
            result.Set("vice", vices);
            return result;
        }

        public static async ETTask<DData> CMD_CS2G_ZONE_LEGIONWAR_SEASON_BALANCE(this LegionCupMatchComponent self, DData args) {
            var season = args.QueryLong("time");
            var datas = args.QueryList<RankRecord>("list");
            var times = args.QueryData("times");
            foreach (var item in datas) {
                var legion = SingleComponent<LegionComponent>.Instance.GetLegion(item.Guid);
                // Legions the reply names but this server lacks are logged and skipped. Each found
                // legion is balanced with its own entry from times, keyed by guid.
                if (legion == null) {
                    self.Trace($"跨服通知赛季结算，军团({item.Guid}/{item.Rank})不存在");
                    continue;
                }

                var data = times.QueryData(item.Guid);
                legion.BalanceLegionCupSeasonFinish(item.Rank, data, season);
            }

            self.Trace($"跨服通知赛季结算，共{datas.Count}支军团队伍");
            await ETTask.CompletedTask;
            return ResponseUtil.Success;
        }

        public static string CheckVote(this LegionCupMatchComponent self, Role role, int round, int target, int num) {
            // num must be a positive multiple of 10, so 30 passes while 25 or 0 fail. Failures
            // here return an empty string, which the caller still treats as an error, since only
            // null means success.
            if (num <= 0 || num % 10 != 0) {
                return string.Empty;
            }

            if (!role.IsUnlock(64)) {
                return string.Empty;
            }

            if (round <= 0) {
                return "ZoneLegionCup_Vote_Expired";
            }

            if (target != 1 && target != 2) {
                return "Data_Error";
            }

            if (role.LegionCupRoleInfo.VoteCoin < num) {
                return "ZoneLegionCup_Lack_VoteItem";
            }

            // Any vote already recorded for the round rejects further votes, so each role votes
            // once per round.
            if (role.LegionCupRoleInfo.GetVote(round) > 0) {
                return "ZoneLegionCup_Voted";
            }
            return null;
        }
    }
}
