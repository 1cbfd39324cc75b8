/*
 * Runs a staged per-player challenge mode made of difficulty tiers from 1 to MaxDiff, each a grid
 * of four columns of three enemy nodes (numbered 1–12) plus an end node 13. InitData snapshots the
 * player's power and team, RefreshDiff moves to a tier and drops every node team, and
 * InitNodes/InitNode fill columns with either a real opponent whose power falls in a configured
 * band or a generated robot team, all registered in the MatchTeamComponent. Progress is kept in
 * keyed stores on GloryJourneyInfo (FinishValue, TreasureValue, TaskValue, RecordValue), and
 * GetState reads FinishValue to decide which nodes are reachable. The CMD_* handlers validate
 * through the Can* checks, then battle, move, crush, reset or grant rewards. MovePos is the shared
 * step that finishes a node, removes its team, pays its reward and builds the next column.
 */
using System;
using System.Collections.Generic;
using ETModel;
using System.Linq;
using MongoDB.Bson;
using System.Text.RegularExpressions;

namespace ETHotfix
{
    public static class GloryJourneyInfoExtension
    {
        /// <summary>
        /// Highest tier; RefreshDiff only advances up to it, and reaching it gates PassMax, the
        /// quick count and crush.
        /// </summary>
        public const int MaxDiff = 4;
        /// <summary>
        /// Columns per tier. InitNodes never builds past it, and crush counts its remaining
        /// challenges against it.
        /// </summary>
        public const int MaxCol = 4;
        /// <summary>
        /// Nodes per column. Node numbers map to columns as (no - 1) / 3 + 1, so nodes 4–6 form
        /// column 2.
        /// </summary>
        public const int ColNum = 3;
        /// <summary>
        /// Slots per tier in the finish store: nodes 0 to 13. GetNodeReward also uses it as an
        /// exclusive upper bound.
        /// </summary>
        public const int MaxLevel = 14;

        /// <summary>
        /// Resets a run to tier 1. Power is the player's MaxPower capped at 27,500,000, and the
        /// player's battle team is stored under the key "Gj_" plus the Guid, replacing any earlier
        /// one. The finish and treasure stores are cleared before RefreshDiff, so the
        /// RecAllTreasure inside it checks against already-cleared progress; Reset pays outstanding
        /// treasures before calling this.
        /// </summary>
        public static async ETTask InitData(this GloryJourneyInfo self)
        {

            // Chained assignment zeroes both the used and the bought challenge counts.
            self.ChallengeTimes =
            self.ChallengeBuyTimes = 0;
            // A new RandomId reseeds GetRandomTreasure, so every tier gets a fresh treasure layout
            // after a reset.
            self.RandomId = IdGenerater.GenerateId();
            self.SneakTimes = 0;
            self.Power = self.Domain.MaxPower;
            if (self.Power > 27500000L) self.Power = 27500000L;
            self.PowerTeamIndex = "Gj_" + self.Domain.Guid;
            // The team is built for the capped power, and InitNode later uses it as the template
            // for robot enemies.
            var playerTeam = await self.Domain.Player.GetPlayerBattleTeam(self.Power);
            MathTeamSystem.AddOrReplace(SingleComponent<MatchTeamComponent>.Instance, playerTeam, self.PowerTeamIndex);
            ClearFinisLevel(self);
            ClearTreasureRec(self);
            await RefreshDiff(self, true);
        }

        /// <summary>
        /// Pays any treasures still owed on the tier being left, then sets Diff to 1 when isInit or
        /// to Diff + 1 otherwise. Position and built columns are zeroed, and the challenge cache is
        /// dropped so a retry cannot carry enemy state into the new tier. A crush builds all four
        /// columns at once; a normal advance builds only column 1.
        /// </summary>
        public static async ETTask RefreshDiff(this GloryJourneyInfo self, bool isInit, bool isCrush = false)
        {
            RecAllTreasure(self, self.Diff, isCrush);
            self.Diff = isInit ? 1 : self.Diff + 1;
            self.Pos = 0;
            self.MaxCol = 0;
            // Each node's match team is removed before the container is cleared, so no match entry
            // is left keyed to a node that no longer exists.
            foreach (GloryJourneyNodeEns entity in self.Domain.GloryJourneyNodeContainer.Values)
            {
                MathTeamSystem.Remove(SingleComponent<MatchTeamComponent>.Instance, entity?.TeamIndex);
            }
            self.Domain.GloryJourneyNodeContainer.Clear();
            self.ChallengePos = 0;
            self.ChallengeData = null;
            // Stores the number of completed tiers under task key 1115; moving to tier 3 records
            // 2.
            self.Domain.SetTaskMaxRecord(1115, self.Diff - 1);
            await self.InitNodes(isCrush ? MaxCol : 1);
        }

        /// <summary>
        /// Builds node columns from MaxCol + 1 up to targetCol, or from column 1 when isForce, and
        /// records targetCol as the new MaxCol. It returns early when the columns are already built
        /// without force, or when targetCol exceeds MaxCol, so MovePos asking for column 5 after
        /// column 4 does nothing. Example: MaxCol 1 and targetCol 2 builds nodes 4–6.
        /// </summary>
        public static async ETTask InitNodes(this GloryJourneyInfo self, int targetCol, bool isForce = false)
        {
            if (!isForce && self.MaxCol >= targetCol) return;
            if (targetCol > MaxCol) return;
            var nodes = self.Domain.GloryJourneyNodeContainer;
            var power = self.Power;
            int start = isForce ? 1 : self.MaxCol + 1;
            targetCol = Math.Min(targetCol, MaxCol);
            for (int col = start; col <= targetCol; col++)
            {
                // A column whose unfinished nodes all exist is skipped, so a forced rebuild only
                // fills gaps.
                if (self.IsNodesFill(col, false)) continue;
                List<RankRecord> playerList = null;
                var diffPower = power;
                Fix64 percent = Fix64.one;
                {
                    // The match config key is tier × 10 + column; tier 2, column 3 reads config
                    // 23.
                    var diff = self.Diff * 10 + col;
                    var config = GloryJourneyMatchConfigCategory.Instance.Get(diff);
                    if (config != null)
                    {
                        // The band is a percentage window of the run's Power. With Power
                        // 10,000,000, Start 80 and End 120, the band is 8,000,000 to 11,999,999,
                        // percent becomes 1.2, and the band's top becomes the standard power for
                        // robots.
                        var start_power = power * config.Start / 100;
                        var end_power = power * config.End / 100 - 1;
                        percent = Fix64.New(config.End) / Fix64.hundred;
                        diffPower = end_power;
                        playerList = await PlayerComponentSystem.QueryZonePlayersByPower(
                        SingleComponent<PlayerComponent>.Instance,
                         start_power,
                         end_power, self.Domain.Guid, 3);
                    }
                    // Three values chosen from a range of five; each is shifted by one when passed
                    // to InitNode.
                    var robotIds = RandomX.I.SelectNFromM(5, 3);
                    for (int i = 1; i <= 3; i++)
                    {
                        // Node number within the tier; column 2, row 1 gives node 4.
                        var nodeNo = (col - 1) * 3 + i;
                        // Finished nodes and nodes that already exist are left alone, so
                        // rebuilding never replaces an enemy the player has seen.
                        if (self.IsFinishLevel(self.Diff, nodeNo)) continue;
                        if (nodes.Contains(RadixHelper.UID(nodeNo))) continue;
                        RankRecord record = null;
                        var v = diffPower;
                        if (playerList != null && playerList.Count > 0)
                        {
                            // Takes the last queried player and removes it, so each real player
                            // fills at most one node. Their score then becomes the target power
                            // for the 15% check.
                            record = playerList[playerList.Count - 1];
                            v = record.Score;
                            playerList.Remove(record);
                        }
                        await self.InitNode(nodeNo, diffPower, v, record, percent, robotIds[i - 1] + 1);
                    }
                    playerList = null;
                }
            }
            self.MaxCol = targetCol;
        }

        /// <summary>
        /// Creates the node first, then tries to use a real opponent. The opponent must be another
        /// player and their main team's power must lie within 15% of `power`; with power
        /// 10,000,000, a team between 8,500,000 and 11,500,000 qualifies. Otherwise it builds a
        /// robot from the run's own team, rescaled to about stdPower.
        /// </summary>
        public static async ETTask InitNode(this GloryJourneyInfo self, int nodeNo, long stdPower, long power, RankRecord record, Fix64 percent,
         int robotId)
        {
            var nodes = self.Domain.GloryJourneyNodeContainer;
            var powerTeam = MathTeamSystem.GetTeam(SingleComponent<MatchTeamComponent>.Instance, self.PowerTeamIndex);
            var node = nodes.New(RadixHelper.UID(nodeNo)) as GloryJourneyNodeEns;
            // The player's own record is never used as an enemy.
            if (record != null && record.Guid != self.Domain.Guid)
            {
                var actorId = RadixHelper.UID(record.Guid);
                var team = await Api.Player.GetTeamAsync(actorId, TeamType.Main);
                if (team != null)
                {
                    var teamPower = TeamData.GetTempTeamPower(team);
                    if (Math.Abs(teamPower - power) <= power * 0.15)
                    {
                        node.Power = teamPower;
                        node.ActorId = actorId;
                        var matchTeam = MathTeamSystem.Add(SingleComponent<MatchTeamComponent>.Instance, team);
                        matchTeam.Power = teamPower;
                        node.TeamIndex = matchTeam.Index;
                        return;
                    }
                }
            }
            var teamId = IdGenerater.GenerateId();
            var refTeam = TeamData.CreateRefRobotTeam(teamId, powerTeam, Fix64.zero);
            // Jitters the standard power by RandomX.I.Next(-10, 15) per mille. With stdPower
            // 10,000,000 and a roll of 5, startPower is 10,050,000.
            var startPower = stdPower + (long)(stdPower * RandomX.I.Next(-10, 15) / 1000f);
            var targetPower = TeamData.GetTempTeamPower2Target(refTeam, startPower);
            // The robot's team data carries its own id as ActorId, its scaled power and the robot
            // flag, so the battle side can tell it apart from a player team.
            refTeam.SetLong("ActorId", teamId);
            refTeam.SetLong("power", targetPower);
            refTeam.SetBoolean("IsRobot", true);
            node.IsRobot = true;
            node.Power = targetPower;
            var team1 = MathTeamSystem.Add(SingleComponent<MatchTeamComponent>.Instance, refTeam);
            team1.Power = targetPower;
            team1.IsRobot = true;
            node.TeamIndex = team1.Index;
        }

        /// <summary>
        /// Returns true when every unfinished node in the column exists, or in all columns up to it
        /// when isAll is set. Column 3 checks nodes 7–9, and with isAll it checks nodes 1–9.
        /// </summary>
        public static bool IsNodesFill(this GloryJourneyInfo self, int targetCol, bool isAll)
        {
            var nodes = self.Domain.GloryJourneyNodeContainer;
            int start = (targetCol - 1) * 3 + 1;
            if (isAll) start = 1;
            var last = targetCol * 3;
            for (int i = start; i <= last; i++)
            {
                if (self.IsFinishLevel(self.Diff, i)) continue;
                if (!nodes.Contains(RadixHelper.UID(i))) return false;
            }
            return true;
        }
        /// <summary>
        /// Moves to node `no`, finishing it on the first visit. The node is marked finished, its
        /// match team is removed and the node is deleted. Moving to the current Pos or to 0 is a
        /// no-op. Revisiting a finished node only changes Pos, with no reward and no column build.
        /// </summary>
        public static async ETTask MovePos(this GloryJourneyInfo self, int no, bool initNext = true)
        {

            if (self.Pos == no || no == 0) return;
            var isPass = self.IsFinishLevel(self.Diff, no);
            if (!isPass)
            {
                self.SetFinisLevel(self.Diff, no, true);
                var node = self.Domain.GloryJourneyNodeContainer.GetNode(no);
                MathTeamSystem.Remove(SingleComponent<MatchTeamComponent>.Instance, node?.TeamIndex);
                self.Domain.GloryJourneyNodeContainer.Remove(RadixHelper.UID(no));
            }
            // Clearing the end node does not change Pos. On the first clear it counts the tier in
            // records 20000 + Diff and 10000 + Diff (Diff 2 gives keys 20002 and 10002), pays the
            // end reward and may push a gift pack.
            if (IsEndNode(no))
            {
                if (!isPass)
                {
                    self.AddRecord(20000 + self.Diff, 1);
                    self.AddRecord(10000 + self.Diff, 1);
                    var list = self.GetNodeReward(self.Diff, no);
                    if (list != null)
                    {
                        self.Domain.GiveBonus(list, "荣耀征途", 0);
                    }
                    GiftPackComponentSystem.TryPushGloryJourney(SingleComponent<GiftPackComponent>.Instance, self.Domain);
                    // Only a first clear at the top tier with MaxPower of at least 25,000,000 adds
                    // a quick count; CanQuick needs three.
                    if (self.Diff >= MaxDiff && self.Domain.MaxPower >= 25000000L)
                    {
                        self.AddQuickCount(1);
                    }
                }
                return;
            }
            self.Pos = no;
            if (!isPass)
            {
                // Column of the new position; Pos 7 gives (6 / 3) + 1 = 3.
                int col = (self.Pos - 1) / 3 + 1;
                var list = self.GetNodeReward(self.Diff, self.Pos);
                if (list != null)
                {
                    self.Domain.GiveBonus(list, "荣耀征途", 0);
                    //回归豪礼
                    if (self.Domain.Player.IsInThemeWelcomeBack())
                    {
                        // Players in the welcome-back theme get the same reward list a second time
                        // with type 3.
                        self.Domain.GiveBonus(list, "荣耀征途", 3);
                    }
                    // Both surprise bonus attempts happen only when the node had a reward list.
                    SingleComponent<ThemeComponent>.Instance.TryGiveSurpriseBonus(self.Domain, UnlockKind.GloryJourney,
                      1, "荣耀征途", (int)SurpriseType.SurpriseType_13);
                    SingleComponent<ThemeComponent>.Instance.TryGiveSurpriseBonus(self.Domain, UnlockKind.GloryJourney,
                       1, "荣耀征途", (int)SurpriseType.SurpriseType_16);

                }
                // PassMax is only ever set here, by first-clearing a column-4 node at the top tier
                // with run Power of at least 23,000,000. CheckCrushCond requires it.
                if (!self.PassMax && col == MaxCol && self.Diff == MaxDiff && self.Power >= 23000000L)
                {
                    self.PassMax = true;
                }
                // Builds the column after the one just entered. QuickBattle passes false when it
                // skips through nodes without fighting.
                if (initNext && self.MaxCol < col + 1)
                {
                    await self.InitNodes(col + 1);
                }
            }
        }

        //补偿领取未获得的宝箱
        public static void RecAllTreasure(this GloryJourneyInfo self, int diff, bool isCrush)
        {
            // For each of the tier's treasures not yet received, the treasure is granted when this
            // is a crush or when its node requirement is met. It is marked received before the
            // bonus is given, and the bonus is drawn at random from the treasure config picked by
            // the entry's last digit. A tier of 0 or below is ignored.
            if (diff <= 0) return;
            var treasures = self.GetRandomTreasure(diff);
            if (treasures == null) return;
            var player = self.Domain.Player;
            for (var i = 0; i < treasures.Count; i++)
            {
                // The received flag is keyed by the treasure's index in the list (0–3), not by its
                // encoded number.
                if (self.IsTreasureReceived(diff, i)) continue;
                var num = treasures[i];
                if (isCrush || string.IsNullOrEmpty(self.CanTreasureRecByRecord(diff, num)))
                {
                    self.SetTreasureReceived(diff, i);
                    // The last decimal digit is the treasure type; the entry 5082 gives type 2.
                    var t = num % 10;
                    var cfg = GloryJourneyTreasureConfigCategory.Instance.Get(t);
                    if (cfg != null)
                    {
                        var list = cfg.GetBonusInfos();
                        var bonus = list[RandomX.I.Next(list.Count)];
                        if (bonus != null)
                        {
                            player.GiveBonus(bonus.ClassId, bonus.Amount,
                                isCrush ? "荣耀征途碾压" : "荣耀征途", 0, 0L);
                            //回归豪礼
                            if (player.IsInThemeWelcomeBack())
                            {
                                player.GiveBonus(bonus.ClassId, bonus.Amount,
                                    isCrush ? "荣耀征途碾压" : "荣耀征途", 3, 0L);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Claims every enabled task whose stored level equals the config level, advances it one
        /// level and grants its bonus. It returns true when at least one was claimed. Because
        /// GetTaskLevel floors at 1, a task that was never set counts as level 1.
        /// </summary>
        public static bool RecDailyTask(this GloryJourneyInfo self)
        {
            var tasks = GloryJourneyTaskConfigCategory.Instance.GetAllEnableTasks(self.Domain.Player);
            var result = false;
            for (var i = 0; i < tasks.Count; i++)
            {
                var cfg = tasks[i];
                if (self.GetTaskLevel(cfg.TaskId) == cfg.Level)
                {
                    self.SetTaskLevel(cfg.TaskId, cfg.Level + 1);
                    var list = cfg.GetBonusInfos();
                    self.Domain.GiveBonus(list, "荣耀征途");
                    result = true;
                }
            }
            return result;
        }

        //荣耀征途重置
        public static async ETTask<string> Reset(this GloryJourneyInfo self)
        {
            // The first reset after the daily counter clears is free and only logs a zero diamond
            // change; later ones cost 500 diamonds or fail with "NotEnough_Diamond". Returns null
            // on success. The two-per-day limit is enforced by CMD_GLORYJOURNEY_RESET, not here.
            var player = self.Domain.Player;
            if (self.ResetTimes > 0)
            {
                if (!player.CheckDiamond(500)) return "NotEnough_Diamond";
                player.UseDiamond(500, "荣耀征途");
            }
            else
            {
                player.Role.LogDiamond(player.Profile.Diamond, 0, "荣耀征途");
            }
            self.AddRecord(20005, 1);
            self.ResetTimes++;
            // Owed treasures and an open end node are paid out before InitData wipes the finish
            // and treasure stores. Reversing the order would lose them.
            self.RecAllTreasure(self.Diff, false);
            var node13 = 13;
            if (self.GetState(self.Diff, node13) == GloryJourneyState.Open)
            {
                await self.MovePos(node13);
            }
            await self.InitData();
            return null;
        }

        /// <summary>
        /// Auto-plays from the current position and returns a stop code. It returns 0 when done,
        /// out of challenges or a node is missing, 1 when stopPower meets a stronger enemy, 2 when
        /// stopFail sees a lost battle, and 9 on a battle or settlement error. The walk follows the
        /// current row: starting from Pos 0, state Pass moves it to 3, then 6, 9 and 12 as each is
        /// passed.
        /// </summary>
        public static async ETTask<int> QuickBattle(this GloryJourneyInfo self, bool stopPower, bool stopFail, bool includeBuyTimes = true)
        {
            var player = self.Domain.Player;
            var container = player.GloryJourneyNodeContainer;
            for (var diff = self.Diff; diff <= MaxDiff; diff++)
            {
                var no = self.Pos;
                while (true)
                {
                    // Passed nodes jump three ahead to the same row of the next column; reaching
                    // 13 or beyond means the tier's grid is done.
                    if (self.GetState(self.Diff, no) == GloryJourneyState.Pass && no < 13)
                    {
                        no += 3;
                        continue;
                    }
                    if (no >= 13)
                    {
                        // Clears the end node, then advances a tier unless already at the top.
                        await self.MovePos(13);
                        if (self.Diff >= MaxDiff)
                        {
                            return 0;
                        }
                        await self.RefreshDiff(false);
                        break;
                    }
                    // Remaining tries are 16 minus used, plus bought tries when includeBuyTimes;
                    // 10 used and 2 bought leaves 8.
                    var remain = 16 - self.ChallengeTimes;
                    if (includeBuyTimes) remain += self.ChallengeBuyTimes;
                    if (remain <= 0)
                    {
                        return 0;
                    }
                    var col = (no - 1) / 3 + 1;
                    // Below the top tier, a node is passed without battle when the remaining tries
                    // cover every column left. In column 2 that needs 4 + 1 − 2 = 3 tries; each
                    // skip still spends one try.
                    if (diff < MaxDiff && remain >= MaxCol + 1 - col)
                    {
                        self.ChallengeTimes++;
                        self.ChallengeData = null;
                        self.ChallengePos = 0;
                        await self.MovePos(no, false);
                        continue;
                    }
                    var node = container.GetNode(no);
                    if (node == null) return 0;
                    var nodePower = node.GetPower();
                    if (stopPower && player.MaxPower < nodePower)
                    {
                        return 1;
                    }
                    // An enemy below 90% of the player's MaxPower is won outright; with MaxPower
                    // 20,000,000, any node under 18,000,000.
                    if (player.MaxPower * 0.9 > node.GetPower())
                    {
                        self.ChallengeTimes++;
                        self.ChallengeData = null;
                        self.ChallengePos = 0;
                        var power = node.GetPower();
                        if (self.MaxPower < power) self.MaxPower = power;
                        await self.MovePos(no);
                        continue;
                    }
                    var seed = IdGenerater.GenerateId();
                    var battleType = BattleType.GloryJourney;
                    player.AddBattle(battleType, seed, TeamType.Main);
                    // Retrying the node lost last time reuses the enemy state cached by
                    // After_Battle.
                    if (self.ChallengePos == no && self.ChallengeData != null)
                    {
                        var dicFill = new DData();
                        dicFill.SetData("eteamcache", self.ChallengeData);
                        player.AddBattleFills(battleType, dicFill);
                    }
                    var response = await BattleHelper.StartJumpBattle(battleType, player
                     , new DData("no", no), new DData());
                    // StartJumpBattle returns null on success; any response object is treated as
                    // an error.
                    if (response != null)
                    {
                        return 9;
                    }
                    var err = await self.After_Battle(no, false);
                    if (!ErrType.IsSuccess(err))
                    {
                        return 9;
                    }
                    if (stopFail && !self.IsFinishLevel(diff, no))
                    {
                        return 2;
                    }
                }
            }
            return 0;
        }

        /// <summary>
        /// Handles a move request by node state. Close and View nodes are rejected. A passed node
        /// sets Pos, or for the end node advances a tier unless already at the top. An open node
        /// may only be the end node: it is cleared and, if "transmit" is set and the tier is below
        /// the top, the run advances at once. Any other state falls through to success.
        /// </summary>
        public static async ETTask<DData> CMD_GLORYJOURNEY_MOVE(this GloryJourneyInfo self, Player player, DData args)
        {
            var no = args.QueryInt("no");
            var state = self.GetState(self.Diff, no);
            switch (state)
            {
                case GloryJourneyState.Close:
                case GloryJourneyState.View:
                    return ResponseUtil.CommonError("Data_Error");
                case GloryJourneyState.Pass:
                    {
                        if (IsEndNode(no))
                        {
                            if (self.Diff >= MaxDiff)
                                return ResponseUtil.CommonError("Data_Error");
                            await self.RefreshDiff(false);
                        }
                        else
                            self.Pos = no;
                    }
                    break;
                case GloryJourneyState.Open:
                    if (IsEndNode(no))
                    {
                        await self.MovePos(no);
                        var transmit = args.QueryBoolean("transmit", false);
                        if (transmit == true && self.Diff < MaxDiff)
                            await self.RefreshDiff(false);
                    }
                    else
                        return ResponseUtil.CommonError("Data_Error");
                    break;
            }
            return ResponseUtil.Success;
        }

        /// <summary>
        /// Validates the node, registers a battle with a fresh seed, and attaches the cached enemy
        /// state when retrying the same node. A sweep below the top tier skips the battle, and
        /// After_Battle then counts it as a win. Otherwise a non-null result from StartJumpBattle
        /// is returned as is. The reply carries the seed and the exported bonus.
        /// </summary>
        public static async ETTask<DData> CMD_GLORYJOURNEY_START(this GloryJourneyInfo self, Player player, DData args)
        {
            var no = args.QueryInt("no");
            var isSweep = args.QueryBoolean("isSweep", false);
            var errCheck = self.CanChallenge(no);
            if (!string.IsNullOrEmpty(errCheck))
            {
                return ResponseUtil.CommonError(errCheck);
            }
            var seed = IdGenerater.GenerateId();
            var response = new DData();
            var battleType = BattleType.GloryJourney;
            player.AddBattle(battleType, seed, TeamType.Main);
            if (self.ChallengePos == no && self.ChallengeData != null)
            {
                var dicFill = new DData();
                dicFill.SetData("eteamcache", self.ChallengeData);
                player.AddBattleFills(battleType, dicFill);
            }
            var flag = true;
            if (!isSweep || self.Diff >= MaxDiff)
            {
                flag = false;
                var result = await BattleHelper.StartJumpBattle(battleType, player, args, response);
                if (result != null)
                {
                    return result;
                }
            }
            await After_Battle(self, no, flag);
            response.Set("seed", seed);
            response.Set("bonus", player.Role.ExportBonus());
            return response;
        }

        /// <summary>
        /// Settles a GloryJourney battle on node `no`. It rechecks CanChallenge so a settlement
        /// cannot land on a node that is no longer open. Unless isJump, the stored battle data is
        /// required. Every settlement spends one challenge. A win clears the retry cache, raises
        /// MaxPower to the node's power and moves there; a loss remembers the node and the enemy's
        /// end state for the next attempt.
        /// </summary>
        public static async ETTask<DData> After_Battle(this GloryJourneyInfo self, int no, bool isJump)
        {
            var battleType = BattleType.GloryJourney;
            var player = self.Domain.Player;
            var errCheck = self.CanChallenge(no);
            if (!string.IsNullOrEmpty(errCheck))
            {
                return player.CommonError(battleType, errCheck);
            }
            DData dbBattleData = null;
            if (!isJump)
            {
                dbBattleData = player.GetBattleDb(battleType);
                if (dbBattleData == null)
                {
                    return player.CommonError(battleType, "Data_Error");
                }
            }
            player.RemoveBattle(battleType);
            self.ChallengeTimes++;
            // With isJump there is no battle data, so the null path yields a win.
            var isWin = dbBattleData?.QueryBoolean("iswin", false) ?? true;
            var node = self.Domain.GloryJourneyNodeContainer.GetNode(no);
            if (isWin)
            {
                self.ChallengeData = null;
                self.ChallengePos = 0;
                var power = node == null ? 0 : node.GetPower();
                if (self.MaxPower < power) self.MaxPower = power;
                await self.MovePos(no);
            }
            else
            {
                self.ChallengePos = no;
                // The enemy's end-of-battle cache from the fill data becomes the starting state
                // for a retry at the same node.
                self.ChallengeData = dbBattleData?.QueryData("fill")
                     ?.QueryData("eteamcacheEnd");
            }
            return ResponseUtil.Success;
        }


        /// <summary>
        /// Crush finishes the run to the top tier in one step. Bought tries are not counted: remain
        /// is 16 minus used, at least 1, and fullPass needs at least four. All treasures of tiers
        /// 1–4 are paid. Tiers are then walked from the top down to the current one, each taking up
        /// to four column rewards from remain. Example: remain 6 gives tier 4 four columns, then
        /// tier 3 its end reward plus two columns, and the walk stops.
        /// </summary>
        public static async ETTask<DData> CMD_GLORYJOURNEY_CRUSH(this GloryJourneyInfo self, Player player, DData args)
        {
            if (self.GetChallengeRemain() <= 0) return ResponseUtil.CommonError("GloryJourney_Challenge_NoTimes");
            var errMsg = self.CanCrush();
            if (!string.IsNullOrEmpty(errMsg)) return ResponseUtil.CommonError(errMsg);
            var remain = Math.Max(1, 16 - self.ChallengeTimes);
            var fullPass = remain >= MaxCol;
            player.Role.LogDiamond(player.Profile.Diamond, 0, "荣耀征途碾压");
            for (var diff = 1; diff <= MaxDiff; diff++)
            {
                self.RecAllTreasure(diff, true);
            }
            for (var diff = MaxDiff; diff >= self.Diff; diff--)
            {
                if (remain <= 0) break;
                var cols = Math.Min(remain, MaxCol);
                if (diff != MaxDiff)
                {
                    // Tiers below the top have their end node marked finished and paid once, with
                    // the same records MovePos writes.
                    var node = 13;
                    if (!self.IsFinishLevel(diff, node))
                    {
                        self.SetFinisLevel(diff, node, true);
                        self.AddRecord(20000 + diff, 1);
                        self.AddRecord(10000 + diff, 1);
                        var list = self.GetNodeReward(diff, node);
                        if (list != null)
                        {
                            self.Domain.GiveBonus(list, "荣耀征途碾压", 0);
                        }
                    }
                }
                // Column rewards depend only on the column, so nodes 12, 9, 6 and 3 stand for
                // columns 4 down to 1.
                var no = 12;
                for (var col = 0; col < cols; col++)
                {
                    var list = self.GetNodeReward(diff, no);
                    if (list != null)
                    {
                        self.Domain.GiveBonus(list, "荣耀征途碾压", 0);
                        //回归豪礼
                        if (player.IsInThemeWelcomeBack())
                        {
                            self.Domain.GiveBonus(list, "荣耀征途碾压", 3);
                        }
                        SingleComponent<ThemeComponent>.Instance.TryGiveSurpriseBonus(self.Domain, UnlockKind.GloryJourney,
                                      1, "荣耀征途碾压", (int)SurpriseType.SurpriseType_13);
                        SingleComponent<ThemeComponent>.Instance.TryGiveSurpriseBonus(self.Domain, UnlockKind.GloryJourney,
                         1, "荣耀征途碾压", (int)SurpriseType.SurpriseType_16);
                    }
                    // Only with fullPass does the top tier's last row (12, 9, 6, 3) get marked
                    // finished.
                    if (fullPass && MaxDiff == diff)
                    {
                        self.SetFinisLevel(MaxDiff, no, true);
                    }
                    no -= 3;
                }
                remain -= cols;
            }
            self.ChallengePos = 0;
            self.ChallengeData = null;
            // Sets used tries to the free daily total, leaving only bought tries in
            // GetChallengeRemain.
            self.ChallengeTimes = 16;
            if (self.Diff < MaxDiff)
            {
                // Setting Diff one below the top lets RefreshDiff advance to MaxDiff and, as a
                // crush, build all four columns.
                self.Diff = MaxDiff - 1;
                await self.RefreshDiff(false, true);
            }
            else
            {
                await self.InitNodes(MaxCol);
            }
            self.Diff = MaxDiff;
            // Places the player on node 12, finished and removed, then clears the end node through
            // MovePos. That pays the end reward and can add a quick count; Pos stays at 12.
            self.Pos = 12;
            self.SetFinisLevel(self.Diff, self.Pos, true);
            self.Domain.GloryJourneyNodeContainer.Remove(RadixHelper.UID(self.Pos));
            await self.MovePos(13);
            var maxPower = self.Domain.GloryJourneyNodeContainer.GetNode(self.Pos)?.GetPower() ?? 0;
            if (self.MaxPower < maxPower) self.MaxPower = maxPower;
            return ResponseUtil.Success;
        }

        public static async ETTask<DData> CMD_GLORYJOURNEY_RESET(this GloryJourneyInfo self, Player player, DData args)
        {
            // ResetTimes is zeroed by UpdateDaily, so at most two resets are accepted between
            // daily updates.
            if (self.ResetTimes >= 2) return ResponseUtil.CommonError("GloryJourney_Reset_NoTimes");
            var result = await self.Reset();
            if (!string.IsNullOrEmpty(result)) return ResponseUtil.CommonError(result);
            return ResponseUtil.Success;
        }

        public static async ETTask<DData> CMD_GLORYJOURNEY_RECEIVE(this GloryJourneyInfo self, Player player, DData args)
        {
            // Here "no" is the treasure index within the current tier's list (0–3), not a node
            // number.
            var no = args.QueryInt("no");

            var (errMsg, id) = self.CanTreasureRec(self.Diff, no);
            if (!string.IsNullOrEmpty(errMsg)) return ResponseUtil.CommonError(errMsg);
            var cfg = GloryJourneyTreasureConfigCategory.Instance.Get(id);
            if (cfg == null) return ResponseUtil.CommonError("Data_Error");
            // Marked received before the bonus is granted, so a second request fails with
            // "Reward_Received".
            self.SetTreasureReceived(self.Diff, no);
            var list = cfg.GetBonusInfos();
            var bonus = list[RandomX.I.Next(list.Count)];
            player.GiveBonus(RewardInfo.Create(bonus.ClassId, bonus.Amount, 0), "荣耀征途");
            //回归豪礼
            if (player.IsInThemeWelcomeBack())
            {
                player.GiveBonus(RewardInfo.Create(bonus.ClassId, bonus.Amount, 3), "荣耀征途", 3);
            }
            return ResponseUtil.Success;
        }

        public static async ETTask<DData> CMD_GLORYJOURNEY_SNEAK(this GloryJourneyInfo self, Player player, DData args)
        {
            var no = args.QueryInt("no");
            var errMsg = player.GloryJourneyInfo.CanSneak(no);
            if (!string.IsNullOrEmpty(errMsg)) return ResponseUtil.CommonError(errMsg);

            // The cost is read before the daily count rises. The first sneak of a day is free, and
            // later ones follow GetSneakCost.
            var diamond = self.GetSneakCost();
            self.Domain.UseDiamond(diamond, "荣耀征途奇袭");
            self.SneakDayTimes++;
            self.SneakTimes++;
            // CanSneak has already confirmed this node exists and is unfinished.
            self.Domain.GloryJourneyNodeContainer.GetNode(no).IsSneak = true;
            return ResponseUtil.Success;
        }

        public static async ETTask<DData> CMD_GLORYJOURNEY_TIMES(this GloryJourneyInfo self, Player player, DData args)
        {
            var num = args.QueryInt("num");
            // Each bought challenge spends one item 1273; zero or negative counts are rejected
            // before any item check.
            if (num <= 0) return ResponseUtil.CommonError("Data_Error");
            if (player.GetItemNum(1273) < num)
            {
                return ResponseUtil.CommonError("NotEnough_Item");
            }
            player.CostItem(1273, num, "荣耀征途");
            self.ChallengeBuyTimes += num;
            return ResponseUtil.Success;
        }

        public static async ETTask<DData> CMD_GLORYJOURNEY_TASK(this GloryJourneyInfo self, Player player, DData args)
        {
            var id = args.QueryInt("taskId");
            var level = args.QueryInt("level");

            var errMsg = self.CanReceiveTask(id, level);
            if (!string.IsNullOrEmpty(errMsg)) return ResponseUtil.CommonError(errMsg);
            var cfg = GloryJourneyTaskConfigCategory.Instance.GetTask(id, level);
            // A group-0 task claims all claimable tasks at once through RecDailyTask; other groups
            // claim just the requested level. CanReceiveTask has already made sure the config
            // exists.
            if (cfg.Group == 0)
            {
                self.RecDailyTask();
            }
            else
            {
                self.SetTaskLevel(id, level + 1);
                player.GiveBonus(cfg.GetBonusInfos(), "荣耀征途");
            }
            return ResponseUtil.Success;
        }

        public static async ETTask<DData> CMD_GLORYJOURNEY_INIT(this GloryJourneyInfo self, Player player, DData args)
        {
            // A run with no RandomId or Power is started fresh. Otherwise, if any built,
            // unfinished node lacks a team, all columns are refilled with force, which keeps
            // existing nodes.
            if (self.RandomId <= 0 || self.Power <= 0)
            {
                await self.InitData();
            }
            else if (!self.IsLoadEnemy())
            {
                await self.InitNodes(MaxCol, true);
            }
            return ResponseUtil.Success;
        }

        public static async ETTask<DData> CMD_GLORYJOURNEY_QUICK(this GloryJourneyInfo self, Player player, DData args)
        {
            // Runs up to `count` passes, each either a crush (when allowed) or a QuickBattle.
            // Between passes, a run that is out of tries or has passed the top tier is reset while
            // resets remain, carrying over unused bought tries. A positive stop code ends the loop
            // and is returned as "stopType".
            var count = args.QueryInt("count");
            if (count <= 0) return ResponseUtil.CommonError("Data_Error");
            var errMsg = self.CanQuick();
            if (!string.IsNullOrEmpty(errMsg)) return ResponseUtil.CommonError(errMsg);
            var stopType = 0;
            var recordBuy = 0;
            var response = new DData();
            for (var i = 0; i < count; i++)
            {
                // An exhausted run at the start of a pass is reset unless it is the final pass or
                // two resets are used. Either way that pass does no fighting.
                if (self.GetChallengeRemain() <= 0 || self.IsPass(MaxDiff))
                {
                    if (i != count - 1 && self.ResetTimes < 2)
                    {
                        if (self.ChallengeBuyTimes > 0)
                        {
                            // Keeps unused bought tries, since Reset zeroes them. With 5 bought
                            // and 18 used, 16 + 5 − 18 = 3 is kept, clamped to 0–5.
                            recordBuy = Math.Clamp(16 +
                             self.ChallengeBuyTimes - self.ChallengeTimes, 0, self.ChallengeBuyTimes);
                        }
                        errMsg = await self.Reset();
                        if (!string.IsNullOrEmpty(errMsg))
                        {
                            stopType = 9;
                            break;
                        }
                        self.ChallengeBuyTimes = recordBuy;
                    }
                    continue;
                }
                errMsg = self.CanCrush();
                if (string.IsNullOrEmpty(errMsg))
                {
                    await self.CMD_GLORYJOURNEY_CRUSH(player, args);
                }
                else
                {
                    var stopPower = args.QueryBoolean("stopPower", false);
                    var stopFail = args.QueryBoolean("stopFail", false);
                    var type = await self.QuickBattle(stopPower, stopFail);
                    stopType = type;
                    if (stopType > 0) break;
                }
                if (i != count - 1 && self.ResetTimes < 2)
                {
                    if (self.GetChallengeRemain() <= 0 || self.IsPass(MaxDiff))
                    {
                        if (self.ChallengeBuyTimes > 0)
                        {
                            recordBuy = Math.Clamp(16 +
                            self.ChallengeBuyTimes - self.ChallengeTimes, 0, self.ChallengeBuyTimes);
                        }
                        errMsg = await self.Reset();
                        if (!string.IsNullOrEmpty(errMsg))
                        {
                            stopType = 9;
                            break;
                        }
                        self.ChallengeBuyTimes = recordBuy;
                    }
                }
            }
            // After a normal finish, owed treasures are paid and an open end node is cleared,
            // matching Reset's payout order.
            if (stopType <= 0)
            {
                self.RecAllTreasure(self.Diff, false);
                var node13 = 13;
                if (self.GetState(self.Diff, node13) == GloryJourneyState.Open)
                {
                    await self.MovePos(node13);
                }
            }
            else
            {
                response.SetInt("stopType", stopType);
            }
            response.Set("bonus", player.Role.ExportBonus());
            return response;
        }

        public static bool IsEndNode(int no)
        {
            return no == 13;
        }
        /// <summary>
        /// Compares built columns with the zero-based column of Pos; Pos 7 needs MaxCol ≥ 2, and
        /// Pos 0 gives 0 through integer truncation.
        /// </summary>
        public static bool IsInitNodes(this GloryJourneyInfo self)
        {
            return self.MaxCol >= (self.Pos - 1) / 3;
        }
        /// <summary>
        /// Stored under key "p14". MovePos adds to it on top-tier clears, and CanQuick needs at
        /// least three.
        /// </summary>
        public static int GetQuickCount(this GloryJourneyInfo self)
        {
            return self.GetInt("p14", 0);
        }
        public static void SetQuickCount(this GloryJourneyInfo self, int value)
        {
            self.SetInt("p14", value);
        }
        public static void AddQuickCount(this GloryJourneyInfo self, int value)
        {
            var newValue = self.GetQuickCount() + value;
            self.SetInt("p14", newValue);
        }
        /// <summary>
        /// Clears the per-day counters and records, and sets every task level to 0, which
        /// GetTaskLevel reads back as 1.
        /// </summary>
        public static void UpdateDaily(this GloryJourneyInfo self)
        {
            self.ResetTimes = 0;
            self.SneakDayTimes = 0;
            self.ClearDailyRecords();
            var taskIds = GloryJourneyTaskConfigCategory.Instance.GetTaskIds();
            for (var i = 0; i < taskIds.Count; i++)
            {
                self.SetTaskLevel(taskIds[i], 0);
            }
        }
        //检查是否有未驱散的敌人
        public static bool IsLoadEnemy(this GloryJourneyInfo self)
        {
            // Walks the built columns; any unfinished node that is missing or has no team index
            // makes it return false. The end node is excluded by the no >= 13 stop.
            for (var col = 1; col <= self.MaxCol; col++)
            {
                for (var i = 1; i <= 3; i++)
                {
                    var no = (col - 1) * 3 + i;
                    if (no >= 13)
                    {
                        break;
                    }
                    if (!self.IsFinishLevel(self.Diff, no))
                    {
                        var node = self.Domain.GloryJourneyNodeContainer.GetNode(no);
                        if (node == null || string.IsNullOrEmpty(node.TeamIndex)) return false;
                    }
                }
            }
            return true;
        }
        //获取随机宝箱
        public static List<int> GetRandomTreasure(this GloryJourneyInfo self, int diff)
        {
            // The list depends only on RandomId + diff, so it is the same on every call until
            // RandomId changes. Each pick is shifted by MaxCol to give a node number; the type
            // comes from the tier's weighted props, or uniformly from 1–3 without config.
            var count = MaxCol;
            var result = new List<int>();
            var refRandom = RandomX.Get(self.RandomId + diff);
            var nos = refRandom.SelectNFromM(MaxLevel - MaxCol, count);
            var propCfg = GloryJourneyTreasurePropConfigCategory.Instance.Get(diff); ;
            for (var i = 0; i < nos.Length; i++)
            {
                var curNo = nos[i] + MaxCol;
                int t;
                if (propCfg != null)
                {
                    t = refRandom.Select(propCfg.Props) + 1;
                }
                else
                    t = refRandom.Next(3) + 1;
                // Outside the curNo == MaxLevel case, startNo is the node three lower (same row,
                // previous column), floored at 0.
                int startNo;
                if (curNo == MaxLevel)
                {
                    startNo = curNo - 1 - refRandom.Next(3);
                }
                else if (curNo % 3 <= 1)
                {
                    startNo = Math.Max(0, curNo - 3);
                }
                else
                {
                    startNo = Math.Max(0, curNo - 3);
                }
                // Packs startNo into thousands, curNo into tens and the type into units; startNo
                // 5, curNo 8, type 2 gives 5082.
                var num = startNo * 1000 + curNo * 10 + t;
                result.Add(num);
            }
            return result;
        }
        //检查是否可以领取宝箱
        public static (string, int) CanTreasureRec(this GloryJourneyInfo self, int diff, int no)
        {
            // Returns an error key and the treasure type digit. An index out of range, or an entry
            // of 0 or below, gives "Data_Error".
            if (self.IsTreasureReceived(diff, no)) return ("Reward_Received", 0);
            var list = self.GetRandomTreasure(diff);
            if (list == null || no < 0 || list.Count <= no || list[no] <= 0) return ("Data_Error", 0);
            var record = list[no];
            return (self.CanTreasureRecByRecord(diff, record), record % 10);
        }
        //通过Num检查是否可以领取宝箱，只判定关卡要求
        public static string CanTreasureRecByRecord(this GloryJourneyInfo self, int diff, int num)
        {
            // Given the packing in GetRandomTreasure, curNo here holds the thousands part and
            // startNo the tens part; 5082 yields 5 and 8. The treasure is claimable when the
            // thousands part is 0 or either node is finished.
            var curNo = num / 1000;
            var startNo = (num % 1000) / 10;
            if (curNo > 0 && !self.IsFinishLevel(diff, curNo) && !self.IsFinishLevel(diff, startNo)) return "Data_Error";
            return null;
        }
        public static bool ExistTreasureRec(this GloryJourneyInfo self, int diff)
        {
            // True when any unreceived treasure of the tier would pass the node check;
            // RecAllTreasure grants the same set without crush.
            if (diff <= 0) return false;
            var list = self.GetRandomTreasure(diff);
            if (list == null) return false;
            for (var i = 0; i < list.Count; i++)
            {
                if (self.IsTreasureReceived(diff, i)) continue;
                var num = list[i];
                if (string.IsNullOrEmpty(self.CanTreasureRecByRecord(diff, num))) return true;
            }
            return false;
        }
        public static int GetTreasureNum(this GloryJourneyInfo self, int diff, int no)
        {
            // Gives unique keys for indices 0–3 per tier; tier 2, index 3 is key 11.
            return diff * 4 + no;
        }
        public static bool IsTreasureReceived(this GloryJourneyInfo self, int diff, int no)
        {
            var index = self.GetTreasureNum(diff, no);
            return GloryJourneyInfo.TreasureValue.Get(self, index) > 0;
        }
        public static void SetTreasureReceived(this GloryJourneyInfo self, int diff, int no)
        {
            var index = self.GetTreasureNum(diff, no);
            GloryJourneyInfo.TreasureValue.Set(self, index, 1);
        }
        public static void ClearTreasureRec(this GloryJourneyInfo self)
        {
            GloryJourneyInfo.TreasureValue.Clear(self);
        }

        public static int GetTaskLevel(this GloryJourneyInfo self, int taskId)
        {
            // Never below 1, so a stored 0 or a missing task is level 1.
            return Math.Max(1, GloryJourneyInfo.TaskValue.Get(self, taskId));
        }
        public static bool IsTaskReceived(this GloryJourneyInfo self, int taskId, int level)
        {
            // A level counts as received once the stored level is past it.
            return self.GetTaskLevel(taskId) > level;
        }
        public static void SetTaskLevel(this GloryJourneyInfo self, int taskId, int level)
        {
            GloryJourneyInfo.TaskValue.Set(self, taskId, level);
        }
        public static string CanReceiveTask(this GloryJourneyInfo self, int taskId, int level)
        {
            var mgr = GloryJourneyTaskConfigCategory.Instance;
            // Three checks: the task level must exist in config, be exactly the current stored
            // level, and pass the config's own receive rule.
            var cfg = mgr.GetTask(taskId, level);
            if (cfg == null) return "Data_Error";
            if (self.GetTaskLevel(taskId) != level) return "Data_Error";
            if (!mgr.CanTaskReceive(self.Domain.Player, taskId, level)) return "Data_Error";
            return null;
        }

        public static int GetRecord(this GloryJourneyInfo self, int key)
        {
            return GloryJourneyInfo.RecordValue.Get(self, key);
        }
        public static void SetRecord(this GloryJourneyInfo self, int key, int value)
        {
            GloryJourneyInfo.RecordValue.Set(self, key, value);
        }
        public static void AddRecord(this GloryJourneyInfo self, int key, int value)
        {
            // Read-modify-write on the record store; a missing key adds from whatever Get returns
            // for it.
            self.SetRecord(key, self.GetRecord(key) + value);
        }
        public static void ClearDailyRecords(this GloryJourneyInfo self)
        {
            // Only the record keys that the GloryJourneyTaskConfig category lists as group-0 task
            // ids are zeroed; other records, such as tier counts, persist.
            var category = PlayTaskConfigCategory.GetCategory("GloryJourneyTaskConfig");
            if (category == null) return;
            var unqls = category.GetTaskIds(0);
            if (unqls != null)
            {
                for (var i = 0; i < unqls.Count; i++)
                {
                    self.SetRecord(unqls[i], 0);
                }
            }
        }

        public static int GetLevelNum(this GloryJourneyInfo self, int diff, int no)
        {
            // Unique per tier for nodes 0–13; tier 1 uses keys 15–28 and tier 2 starts at 29.
            return diff * MaxLevel + no + 1;
        }
        public static bool IsFinishLevel(this GloryJourneyInfo self, int diff, int no)
        {
            var level = self.GetLevelNum(diff, no);
            return GloryJourneyInfo.FinishValue.Get(self, level) > 0;
        }
        public static void SetFinisLevel(this GloryJourneyInfo self, int diff, int no, bool isFinish = true)
        {
            var level = self.GetLevelNum(diff, no);
            GloryJourneyInfo.FinishValue.Set(self, level, isFinish ? 1 : 0);
        }

        public static void ClearFinisLevel(this GloryJourneyInfo self)
        {
            GloryJourneyInfo.FinishValue.Clear(self);
        }
        //关卡状态
        public static GloryJourneyState GetState(this GloryJourneyInfo self, int diff, int no)
        {
            // Node 0 is the start and always counts as passed. Column 1 is always open, as is any
            // node whose same-row node in the previous column is finished. Within a column, a node
            // also opens from a finished vertical neighbour: row 1 from row 2, row 2 from either,
            // row 3 from row 2. Node 5 is open if node 2, 4 or 6 is finished.
            if (no == 0) return GloryJourneyState.Pass;
            if (self.IsFinishLevel(diff, no)) return GloryJourneyState.Pass;
            if (no <= ColNum || self.IsFinishLevel(diff, no - 3)) return GloryJourneyState.Open;
            // The end node is shown but locked until node 11 or 12, or through the earlier check
            // node 10, is finished.
            if (no == 13)
            {
                if (self.IsFinishLevel(diff, no - 1) || self.IsFinishLevel(diff, no - 2)) return GloryJourneyState.Open;
                return GloryJourneyState.View;
            }
            //左侧
            if (no % ColNum == 1)
            {
                if (IsFinishLevel(self, diff, no + 1)) return GloryJourneyState.Open;
            }
            else if (no % ColNum == 2)
            {
                if (IsFinishLevel(self, diff, no - 1) || IsFinishLevel(self, diff, no + 1)) return GloryJourneyState.Open;
            }
            else if (no % ColNum == 0)
            {
                if (IsFinishLevel(self, diff, no - 1)) return GloryJourneyState.Open;
            }
            return GloryJourneyState.Close;
        }
        public static int GetSneakCost(this GloryJourneyInfo self)
        {
            // The first sneak of the day is free; after that the cost is 100 + 50 per extra sneak,
            // capped at 300. Three earlier sneaks give 200, and five or more give 300.
            var times = self.SneakDayTimes;
            if (times <= 0) return 0;
            var diamond = 100 + (times - 1) * 50;
            if (diamond > 300) diamond = 300;
            return diamond;
        }
        public static string CanSneak(this GloryJourneyInfo self, int no)
        {
            if (no == 0 || IsEndNode(no)) return "Data_Error";
            if (self.IsFinishLevel(self.Diff, no)) return "Data_Error";
            var node = self.Domain.GloryJourneyNodeContainer.GetNode(no);
            if (node == null) return "Data_Error";
            if (node.IsSneak) return "GloryJourney_Sneak_Done";
            var day = self.SneakDayTimes;
            // At most 16 sneaks per day are allowed, counted by SneakDayTimes.
            var remain = Math.Max(0, 16 - day);
            if (remain <= 0) return "GloryJourney_Sneak_Limit";
            var diamond = self.GetSneakCost();
            if (diamond > 0 && !self.Domain.CheckDiamond(diamond)) return "NotEnough_Diamond";
            return null;
        }
        public static int GetChallengeRemain(this GloryJourneyInfo self)
        {
            // Base of 16 free tries plus bought tries minus used ones.
            return 16 + self.ChallengeBuyTimes - self.ChallengeTimes;
        }
        public static string CanChallenge(this GloryJourneyInfo self, int no)
        {
            // Checks in order: feature unlocked, node is not 0 or the end node, node exists, node
            // is open, tries remain.
            if (!self.Domain.IsUnlock(UnlockKind.GloryJourney)) return "Unlock_Function";
            if (no == 0 || IsEndNode(no)) return "Data_Error";
            var node = self.Domain.GloryJourneyNodeContainer.GetNode(no);
            if (node == null) return "Data_Error";
            if (self.GetState(self.Diff, no) != GloryJourneyState.Open) return "Data_Error";
            if (self.GetChallengeRemain() <= 0) return "GloryJourney_Challenge_NoTimes";
            return null;
        }
        public static bool IsPass(this GloryJourneyInfo self, int diff)
        {
            // A tier counts as passed once its end node is open or finished.
            var state = self.GetState(diff, 13);
            if (state == GloryJourneyState.Open || state == GloryJourneyState.Pass) return true;
            return false;
        }
        public static string CanCrush(this GloryJourneyInfo self)
        {
            // At the top tier a passed run cannot be crushed again; otherwise the general crush
            // conditions decide.
            if (self.Diff >= MaxDiff)
            {
                if (self.IsPass(MaxDiff)) return "Data_Error";
            }
            return self.CheckCrushCond();
        }

        public static string CheckCrushCond(this GloryJourneyInfo self)
        {
            if (!self.Domain.IsUnlock(UnlockKind.GloryJourney)) return "Unlock_Function";
            // Needs PassMax, MaxPower of at least 23,000,000 and level 125.
            if (!self.PassMax || self.Domain.MaxPower < 23000000L || self.Domain.Level < 125) return "GloryJourney_Crush_Cond";
            return null;
        }

        public static string CanQuick(this GloryJourneyInfo self)
        {
            // Success is an empty string; callers test with IsNullOrEmpty, so it behaves like
            // null.
            if (self.GetQuickCount() < 3) return "GloryJourney_CantQuick";
            return string.Empty;
        }

        //配置ID = diff*10+column  对应的通关奖励
        public static List<BonusInfo> GetNodeReward(this GloryJourneyInfo self, int diff, int no)
        {
            // Only nodes 1–13 have rewards. The config id is tier × 10 + column, so node 8 at tier
            // 2 reads id 23, and the end node 13 maps to column 5.
            if (no <= 0 || no >= MaxLevel) return null;
            var column = System.Math.DivRem(no - 1, ColNum, out var _) + 1;
            var id = diff * 10 + column;
            var config = GloryJourneyRewardConfigCategory.Instance.Get(id);
            if (config == null)
            {
                Log.Error($"[GloryJourneyRewardConfig] 不存在指定的奖励： {id}");
                return null;
            }

            var result = config.GetBonusInfos();
            if (result == null) result = new List<BonusInfo>();
            if (!IsEndNode(no))
            {
                // Regular nodes append an extra item to a fresh copy rather than to the list the
                // config returned.
                var temp = result;
                result = new List<BonusInfo>();
                result.AddRange(temp);
                var mId = diff * 10 + column;
                var matchConfig = GloryJourneyMatchConfigCategory.Instance.Get(mId);
                if (matchConfig != null)
                {
                    var rewardId = 1274;
                    var flag = self.Power;
                    // Item 1274's amount comes from the midpoint of the node's power band,
                    // computed as in InitNodes. The common config gives a threshold, a divisor
                    // below it and a divisor above it. With values 10,000,000, 1,000 and 2,000 and
                    // a midpoint of 15,000,000, the amount is 10,000 + 2,500 = 12,500, and never
                    // less than 10.
                    var minPower = flag * matchConfig.Start / 100;
                    var maxPower = flag * matchConfig.End / 100 - 1;
                    flag = (minPower + maxPower) / 2;
                    var goldVles = CommonConfig.GloryJourney_LevelRewardFun;
                    if (goldVles.Length >= 3)
                    {
                        long num = 0;
                        if (flag < goldVles[0])
                        {
                            num = flag / goldVles[1];
                        }
                        else
                        {
                            num = goldVles[0] / goldVles[1] + (flag - goldVles[0]) / goldVles[2];
                        }
                        if (num < 10) num = 10;
                        result.Add(BonusInfo.Build(rewardId, MathUtil.Long2Int(num), 0L));
                    }
                }
            }
            return result;
        }

        public static bool IsNear(int a, int b)
        {
            // Grid adjacency: 0 is near column 1 (nodes 1–3), column-4 nodes are near 13, and
            // same-row nodes three apart are near. Within a column, row 1 pairs with row 2, row 3
            // with row 2, and row 2 with either. The branch for 13 accepts any b with 13 − b ≤ 3.
            if (a == b) return true;
            var result = false;
            if (a == 0) result = b <= ColNum;
            else if (a == 13) result = a - b <= ColNum;
            else if ((int)System.Math.DivRem(a - 1, ColNum, out var _) == 0 && b == 0) result = true;
            else if ((int)System.Math.DivRem(a - 1, ColNum, out var _) == 3 && b == 13) result = true;
            else if (System.Math.Abs(a - b) == ColNum) result = true;
            else if (a % ColNum == 1) result = b == a + 1;
            else if (a % ColNum == 0) result = b == a - 1;
            else if (a % ColNum == 2) result = System.Math.Abs(a - b) == 1;
            return result;
        }
    }
}
