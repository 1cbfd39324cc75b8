/*
 * Runs one player's abyss challenge mode on the server: it builds three opponent teams per level,
 * handles the client commands to start, skip, settle, reset and refresh fights, and grants the
 * level, star and pick rewards. InitData sets up a run and then calls RefreshLevel, RefreshNodes,
 * ClearTeams and InitNodes, which calls InitNode once for each empty slot. Opponent teams live in
 * the shared MatchTeamComponent singleton, and this object keeps only their index strings. A real
 * player's team is used when one falls in the power band, and a robot team copied from the
 * player's own team otherwise. The CMD_ methods check Level and the stored battle seed, so START
 * must come before JUMP or BALANCE.
 */
using System;
using System.Collections.Generic;
using ETModel;

namespace ETHotfix
{
    public static class AbyssInfoExtension
    {
        /// <summary>每个关卡队伍数量</summary>
        public const int RoleNum = 3;
        /// <summary>大关卡数量</summary>
        public const int MaxLevel = 12;
        /// <summary>低级幻灵祝福起始id</summary>
        public const int SpanStart = 104300;

        /// <summary>
        /// Starts a new run. Power and the player's reference team under PowerTeamIndex must be set
        /// before RefreshLevel, because InitNode reads that team as the template for every robot
        /// opponent. RefreshLevel(true) sets Level to 1 and forces all three slots to be rebuilt.
        /// </summary>
        public static async ETTask InitData(this AbyssInfo self)
        {
            self.ChallengeTimes = 0;
            self.RefreshTimes = 0;
            self.LoadLevel = 0;
            self.RandomId = IdGenerater.GenerateId();
            self.Power = self.Domain.MaxPower;
            self.PowerTeamIndex = $"Abyss_{self.Domain.Guid}";
            DData powerTeam = await self.Domain.Player.GetPlayerBattleTeam(self.Power);
            // AddOrReplace keeps one reference team per player under the key "Abyss_{guid}", so a
            // reset overwrites the previous run's team rather than adding a second one.
            MathTeamSystem.AddOrReplace(SingleComponent<MatchTeamComponent>.Instance, powerTeam, self.PowerTeamIndex);
            self.Star = 0;
            self.AttrList = null;
            self.SpellList = null;
            self.LevelBoxList = null;
            self.Spell = 0;
            self.BattleScore = 0;
            self.SpellCount = 0;
            self.ClearStarBoxRec();
            self.ClearLevelBoxRec();
            await self.RefreshLevel(true);
        }

        /// <summary>
        /// Moves banked ExtraScore into Score once GetScoreUpper has risen with the new week.
        /// AddScore(0) adds nothing new and only drains the bank. It is started with Coroutine and
        /// not awaited.
        /// </summary>
        public static void UpdateWeekly(this AbyssInfo self)
        {
            if (self.ExtraScore <= 0)
            {
                return;
            }
            self.AddScore(0).Coroutine();
        }

        /// <summary>
        /// Adds score up to the cap from GetScoreUpper, and anything over the cap goes into
        /// ExtraScore. Example: cap 65000, Score 60000, ExtraScore 3000, value 4000 gives extra
        /// 7000 and add 5000, so Score becomes 65000 and ExtraScore becomes 2000. If extra is zero
        /// or negative, add is not positive, so Score is unchanged and ExtraScore becomes 0.
        /// </summary>
        public static async ETTask AddScore(this AbyssInfo self, int value)
        {
            long upper = self.GetScoreUpper();
            if (self.Score >= upper)
            {
                self.ExtraScore += value;
                return;
            }
            long extra = value + self.ExtraScore;
            long add = Math.Min(upper - self.Score, extra);
            self.ExtraScore = extra - add;
            if (add > 0)
            {
                self.Score += add;
                // Both the monthly and the overall abyss rank boards get the new total, and only
                // when Score actually rose.
                await Api.Rank.TryInsertAsync(RankType.月深渊评分, self.Domain.Guid, self.Score);
                await Api.Rank.TryInsertAsync(RankType.深渊评分, self.Domain.Guid, self.Score);
            }
        }

        /// <summary>
        /// isInit starts over at level 1, and otherwise it moves one level up. Either way the slots
        /// are cleared and rebuilt by force.
        /// </summary>
        public static async ETTask RefreshLevel(this AbyssInfo self, bool isInit)
        {
            self.Level = isInit ? 1 : self.Level + 1;
            await self.RefreshNodes(true);
        }

        public static async ETTask RefreshNodes(this AbyssInfo self, bool isForce)
        {
            // The teams must be cleared first. InitNodes only fills slots where ExistTeam is
            // false, so without this step the old opponents would stay.
            self.ClearTeams();
            await self.InitNodes(self.Level, isForce);
        }

        /// <summary>
        /// Removes this run's three opponent entries from the shared MatchTeamComponent and blanks
        /// the indexes, so ExistTeam reports every slot as empty.
        /// </summary>
        public static void ClearTeams(this AbyssInfo self)
        {
            MathTeamSystem.Remove(SingleComponent<MatchTeamComponent>.Instance, self.TeamIndex1);
            MathTeamSystem.Remove(SingleComponent<MatchTeamComponent>.Instance, self.TeamIndex2);
            MathTeamSystem.Remove(SingleComponent<MatchTeamComponent>.Instance, self.TeamIndex3);
            self.TeamIndex1 = string.Empty;
            self.TeamIndex2 = string.Empty;
            self.TeamIndex3 = string.Empty;
        }

        /// <summary>
        /// Fills each empty slot for targetLevel. Without isForce it does nothing when that level
        /// is already loaded. A level above MaxLevel loads nothing and leaves LoadLevel unchanged,
        /// so after level 12 no teams are made.
        /// </summary>
        public static async ETTask InitNodes(this AbyssInfo self, int targetLevel, bool isForce = false)
        {
            if (!isForce && self.LoadLevel == targetLevel)
            {
                return;
            }
            if (targetLevel > AbyssInfoExtension.MaxLevel)
            {
                return;
            }
            long power = self.Power;
            for (int no = 1; no <= AbyssInfoExtension.RoleNum; no++)
            {
                if (!self.ExistTeam(no))
                {
                    RankRecord record = null;
                    long diffPower = power;
                    Fix64 percent = Fix64.one;
                    // The config id joins level and slot. For example, level 4 slot 2 gives id 42.
                    int id = targetLevel * 10 + no;
                    AbyssMatchConfig config = AbyssMatchConfigCategory.Instance.Get(id);
                    if (config != null)
                    {
                        // The band is a percentage of the player's Power. With Power 100000, Start
                        // 80 and End 110, start is 80000 and end is 109999, and diffPower becomes
                        // 109999.
                        long start = power * config.Start / 100;
                        long end = (power * config.End / 100) - 1;
                        percent = Fix64.New(config.End) / Fix64.hundred;
                        diffPower = end;
                        // Searches for another player in the zone whose rank power falls in
                        // [start, end]. The player's own guid is passed so that InitNode can turn
                        // away a self match.
                        record = await SingleComponent<PlayerComponent>.Instance.QueryZonePlayerByPower(start, end, self.Domain.Guid);
                    }
                    // The target power is the matched player's rank score if one was found, and
                    // otherwise the band's upper end. Without a config, the band's upper end is
                    // simply the player's own Power.
                    long stdPower = diffPower;
                    if (record != null)
                    {
                        stdPower = record.Score;
                    }
                    // Arguments go in by position: the band bound goes into the parameter named
                    // stdPower, and the chosen target goes into the one named power.
                    await self.InitNode(no, diffPower, stdPower, record, percent);
                }
            }
            // LoadLevel is written only after every slot has been handled, so CMD_ABYSS_INIT can
            // spot a level whose teams were never built.
            self.LoadLevel = targetLevel;
        }

        /// <summary>
        /// Registers one opponent under the key teamIndex{no}. It prefers the matched player's live
        /// PVP team and falls back to a robot built from the player's own reference team.
        /// </summary>
        public static async ETTask InitNode(this AbyssInfo self, int no, long stdPower, long power, RankRecord record, Fix64 percent)
        {
            DData powerTeam = MathTeamSystem.GetTeam(SingleComponent<MatchTeamComponent>.Instance, self.PowerTeamIndex);
            string key = $"teamIndex{no}";
            // A record that points back at this player is treated like no match and goes to the
            // robot path.
            if (record != null && record.Guid != self.Domain.Guid)
            {
                long targetActorId = record.Guid.UID();
                DData team = await Api.Player.GetTeamAsync(targetActorId, TeamType.PVP);
                if (team != null)
                {
                    long targetPower = TeamData.GetTempTeamPower(team);
                    // The real team is accepted only if its current power is within 15% of the
                    // target passed in as power. For example, a target of 100000 accepts 85000 to
                    // 115000. If the real team is missing or out of range, the robot path below is
                    // used.
                    if (Math.Abs(targetPower - power) <= power * 0.15)
                    {
                        team.SetLong("ActorId", targetActorId);
                        team.SetLong("power", targetPower);
                        MatchTeamEntity entity = MathTeamSystem.Add(SingleComponent<MatchTeamComponent>.Instance, team);
                        entity.Power = targetPower;
                        entity.ActorId = targetActorId;
                        self.SetString(key, entity.Index);
                        return;
                    }
                }
            }

            long actorId = IdGenerater.GenerateId();
            DData refTeam = TeamData.CreateRefRobotTeam(actorId, powerTeam, default(Fix64));
            // The robot's goal is the band bound shifted by a random per-mille value between -10
            // and 15. For example, 100000 with a roll of 12 gives 101200.
            long maxPlayerPower = stdPower + (long)(stdPower * RandomX.I.Next(-10, 15) / 1000f);
            // GetTempTeamPower2Target scales the robot team toward maxPlayerPower. The power it
            // returns is stored on both the team and the entity, so later score sums use that
            // value.
            long targetPower2 = TeamData.GetTempTeamPower2Target(refTeam, maxPlayerPower);
            refTeam.SetLong("ActorId", actorId);
            refTeam.SetLong("power", targetPower2);
            refTeam.SetBoolean("IsRobot", true);
            MatchTeamEntity entity2 = MathTeamSystem.Add(SingleComponent<MatchTeamComponent>.Instance, refTeam);
            entity2.Power = targetPower2;
            entity2.IsRobot = true;
            self.SetString(key, entity2.Index);
            return;
        }

        /// <summary>
        /// Reads the three slot indexes in order 1 to 3, so the teams come back in slot order for
        /// the client.
        /// </summary>
        public static List<DData> GetMatchTeams(this AbyssInfo self)
        {
            List<string> indexs = new List<string>();
            for (int no = 1; no <= AbyssInfoExtension.RoleNum; no++)
            {
                string index = self.GetTeamIndex(no);
                indexs.Add(index);
            }
            return MathTeamSystem.GetTeams(SingleComponent<MatchTeamComponent>.Instance, indexs);
        }

        /// <summary>
        /// Rolls the next three-way offer after a won level, either spells or attributes.
        /// CMD_ABYSS_SELECT later takes one entry from it. Once five spell offers have been made,
        /// only attribute offers follow.
        /// </summary>
        public static void RefreshSelect(this AbyssInfo self)
        {
            bool isSpell;
            if (self.SpellCount >= 5)
            {
                isSpell = false;
            }
            else
            {
                isSpell = RandomX.I.Next(100) < 60;
            }
            self.IsSpell = isSpell;
            self.SelectList = new List<int>();
            int[] select;
            if (isSpell)
            {
                self.SpellCount++;
                // The spell offer always holds one buff and one debuff, plus a third of random
                // kind at index 0. Its first pick is removed from its pool, so the three ids do
                // not repeat.
                select = new int[3];
                bool isBuff = RandomX.I.Next(2) == 0;
                List<int> buffIds = new List<int>();
                List<int> debuffIds = new List<int>();
                List<int> buffWeights = new List<int>();
                List<int> debuffWeights = new List<int>();
                foreach (AbyssSpellConfig config in AbyssSpellConfigCategory.Instance.GetAll())
                {
                    if (config.IsDisable)
                    {
                        continue;
                    }
                    if (config.IsBuff)
                    {
                        buffIds.Add(config.Id);
                        buffWeights.Add(config.Weight);
                    }
                    else
                    {
                        debuffIds.Add(config.Id);
                        debuffWeights.Add(config.Weight);
                    }
                }
                int index;
                if (isBuff)
                {
                    index = RandomX.I.Select(buffWeights);
                    select[0] = buffIds[index];
                    buffWeights.RemoveAt(index);
                    buffIds.RemoveAt(index);
                }
                else
                {
                    index = RandomX.I.Select(debuffWeights);
                    select[0] = debuffIds[index];
                    debuffWeights.RemoveAt(index);
                    debuffIds.RemoveAt(index);
                }
                // The buff goes to index 1 or 2 at random, and the debuff fills the other one (3 -
                // pos).
                int pos = RandomX.I.Next(2) == 0 ? 1 : 2;
                index = RandomX.I.Select(buffWeights);
                select[pos] = buffIds[index];

                index = RandomX.I.Select(debuffWeights);
                select[3 - pos] = debuffIds[index];
            }
            else
            {
                select = new int[3];
                Dictionary<int, int> attrs = new Dictionary<int, int>();
                if (self.AttrList != null)
                {
                    for (int i = 0; i < self.AttrList.Count; i++)
                    {
                        // Attribute ids carry a job in the hundreds digit. For example, 305 is
                        // counted under 105 (5 plus 100 for any job), and 7 stays 7. These keys
                        // match the config ids, which lets the weight check below find attributes
                        // the player already holds.
                        int attrType = self.AttrList[i] % 100;
                        if (self.AttrList[i] / 100 > 0)
                        {
                            attrType += 100;
                        }
                        
                        if (!attrs.ContainsKey(attrType))
                        {
                            attrs[attrType] = 0;
                        }
                        attrs[attrType]++;
                    }
                }

                List<int> allIds = new List<int>();
                List<int> singleIds = new List<int>();
                List<int> allWeights = new List<int>();
                List<int> singleWeights = new List<int>();
                foreach (AbyssAttrConfig config in AbyssAttrConfigCategory.Instance.GetAll())
                {
                    int weight = config.Weight;
                    // An attribute held two or more times gets 1.5 times its weight. For example,
                    // weight 10 becomes 15.
                    if (attrs.ContainsKey(config.Id) && attrs[config.Id] > 1)
                    {
                        weight = (int)(weight * 1.5f);
                    }
                    if (config.IsAll)
                    {
                        allIds.Add(config.Id);
                        allWeights.Add(weight);
                    }
                    else
                    {
                        singleIds.Add(config.Id);
                        singleWeights.Add(weight);
                    }
                }

                // The middle entry is always an all-team attribute. The two single-unit attributes
                // go to index 0 and index 2, in random order.
                int pos = RandomX.I.Next(2) == 0 ? 0 : 2;
                int index;
                index = RandomX.I.Select(allWeights);
                select[1] = allIds[index];

                int type = 0;
                TeamEns team = self.Domain.GetTeam(TeamType.PVP);
                UnitEns guard = team?.GetFirstGuard();
                if (guard != null)
                {
                    type = (int)guard.Config().UnitJob;
                }
                else
                {
                    // With no first guard in the PVP team, a random job from 1 to 5 is used.
                    type = RandomX.I.Next(5) + 1;
                }
                index = RandomX.I.Select(singleWeights);
                // A config id in the 100s is moved to the chosen job's hundred. For example, 105
                // with job 3 becomes 305, which the counting above maps back to 105.
                select[pos] = singleIds[index] - 100 + type * 100;

                int type2 = RandomX.I.Next(5) + 1;
                // Makes the second job differ from the first by stepping forward and wrapping past
                // 5 to 1. For example, 5 and 5 turn into 6, then 0, then 1.
                if (type == type2)
                {
                    type2 += 1;
                    type2 %= 6;
                    if (type2 == 0)
                    {
                        type2++;
                    }
                }
                index = RandomX.I.Select(singleWeights);
                select[2 - pos] = singleIds[index] - 100 + type2 * 100;
            }
            for (int i = 0; i < select.Length; i++)
            {
                self.SelectList.Add(select[i]);
            }
        }

        /// <summary>
        /// Wraps the three slot teams under "teams", which is the reply shape for INIT, RESET and
        /// REFRESH.
        /// </summary>
        public static DData GetMatchResult(this AbyssInfo self)
        {
            DData response = new DData();
            response.Set("teams", self.GetMatchTeams());
            return response;
        }

        /// <summary>深渊CMD_初始化</summary>
        public static async ETTask<DData> CMD_ABYSS_INIT(this AbyssInfo self, Player player, DData args)
        {
            // Three cases. An unset RandomId or Power means a fresh run. A level whose teams are
            // missing or not yet loaded, as after a BALANCE win moves Level up, gets its empty
            // slots filled; full slots are kept because they are not cleared. Otherwise nothing
            // changes and a plain success is sent back.
            bool isUpdate = true;
            if (self.RandomId <= 0 || self.Power <= 0)
            {
                await self.InitData();
            }
            else if (self.LoadLevel < self.Level || string.IsNullOrEmpty(self.TeamIndex1) || string.IsNullOrEmpty(self.TeamIndex2) || string.IsNullOrEmpty(self.TeamIndex3))
            {
                await self.InitNodes(self.Level, true);
            }
            else
            {
                isUpdate = false;
            }
            if (isUpdate)
            {
                return self.GetMatchResult();
            }
            return ResponseUtil.Success;
        }

        /// <summary>深渊CMD_开始战斗</summary>
        public static async ETTask<DData> CMD_ABYSS_START(this AbyssInfo self, Player player, DData args)
        {
            if (!player.IsUnlock(135))
            {
                return ResponseUtil.CommonError("Data_Error");
            }

            // The client must name the current level and a slot that holds a team. The new seed is
            // stored with the battle, and JUMP checks it later.
            int level = args.QueryInt("level", 0);
            int no = args.QueryInt("no", 0);
            if (level != self.Level || self.GetTeamDb(no) == null)
            {
                return ResponseUtil.CommonError("Data_Error");
            }
            long seed = IdGenerater.GenerateId();
            player.AddBattle(BattleType.Abyss, seed, TeamType.PVP);
            return new DData("seed", seed);
        }

        /// <summary>
        /// Skips a fight started by START. The seed must equal the stored one. BattleHelper fills
        /// the response, and an error it returns is passed straight through.
        /// </summary>
        public static async ETTask<DData> CMD_ABYSS_JUMP(this AbyssInfo self, Player player, DData args)
        {
            if (!player.IsUnlock(135))
            {
                return ResponseUtil.CommonError("Data_Error");
            }

            int no = args.QueryInt("no", 0);
            if (self.GetTeamDb(no) == null)
            {
                return ResponseUtil.CommonError("Data_Error");
            }
            long seed = args.QueryLong("seed", 0);
            BattleType battleType = BattleType.Abyss;
            if (seed != player.GetBattleSeed(battleType))
            {
                return ResponseUtil.CommonError("Battle_NotMatch");
            }
            DData response = new DData();
            DData error = await BattleHelper.StartJumpBattle(battleType, player, args, response);
            if (error != null)
            {
                return error;
            }
            return response;
        }

        /// <summary>深渊CMD_结算</summary>
        public static async ETTask<DData> CMD_ABYSS_BALANCE(this AbyssInfo self, Player player, DData args)
        {
            // Settles a fight for the current level and a slot from 1 to RoleNum. A skipped fight
            // reuses the stored battle result, and any other fight asks QueryBattleAuto for one.
            bool isWin = args.QueryBoolean("isWin", false);
            int level = args.QueryInt("level", 0);
            int no = args.QueryInt("no", 0);
            BattleType battleType = BattleType.Abyss;
            if (level != self.Level)
            {
                return player.CommonError(battleType, "Battle_NotMatch");
            }
            if (no < 1 || no > AbyssInfoExtension.RoleNum || self.GetTeamDb(no) == null)
            {
                return player.CommonError(battleType, "Battle_NotMatch");
            }
            bool isJump = args.QueryBoolean("isJump", false);
            DData battleResult = isJump ? player.GetBattleDb(battleType) : null;
            if (battleResult == null)
            {
                battleResult = await BattleHelper.QueryBattleAuto(battleType, player, args);
                if (battleResult != null && !battleResult.IsSuccess())
                {
                    return player.CommonError(battleType, battleResult);
                }
            }

            // The result's own iswin must agree with the client's flag. A null result skips this
            // comparison.
            if (battleResult != null && battleResult.QueryBoolean("iswin") != isWin)
            {
                return player.CommonError(battleType, "Battle_NotMatch");
            }
            // The battle record is removed for wins and losses alike, so each seed settles only
            // once.
            player.RemoveBattle(battleType);
            DData response = new DData();

            if (isWin)
            {
                // Score is the beaten team's power over the player's Power, times
                // Abyss_ScoreMultiple. For example, a 110000 team against Power 100000 gives 1.1
                // times the multiple, which is then truncated to int.
                int score = ((player.AbyssInfo.GetTeamDb(no)?.QueryLong("power") ?? 0L) * 1f / self.Power * CommonConfig.Abyss_ScoreMultiple).int_value;
                response.SetInt("score", score);
                self.BattleScore += score;
                await self.AddScore(score);
                // An armed spell is used up by a win: it is removed from SpellList and disarmed.
                if (self.Spell > 0)
                {
                    List<int> spellList = self.SpellList;
                    if (spellList != null)
                    {
                        spellList.Remove(self.Spell);
                        self.SpellList = spellList;
                    }
                    self.Spell = 0;
                }
                // Stars equal the slot number, so beating slot 3 gives 3 stars toward the star
                // boxes.
                self.Star += no;
                // Levels 3, 6, 9 and 12, checked before the increment, offer no pick. These are
                // the levels that unlock the level boxes.
                if (self.Level % 3 != 0)
                {
                    self.RefreshSelect();
                }
                self.Level++;
                // Teams are cleared but not rebuilt here. The next CMD_ABYSS_INIT sees empty
                // indexes and builds the new level.
                self.ClearTeams();
                int[] pair = CommonConfig.Abyss_BattleReward;
                // Abyss_BattleReward is read as pairs of bonus id and count.
                for (int i = 0; i < pair.Length; i += 2)
                {
                    player.GiveBonus(pair[i], pair[i + 1], "深渊裂隙");
                }
            }
            // Wins and losses both send back the exported bonus data along with isWin.
            DData role = player.Role.ExportBonus();
            response.Set("bonus", role);
            response.Set("isWin", isWin);
            return response;
        }

        /// <summary>深渊CMD_开启关卡宝箱</summary>
        public static async ETTask<DData> CMD_ABYSS_LEVELBOX(this AbyssInfo self, Player player, DData args)
        {
            // Level boxes open at 3, 6, 9 and 12 levels cleared. Level - 1 is the number cleared.
            // For example, Level 7 means 6 cleared, so boxes 1 and 2 qualify.
            if (!self.ExistLevelBoxRec())
            {
                return ResponseUtil.CommonError("Data_Error");
            }
            if (self.LevelBoxList == null)
            {
                self.LevelBoxList = new List<byte>();
            }
            int level = self.Level - 1;
            int boxNum = self.GetLevelBoxNum();
            for (int no = 1; no <= boxNum; no++)
            {
                if (!self.IsLevelBoxReceived(no))
                {
                    int needLevel = no * 3;
                    // Stops at the first unopened box the player has not reached yet. The boxes
                    // after it need even more levels.
                    if (level < needLevel)
                    {
                        break;
                    }
                    self.SetLevelBoxReceived(no);
                    // Each opened box rolls one of two reward tables. The roll is kept in
                    // LevelBoxList, in the order the boxes were opened.
                    int type = RandomX.I.Next(2);
                    self.LevelBoxList.Add((byte)type);
                    int[] list = type == 0 ? CommonConfig.Abyss_LevelBoxReward : CommonConfig.Abyss_LevelBoxReward2;
                    for (int i = 0; i < list.Length; i += 2)
                    {
                        player.GiveBonus(list[i], list[i + 1], "深渊裂隙");
                    }
                }
            }
            // The list was changed in place, and it is assigned back through the property here.
            // SpellList and AttrList get the same assignment after they change.
            self.LevelBoxList = self.LevelBoxList;

            DData response = new DData();
            DData role = player.Role.ExportBonus();
            response.Set("bonus", role);
            return response;
        }

        /// <summary>深渊CMD_使用幻灵</summary>
        public static async ETTask<DData> CMD_ABYSS_SPELL_USE(this AbyssInfo self, Player player, DData args)
        {
            // Toggles the spell armed for the next fight. Naming the armed spell again disarms it.
            // Only ids already in SpellList are accepted.
            if (self.SpellList == null || self.SpellList.Count <= 0)
            {
                return ResponseUtil.CommonError("Data_Error");
            }
            int spellId = args.QueryInt("spellId", 0);
            bool exist = false;
            for (int i = 0; i < self.SpellList.Count; i++)
            {
                if (self.SpellList[i] == spellId)
                {
                    exist = true;
                    break;
                }
            }
            if (!exist)
            {
                return ResponseUtil.CommonError("Data_Error");
            }
            if (self.Spell == spellId)
            {
                self.Spell = 0;
            }
            else
            {
                self.Spell = spellId;
            }
            return ResponseUtil.Success;
        }

        /// <summary>深渊CMD_重置</summary>
        public static async ETTask<DData> CMD_ABYSS_RESET(this AbyssInfo self, Player player, DData args)
        {
            // One reset per day. UpdateDaily sets ResetTimes back to 0. A reset rebuilds the whole
            // run through InitData.
            if (self.ResetTimes > 0)
            {
                return ResponseUtil.CommonError("Abyss_Reset_NoTimes");
            }
            self.ResetTimes++;
            await self.InitData();
            return self.GetMatchResult();
        }

        /// <summary>深渊CMD_刷新</summary>
        public static async ETTask<DData> CMD_ABYSS_REFRESH(this AbyssInfo self, Player player, DData args)
        {
            // With init set, this only makes sure the current level is loaded: nothing changes if
            // LoadLevel already equals Level, and it uses no refresh count.
            if (args?.QueryBoolean("init") ?? false)
            {
                await self.InitNodes(self.Level, false);
                return self.GetMatchResult();
            }
            // Up to six paid refreshes per run. InitData sets the counter back to 0, and each
            // refresh clears and rebuilds all three slots.
            if (self.RefreshTimes >= 6)
            {
                return ResponseUtil.CommonError("Abyss_Refresh_NoTimes");
            }
            self.RefreshTimes++;
            await self.RefreshNodes(true);
            return self.GetMatchResult();
        }

        /// <summary>深渊CMD_选择</summary>
        public static async ETTask<DData> CMD_ABYSS_SELECT(this AbyssInfo self, Player player, DData args)
        {
            // Takes one entry from the offer made by RefreshSelect, by index 0 to Count - 1.
            // SelectList is set to null afterwards, so each offer can be used only once.
            if (self.SelectList == null || self.SelectList.Count <= 0)
            {
                return ResponseUtil.CommonError("Data_Error");
            }
            int no = args.QueryInt("no", 0);
            if (no < 0 || no >= self.SelectList.Count)
            {
                return ResponseUtil.CommonError("Data_Error");
            }
            int id = self.SelectList[no];
            if (self.IsSpell)
            {
                if (self.SpellList == null)
                {
                    self.SpellList = new List<int>();
                }
                // Spell picks are stored offset by SpanStart. For example, offer id 12 is stored
                // as 104312, which is the form CMD_ABYSS_SPELL_USE and BALANCE match against.
                self.SpellList.Add(AbyssInfoExtension.SpanStart + id);
                self.SpellList = self.SpellList;
            }
            else
            {
                if (self.AttrList == null)
                {
                    self.AttrList = new List<int>();
                }
                self.AttrList.Add(id);
                self.AttrList = self.AttrList;
            }
            self.SelectList = null;
            return ResponseUtil.Success;
        }

        /// <summary>深渊CMD_打开星级宝箱</summary>
        public static async ETTask<DData> CMD_ABYSS_OPENSTAR(this AbyssInfo self, Player player, DData args)
        {
            // Opens every star box whose star threshold is met, going from box 1 upward, and stops
            // at the first unopened box the player cannot afford. Bonus data is returned only if a
            // box was opened.
            int boxCount = AbyssStarBoxConfigCategory.Instance.Count;
            bool changed = false;
            for (int i = 1; i <= boxCount; i++)
            {
                if (self.IsStarBoxReceived(i))
                {
                    continue;
                }
                AbyssStarBoxConfig config = AbyssStarBoxConfigCategory.Instance.Get(i);
                if (self.Star < config.Star)
                {
                    break;
                }
                self.SetStarBoxReceived(i);
                player.GiveBonus(config.GetBonusInfos(), "深渊裂隙", 0);
                changed = true;
            }
            if (!changed)
            {
                return ResponseUtil.Success;
            }
            DData response = new DData();
            DData role = player.Role.ExportBonus();
            response.Set("bonus", role);
            return response;
        }

        public static void UpdateDaily(this AbyssInfo self)
        {
            self.ResetTimes = 0;
        }

        public static void UpdateMonth(this AbyssInfo self)
        {
            self.Score = 0L;
            self.ExtraScore = 0L;
        }

        /// <summary>
        /// The score cap grows each week of the month. Week 1 gives 65000, and week 3 gives 65000 +
        /// 2 × 15000 = 95000.
        /// </summary>
        public static long GetScoreUpper(this AbyssInfo self)
        {
            long mul = 0;
            int week = TimeUtil.GetWeekInMonth(false);
            if (week > 1)
            {
                mul += (week - 1);
            }
            return 65000 + 15000 * mul;
        }

        public static bool IsStarBoxReceived(this AbyssInfo self, int no)
        {
            return AbyssInfo.StarBoxValue.Get(self, no) > 0;
        }

        public static void SetStarBoxReceived(this AbyssInfo self, int no)
        {
            AbyssInfo.StarBoxValue.Set(self, no, 1);
        }

        public static void ClearStarBoxRec(this AbyssInfo self)
        {
            AbyssInfo.StarBoxValue.Clear(self);
        }

        /// <summary>
        /// Uses the same walk as CMD_ABYSS_OPENSTAR and reports whether at least one box could be
        /// opened now.
        /// </summary>
        public static bool ExistStarBoxRec(this AbyssInfo self)
        {
            int boxCount = AbyssStarBoxConfigCategory.Instance.Count;
            for (int i = 1; i <= boxCount; i++)
            {
                if (self.IsStarBoxReceived(i))
                {
                    continue;
                }
                AbyssStarBoxConfig config = AbyssStarBoxConfigCategory.Instance.Get(i);
                if (self.Star < config.Star)
                {
                    break;
                }
                return true;
            }
            return false;
        }

        public static bool IsLevelBoxReceived(this AbyssInfo self, int no)
        {
            return AbyssInfo.LevelBoxValue.Get(self, no) > 0;
        }

        public static void SetLevelBoxReceived(this AbyssInfo self, int no)
        {
            AbyssInfo.LevelBoxValue.Set(self, no, 1);
        }

        public static void ClearLevelBoxRec(this AbyssInfo self)
        {
            AbyssInfo.LevelBoxValue.Clear(self);
        }

        public static int GetLevelBoxNum(this AbyssInfo self)
        {
            return 4;
        }

        /// <summary>
        /// Uses the same rule as CMD_ABYSS_LEVELBOX. It is true when some unopened box at or below
        /// the levels cleared is found before the first unreached one.
        /// </summary>
        public static bool ExistLevelBoxRec(this AbyssInfo self)
        {
            int level = self.Level - 1;
            int boxNum = self.GetLevelBoxNum();
            for (int no = 1; no <= boxNum; no++)
            {
                if (!self.IsLevelBoxReceived(no))
                {
                    int needLevel = no * 3;
                    if (level < needLevel)
                    {
                        break;
                    }
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// A slot counts as filled only if its registered team exists and has entries. A blank
        /// index or a removed entry means empty.
        /// </summary>
        public static bool ExistTeam(this AbyssInfo self, int no)
        {
            DData team = self.GetRealTeam(no);
            return team != null && team.Count > 0;
        }

        public static DData GetRealTeam(this AbyssInfo self, int no)
        {
            string index = self.GetTeamIndex(no);
            return MathTeamSystem.GetTeam(SingleComponent<MatchTeamComponent>.Instance, index);
        }

        /// <summary>
        /// Returns a copy of the slot's team with IsRobot set on the copy, or null for an empty
        /// slot. START, JUMP and BALANCE use that null as their slot check.
        /// </summary>
        public static DData GetTeamDb(this AbyssInfo self, int no)
        {
            DData db = null;
            DData team = self.GetRealTeam(no);
            if (team != null && team.Count > 0)
            {
                db = new DData();
                DDataHelper.CopyEx(db, team);
            }
            else
            {
                return null;
            }
            db.SetBoolean("IsRobot", true);
            return db;
        }

        /// <summary>
        /// Builds the battle team from the GetTeamDb copy. It gives null for an empty slot.
        /// </summary>
        public static BattleTeamData CreateBattleTeam(this AbyssInfo self, int no)
        {
            DData team = self.GetTeamDb(no);
            if (team == null)
            {
                return null;
            }
            return TeamData.CreateTempTeam(team);
        }
    }
}
