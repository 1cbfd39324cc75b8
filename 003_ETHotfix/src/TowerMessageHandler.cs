/*
 * Runs the tower mode. The start request registers a battle seed for the player's current tower
 * level. The balance request verifies the result, records it, removes the battle and calls
 * BalanceBattle to pay rewards. Both requests require the client's level to equal
 * Profile.TowerLevel, and only a win advances that level, so levels are fought in order.
 */
using ETModel;

namespace ETHotfix
{
    public class CMD_TOWER_START_BATTLE : RoleCommand
    {

        public override ushort GetMsgID() => 1721;

        public override async ETTask<DData> ProcessCommand(Player player, DData args)
        {
            var level = args.QueryInt("level");
            if (player.Role.Profile.TowerLevel != level)
            {
                return ResponseUtil.CommonError("Battle_NotMatch");
            }
            var battleType = BattleType.Tower;            
            long seed = IdGenerater.GenerateId();
            
            player.AddBattle(battleType, seed, CommonConfig.TeamNum);
            
            DData team = null;
            // A positive weak index for this level is passed to AddBattleFills as cacheDay data;
            // otherwise null is passed.
            var weakIndex = player.Role.GetBattleLevelWeakIndex(battleType, player.Profile.TowerLevel);
            if (weakIndex > 0)
            {
                team = new DData("cacheDay", weakIndex);
            }
            player.AddBattleFills(battleType, team);
            // Entry 4 of HookBattles is cleared here and again after the balance.
            player.HookBattles.Get(4)?.Clear();
            return new DData("seed", seed);
        }
    }


    public class CMD_TOWER_BALANCE_GAME : RoleCommand
    {
        public override ushort GetMsgID() => 1722;

        public override async ETTask<DData> ProcessCommand(Player player, DData args)
        {
            var isWin = args.QueryBoolean("isWin");
            var level = args.QueryInt("level");
            var battleType = BattleType.Tower;
            if (level != player.Role.Profile.TowerLevel)
            {
                Log.Error($"战斗关卡：{level}-----{player.Role.Profile.TowerLevel}");
                return player.CommonError(battleType, "Battle_NotMatch");
            }

            var team = player.GetTeam(CommonConfig.TeamNum);
            var playerTeam = player.GetBattleTeam(battleType);
            // The DData returned by QueryBattle serves both as the failure result and as the
            // payload for the record and the log.
            var error = await BattleHelper.QueryBattle(battleType, player, args);

            if (!error.IsSuccess()) return player.CommonError(battleType, error);

            if (isWin)
            {
                ETModel.SingleComponent<BattleRecordComponent>.Instance.RecordTower(player, level, error, team.Power);
            }

            // When the verified result has no stat, the client's stat is copied in before logging.
            if (error.QueryData("stat") == null)
            {
                error.SetData("stat", args.QueryData("stat"));
            }
            ETModel.SingleComponent<LogRecordComponent>.Instance.Record("p2", player.Guid, level, isWin, error.ToRedisX());

            player.RemoveBattle(battleType);
            TA.LogBattleTower(player, level, isWin, args);
            // BalanceBattle pays its rewards before ExportBonus runs, so the bonus payload
            // includes them.
            var response = await BalanceBattle(player, isWin, level);

            var bonus = player.Role.ExportBonus();
            player.HookBattles.Get(4)?.Clear();
            response.Set("bonus", bonus);
            response.Set("isWin", isWin);
            // The team and the server battle version are added only on a win while
            // Define.CheckTeam is set.
            if (isWin && Define.CheckTeam)
            {
                response.Set("team", playerTeam);
                response.Set("sver", BattleMgr.FVersion);
            }
            return response;
        }


        /// <summary>
        /// Applies a tower result. A win stamps the pass time, resets the fail count, advances the
        /// level and grants the rewards; a loss increments TowerFailTimes.
        /// </summary>
        public static async ETTask<DData> BalanceBattle(Player player, bool isWin, int level)
        {
            DData response = new DData();
            if (isWin)
            {
                player.Role.SerProfile.LastTowerPassTime = DateMgr.Game.Now;
                player.Role.SerProfile.TowerFailTimes = 0;
            }
            else
            {
                player.Role.SerProfile.TowerFailTimes++;
            }

            if (isWin)
            {
                // The level advances first, but every reward is computed from the level just
                // cleared.
                player.Profile.SetTowerLevel(level + 1);
                var goldNum = ETModel.SingleComponent<LevelHelper>.Instance.GetTowerRewardNum(CommonConfig.TowerBattleGold, level);
                var dustNum = ETModel.SingleComponent<LevelHelper>.Instance.GetTowerRewardNum(CommonConfig.TowerBattleDust, level);
                var expNum = ETModel.SingleComponent<LevelHelper>.Instance.GetTowerRewardNum(CommonConfig.TowerBattleUnitExp, level);
                // During the welcome-back theme, each reward is granted a second time with an
                // extra argument of 3.
                var welcomeBack = player.IsInThemeWelcomeBack();
                if (goldNum > 0)
                {
                    player.AddGold(goldNum, "黑潮之路");
                    if (welcomeBack) player.AddGold(goldNum, "黑潮之路", 3);
                }
                if (dustNum > 0)
                {
                    player.GiveBonus(1239, dustNum, "黑潮之路");
                    if (welcomeBack) player.GiveBonus(1239, dustNum, "黑潮之路", 3);
                }
                if (expNum > 0)
                {
                    player.AddUnitExp(expNum, "黑潮之路");
                    if (welcomeBack) player.AddUnitExp(expNum, "黑潮之路", 3);
                }
                const int powerId = 50000;
                var power = ETModel.SingleComponent<LevelHelper>.Instance.GetLevel(powerId, level);
                // The global record is added at most once per win, because the loop stops at the
                // first detail whose IsTeam is set.
                for (int i = 0; i < power.Detail.Length; i++)
                {
                    var detailId = power.Detail[i];
                    var powerDetail = ETModel.SingleComponent<LevelHelper>.Instance.GetDetail(powerId, detailId);
                    if (powerDetail != null && powerDetail.IsTeam)
                    {
                        player.AddGlobalAttrRecord(GlobalAttrRequire.DestoryTower, 1);
                        break;
                    }
                }
                player.Role.AddChargeBuffTimes(CommonConfig.TeamNum);
                player.Role.AddChargeBuff2Times(4);

                await Api.Rank.TryInsertAsync(player.Role, 8, level, 0L, 0L);

                var competition = player.Role.GetThemeByType(142);
                if (competition != null && competition.IsOpening() &&
                    competition.CheckTowerCompetitionInTime())
                {
                    await ETModel.SingleComponent<ThemeComponent>.Instance
                        .TryInsertRankAsync(player.Role, competition,
                            level,
                            competition.GetStepTime());
                }

                await ETModel.SingleComponent<UnlockHelper>.Instance.DoUnlock(player, 16);
                player.Role.RefreshTaskProg(1011);
            }
            else if (level <= 360)
            {
                player.Role.UpdateBattleLevelCache(10, false);
            }

#region 主题玩法

            // The daily and theme progress run on both wins and losses.
            player.Role.AddDailyTaskProg(15,1);

            player.Role.AddThemeProg(79,1, 0);

#endregion
            return response;
        }

    }

    
    
}
