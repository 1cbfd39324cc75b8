using ETModel;

namespace ETHotfix
{
    public static class ChallengeDungeonInfoExtension
    {
        /// <summary>
        /// Levels of a chapter: level 1 of a chapter follows level 4 of the one before (the
        /// FateDungeon task progress in RoleExtension).
        /// </summary>
        public const int LevelCount = 4;

        /// <summary>
        /// Enemy waves of a single challenge (ChallengeSingleBattleField ends after the third).
        /// </summary>
        public const int WaveCount = 3;

        /// <summary>
        /// The team challenge's level in the Challenge chapter: the levels numbered in play order,
        /// chapter 1 level 1 first (chapter 2 level 1 is 5).
        /// </summary>
        public static int GetTotalMultiLevel(int chapter, int level)
        {
            return (chapter - 1) * LevelCount + level;
        }

        /// <summary>
        /// A wave's level in the ChallengeSingle chapter: each level's three waves in play order
        /// (chapter 1 level 2 wave 1 is 4).
        /// </summary>
        public static int GetTotalSingleLevel(int chapter, int level, int wave)
        {
            return (GetTotalMultiLevel(chapter, level) - 1) * WaveCount + wave;
        }

        /// <summary>
        /// The challenge count is a daily one.
        /// </summary>
        public static void UpdateDaily(this ChallengeDungeonInfo self)
        {
            self.ChallengeTimes = 0;
        }

        /// <summary>
        /// Forgets which rewards were taken, so a jump to another chapter and level starts clean.
        /// </summary>
        public static void ClearRewardRec(this ChallengeDungeonInfo self)
        {
            ChallengeDungeonInfo.RewardValue.Clear(self);
        }

        /// <summary>
        /// A level's place in play order, as its reward row (ChallengeDungeonRewardConfig) and
        /// RewardValue bit number it.
        /// </summary>
        public static int GetTotalLevel(this ChallengeDungeonInfo self)
        {
            return GetTotalMultiLevel(self.Chapter, self.Level);
        }

        /// <summary>
        /// A level has its single stage (three waves, ChallengeSingleBattleField) and then its team
        /// stage (ChallengeBattleField); IsMulti marks the single stage cleared. Past the last reward
        /// row every level is cleared.
        /// </summary>
        public static ChallengeDungeonState GetState(this ChallengeDungeonInfo self)
        {
            if (!self.Domain.IsUnlock(UnlockKind.ChallengeDungeon))
            {
                return ChallengeDungeonState.Lock;
            }
            if (ChallengeDungeonRewardConfigCategory.Instance?.Get(self.GetTotalLevel()) == null)
            {
                return ChallengeDungeonState.Complete;
            }
            return self.IsMulti ? ChallengeDungeonState.Multi : ChallengeDungeonState.Single;
        }

        /// <summary>
        /// The battle of the stage the role stands on.
        /// </summary>
        public static BattleType GetBattleType(this ChallengeDungeonInfo self)
        {
            return self.IsMulti ? BattleType.Challenge : BattleType.ChallengeSingle;
        }

        /// <summary>
        /// The error of a fight on the given chapter and level, or null.
        /// </summary>
        private static string CheckBattle(this ChallengeDungeonInfo self, DData args)
        {
            var state = self.GetState();
            if (state == ChallengeDungeonState.Lock)
            {
                return ErrorMsg.ChallengeDungeon_Lock;
            }
            if (state == ChallengeDungeonState.Complete)
            {
                return ErrorMsg.ChallengeDungeon_Complete;
            }
            if (args.QueryInt("chapter") != self.Chapter || args.QueryInt("level") != self.Level)
            {
                return ErrorMsg.Battle_NotMatch;
            }
            return null;
        }

        /// <summary>
        /// Registers the fight of the current stage: the single stage sends the three challenge teams
        /// against the three waves, one each; the team stage sends the first team beside the partner
        /// that MATCH found.
        /// </summary>
        private static long AddBattle(this ChallengeDungeonInfo self, Player player)
        {
            long seed = IdGenerater.GenerateId();
            var battleType = self.GetBattleType();
            if (battleType == BattleType.ChallengeSingle)
            {
                player.RemoveBattleTeams(battleType);
            }
            player.AddBattle(battleType, seed, TeamConfig.GetTeamType(TeamConfig.ChallengeDungeon1));
            if (battleType == BattleType.ChallengeSingle)
            {
                foreach (int teamNo in new[] { TeamConfig.ChallengeDungeon2, TeamConfig.ChallengeDungeon3 })
                {
                    if (player.GetTeam(teamNo) != null)
                    {
                        player.AddBattleTeam(battleType, BattleCamp.Player, TeamConfig.GetTeamType(teamNo));
                    }
                }
            }
            return seed;
        }

        /// <summary>
        /// Settles a fight of the current stage: a won single stage opens the team stage, a won team
        /// stage clears the level (level 4 leads to the next chapter's level 1).
        /// </summary>
        private static async ETTask<DData> Balance(this ChallengeDungeonInfo self, Player player, BattleType battleType, bool isWin)
        {
            player.RemoveBattle(battleType);
            int total = self.GetTotalLevel();
            if (isWin)
            {
                if (!self.IsMulti)
                {
                    self.IsMulti = true;
                }
                else
                {
                    self.IsMulti = false;
                    if (self.Level >= LevelCount)
                    {
                        self.Chapter++;
                        self.Level = 1;
                    }
                    else
                    {
                        self.Level++;
                    }
                    await Api.Rank.TryInsertAsync(RankConfig.ZoneChallengeDungeon, player.Guid, total);
                }
            }
            TA.LogChallengeDungeon(player.Role, (int)battleType, total, isWin ? 1 : 0);
            DData response = new DData();
            response.Set("bonus", player.Role.ExportBonus());
            response.Set("isWin", isWin);
            return response;
        }

        /// <summary>挑战副本CMD_初始化: the state of the role's stage.</summary>
        public static async ETTask<DData> CMD_CHALLENGEDUNGEON_INIT(this ChallengeDungeonInfo self, Player player, DData args)
        {
            var state = self.GetState();
            if (state == ChallengeDungeonState.Lock)
            {
                return ResponseUtil.CommonError(ErrorMsg.ChallengeDungeon_Lock);
            }
            return new DData("state", (int)state);
        }

        /// <summary>挑战副本CMD_快速编队: the three challenge teams made from the main team.</summary>
        public static async ETTask<DData> CMD_CHALLENGEDUNGEON_QUICKTEAM(this ChallengeDungeonInfo self, Player player, DData args)
        {
            if (self.GetState() == ChallengeDungeonState.Lock)
            {
                return ResponseUtil.CommonError(ErrorMsg.ChallengeDungeon_Lock);
            }
            player.TeamContainer.CopyFromPve(TeamConfig.ChallengeDungeon1);
            player.TeamContainer.CopyFromPve(TeamConfig.ChallengeDungeon2);
            player.TeamContainer.CopyFromPve(TeamConfig.ChallengeDungeon3);
            return ResponseUtil.Success;
        }

        /// <summary>挑战副本CMD_开始战斗</summary>
        public static async ETTask<DData> CMD_CHALLENGEDUNGEON_START(this ChallengeDungeonInfo self, Player player, DData args)
        {
            string error = self.CheckBattle(args);
            if (error != null)
            {
                return ResponseUtil.CommonError(error);
            }
            if (player.GetTeam(TeamConfig.ChallengeDungeon1) == null)
            {
                return ResponseUtil.CommonError(ErrorMsg.Team_Query_Null);
            }
            long seed = self.AddBattle(player);
            return new DData("seed", seed, "multi", self.IsMulti);
        }

        /// <summary>挑战副本CMD_跳过战斗: the registered fight run on the server.</summary>
        public static async ETTask<DData> CMD_CHALLENGEDUNGEON_JUMP(this ChallengeDungeonInfo self, Player player, DData args)
        {
            string error = self.CheckBattle(args);
            if (error != null)
            {
                return ResponseUtil.CommonError(error);
            }
            var battleType = self.GetBattleType();
            if (args.QueryLong("seed") != player.GetBattleSeed(battleType))
            {
                return ResponseUtil.CommonError(ErrorMsg.Battle_NotMatch);
            }
            DData response = new DData();
            DData jumpError = await BattleHelper.StartJumpBattle(battleType, player, args, response);
            if (jumpError != null)
            {
                return jumpError;
            }
            return response;
        }

        /// <summary>挑战副本CMD_结算: a jumped fight's result, or the client's checked one.</summary>
        public static async ETTask<DData> CMD_CHALLENGEDUNGEON_BALANCE(this ChallengeDungeonInfo self, Player player, DData args)
        {
            bool isWin = args.QueryBoolean("isWin");
            var battleType = self.GetBattleType();
            string error = self.CheckBattle(args);
            if (error != null)
            {
                return player.CommonError(battleType, error);
            }
            if (player.GetBattleSeed(battleType) == 0)
            {
                return player.CommonError(battleType, ErrorMsg.Battle_NotMatch);
            }
            DData battleResult = args.QueryBoolean("isJump") ? player.GetBattleDb(battleType) : null;
            if (battleResult == null)
            {
                battleResult = await BattleHelper.QueryBattleAuto(battleType, player, args);
                if (battleResult != null && !battleResult.IsSuccess())
                {
                    return player.CommonError(battleType, battleResult);
                }
            }
            if (battleResult != null && battleResult.QueryBoolean("iswin") != isWin)
            {
                return player.CommonError(battleType, ErrorMsg.Battle_NotMatch);
            }
            return await self.Balance(player, battleType, isWin);
        }

        /// <summary>挑战副本CMD_匹配: a partner's challenge team for the team stage.</summary>
        public static async ETTask<DData> CMD_CHALLENGEDUNGEON_MATCH(this ChallengeDungeonInfo self, Player player, DData args)
        {
            var state = self.GetState();
            if (state == ChallengeDungeonState.Lock)
            {
                return ResponseUtil.CommonError(ErrorMsg.ChallengeDungeon_Lock);
            }
            if (state != ChallengeDungeonState.Multi)
            {
                return ResponseUtil.CommonError(ErrorMsg.Data_Error);
            }
            string guid = args.QueryString("guid");
            DData team = string.IsNullOrEmpty(guid) ? null : await Api.Player.GetTeamAsync(guid, TeamConfig.GetTeamType(TeamConfig.ChallengeDungeon1));
            if (team == null || !team.IsSuccess())
            {
                return ResponseUtil.CommonError(ErrorMsg.Team_Query_Null);
            }
            player.RemoveBattleTeams(BattleType.Challenge);
            player.AddBattleTeam(BattleType.Challenge, BattleCamp.Player, new DData("team", team), false);
            return new DData("team", team);
        }

        /// <summary>挑战副本CMD_快速战斗: the current stage started, run on the server and settled at once.</summary>
        public static async ETTask<DData> CMD_CHALLENGEDUNGEON_QUICK(this ChallengeDungeonInfo self, Player player, DData args)
        {
            DData started = await self.CMD_CHALLENGEDUNGEON_START(player, args);
            if (!started.IsSuccess())
            {
                return started;
            }
            var battleType = self.GetBattleType();
            args.SetLong("seed", started.QueryLong("seed"));
            DData response = new DData();
            DData jumpError = await BattleHelper.StartJumpBattle(battleType, player, args, response);
            if (jumpError != null)
            {
                return player.CommonError(battleType, jumpError);
            }
            bool isWin = player.GetBattleDb(battleType)?.QueryBoolean("iswin") ?? false;
            DData result = await self.Balance(player, battleType, isWin);
            result.Set("resultDb", response.QueryData("resultDb"));
            return result;
        }

        /// <summary>挑战副本CMD_领取首通奖励: a cleared level's first reward, once.</summary>
        public static async ETTask<DData> CMD_CHALLENGEDUNGEON_RECEIVEFIRST(this ChallengeDungeonInfo self, Player player, DData args)
        {
            if (self.GetState() == ChallengeDungeonState.Lock)
            {
                return ResponseUtil.CommonError(ErrorMsg.ChallengeDungeon_Lock);
            }
            int total = GetTotalMultiLevel(args.QueryInt("chapter"), args.QueryInt("level"));
            var config = ChallengeDungeonRewardConfigCategory.Instance.Get(total);
            if (config == null || args.QueryInt("level") < 1 || args.QueryInt("level") > LevelCount)
            {
                return ResponseUtil.CommonError(ErrorMsg.Data_Error);
            }
            if (total >= self.GetTotalLevel())
            {
                return ResponseUtil.CommonError(ErrorMsg.Activity_NotFinish);
            }
            if (ChallengeDungeonInfo.RewardValue.Get(self, total) > 0)
            {
                return ResponseUtil.CommonError(ErrorMsg.Activity_Bonused);
            }
            ChallengeDungeonInfo.RewardValue.Set(self, total, 1);
            player.GiveBonus(config.GetBonusInfos(), LogFrom.ChallengeDungeon);
            return new DData("bonus", player.Role.ExportBonus());
        }

        /// <summary>
        /// Sweeps per day (ChallengeTimes, which the daily reset clears).
        /// </summary>
        public const int SweepTimes = 1;

        /// <summary>挑战副本CMD_扫荡: the last cleared level's Rewards (item id and count pairs), without a fight.</summary>
        public static async ETTask<DData> CMD_CHALLENGEDUNGEON_SWEEP(this ChallengeDungeonInfo self, Player player, DData args)
        {
            if (self.GetState() == ChallengeDungeonState.Lock)
            {
                return ResponseUtil.CommonError(ErrorMsg.ChallengeDungeon_Lock);
            }
            if (self.ChallengeTimes >= SweepTimes)
            {
                return ResponseUtil.CommonError(ErrorMsg.ChallengeDungeon_NoTimes);
            }
            var config = ChallengeDungeonRewardConfigCategory.Instance.Get(self.GetTotalLevel() - 1);
            if (config == null)
            {
                return ResponseUtil.CommonError(ErrorMsg.Data_Error);
            }
            self.ChallengeTimes++;
            var rewards = config.Rewards;
            for (int i = 0; rewards != null && i + 1 < rewards.Length; i += 2)
            {
                player.GiveBonus(rewards[i].int_value, rewards[i + 1].int_value, LogFrom.ChallengeDungeonSweep);
            }
            return new DData("bonus", player.Role.ExportBonus());
        }
    }
}
