/*
 * Implements the holy vault, a staged battle track whose progress lives in Role.HolyVaultInfo,
 * alongside a draw system and one-off achievement purchases. That progress is the current
 * Difficulty and Level plus three per-stage stars. CMD_HOLYVAULT_START_BATTLE registers a battle
 * seed, and the battle is then either resolved server side through CMD_HOLYVAULT_JUMP or reported
 * by the client. CMD_HOLYVAULT_BALANCE_GAME settles it through BalanceBattle, which raises stars,
 * pays star-tier bonuses and advances the stage. Draws are limited to two plus the bought count,
 * and the draw pool tier can only rise once battle progress has passed that tier's required stage.
 */
using System;
using ETModel;

namespace ETHotfix
{
    public class CMD_HOLYVAULT_START_BATTLE : RoleCommand
    {
        public override ushort GetMsgID() => 9300;

        /// <summary>
        /// p1 to p3 are the stars claimed for this stage; diff and lv must equal the stored stage,
        /// so a client cannot start an arbitrary stage.
        /// </summary>
        public override async ETTask<DData> ProcessCommand(Player player, DData args)
        {
            var s1 = args.QueryInt("p1");
            var s2 = args.QueryInt("p2");
            var s3 = args.QueryInt("p3");

            var diff = args.QueryInt("diff");
            var lv = args.QueryInt("lv");
            if (!player.IsUnlock(FuncOpenType.HolyVault))
            {
                return ResponseUtil.CommonError("Unlock_Function");
            }

            if (player.Role.HolyVaultInfo.Difficulty != diff || player.Role.HolyVaultInfo.Level != lv)
            {
                return ResponseUtil.CommonError("Data_Error");
            }

            // A battle is refused when it cannot improve any star, i.e. every stored star is
            // already at or above the claim; stored (1,0,1) with claim (1,1,1) passes because
            // Star2 can rise.
            if ((player.Role.HolyVaultInfo.Star1 >= s1 && player.Role.HolyVaultInfo.Star2 >= s2 && player.Role.HolyVaultInfo.Star3 >= s3))
            {
                return ResponseUtil.CommonError("Data_Error");
            }

            var seed = IdGenerater.GenerateId();
            var r = new DData { { "seed", seed } };

            var bType = BattleType.HolyVault;
            player.AddBattle(bType, seed, TeamType.HolyVault, true, null);
            return r;
        }
    }

    /// <summary>
    /// 战斗跳转结算
    /// </summary>
    public class CMD_HOLYVAULT_JUMP : RoleCommand
    {
        public override ushort GetMsgID() => 9306;

        public override async ETTask<DData> ProcessCommand(Player player, DData args)
        {
            var s1 = args.QueryInt("p1");
            var s2 = args.QueryInt("p2");
            var s3 = args.QueryInt("p3");


            if (!player.IsUnlock(FuncOpenType.HolyVault))
            {
                return ResponseUtil.CommonError("Unlock_Function");
            }
            if ((player.Role.HolyVaultInfo.Star1 >= s1 && player.Role.HolyVaultInfo.Star2 >= s2 && player.Role.HolyVaultInfo.Star3 >= s3))
            {
                return ResponseUtil.CommonError("Data_Error");
            }

            var seed = args.QueryLong("seed");
            // diff and lv are overwritten with the stored stage, so the simulated stage never
            // comes from client input.
            args.SetInt("diff", player.Role.HolyVaultInfo.Difficulty);
            args.SetInt("lv", player.Role.HolyVaultInfo.Level);

            var bType = BattleType.HolyVault;
            // The seed must match the one registered at battle start, tying this jump to that
            // battle.
            if (seed != player.GetBattleSeed(bType))
            {
                return ResponseUtil.CommonError("Battle_NotMatch");
            }

            var r = new DData();
            var err = await BattleHelper.StartJumpBattle(bType, player, args, r);
            // A non-null result from StartJumpBattle is returned as the response; otherwise the
            // filled r is sent.
            return err ?? r;
        }
    }

    /// <summary>
    /// 战斗结算
    /// </summary>
    public class CMD_HOLYVAULT_BALANCE_GAME : RoleCommand
    {
        public override ushort GetMsgID() => 9301;

        /// <summary>
        /// Unlike the other handlers this one receives the Role and reaches the Player through it.
        /// </summary>
        public override async ETTask<DData> ProcessCommand(Role role, DData args)
        {
            var bType = BattleType.HolyVault;
            var player = role.Player;
            // The team is read before BalanceBattle calls RemoveBattle for the same battle type.
            var playerTeam = role.Player.GetBattleTeam(bType);

            var isJump = args.QueryBoolean("isJump");
            var s1 = args.QueryInt("p1");
            var s2 = args.QueryInt("p2");
            var s3 = args.QueryInt("p3");

            if ((player.Role.HolyVaultInfo.Star1 >= s1 && player.Role.HolyVaultInfo.Star2 >= s2 && player.Role.HolyVaultInfo.Star3 >= s3))
            {
                return ResponseUtil.CommonError("Data_Error");
            }

            // A jumped battle reuses its stored result; when none is stored, or the battle was not
            // jumped, the result is queried using the server's own stage values.
            var db = isJump ? role.Player.GetBattleDb(bType) : null;
            if (db == null)
            {
                args.SetInt("diff", player.Role.HolyVaultInfo.Difficulty);
                args.SetInt("lv", player.Role.HolyVaultInfo.Level);
                db = await BattleHelper.QueryBattle(bType, role.Player, args);
                if (!ErrType.IsSuccess(db))
                {
                    return player.CommonError(bType, db);
                }
            }

            var isWin = db.QueryBoolean("iswin");
            await BalanceBattle(role, isWin, s1, s2, s3, bType);

            var r = new DData("bonus", role.ExportBonus());
            r.Set("isJump", isJump);
            // team and sver are attached only when Define.CheckTeam is on and a team was found.
            if (playerTeam != null && Define.CheckTeam)
            {
                r.Set("team", playerTeam);
                r.Set("sver", BattleMgr.FVersion);
            }

            return r;
        }

        public static async ETTask BalanceBattle(Role role, bool isWin, int star1, int star2, int star3, BattleType battleType)
        {
            // The battle record is cleared before the win check, so a loss also ends the battle.
            role.Player.RemoveBattle(battleType);
            if (!isWin)
            {
                return;
            }

            var maxLv = HolyVaultConfigCategory.Instance.GetMaxLevel(role.HolyVaultInfo.Difficulty);

            // Stars never fall: each slot keeps the better of stored and reported values.
            role.HolyVaultInfo.Star1 = Math.Max(role.HolyVaultInfo.Star1, star1);
            role.HolyVaultInfo.Star2 = Math.Max(role.HolyVaultInfo.Star2, star2);
            role.HolyVaultInfo.Star3 = Math.Max(role.HolyVaultInfo.Star3, star3);

            // The config is read before the stage advances below, so tier bonuses belong to the
            // stage just cleared.
            var config = HolyVaultConfigCategory.Instance.GetConfig(role.HolyVaultInfo.Difficulty, role.HolyVaultInfo.Level);
            // StarReward holds the highest tier already paid, so each tier pays once per stage;
            // because the checks run in order, a win lifting TotalStar from 2 to 9 pays the 3, 6
            // and 9 star bonuses together.
            if (role.HolyVaultInfo.TotalStar >= 3 && role.HolyVaultInfo.StarReward < 3)
            {
                role.GiveBonus(config.GetStar3Bonus(), "圣物宝库", 0);
                role.HolyVaultInfo.StarReward = 3;
            }

            if (role.HolyVaultInfo.TotalStar >= 6 && role.HolyVaultInfo.StarReward < 6)
            {
                role.GiveBonus(config.GetStar6Bonus(), "圣物宝库", 0);
                role.HolyVaultInfo.StarReward = 6;
            }

            if (role.HolyVaultInfo.TotalStar >= 9 && role.HolyVaultInfo.StarReward < 9)
            {
                role.GiveBonus(config.GetStar9Bonus(), "圣物宝库", 0);
                role.HolyVaultInfo.StarReward = 9;
            }

            // Nine total stars clears the stage: below the difficulty's maximum level the next
            // level opens, otherwise play moves to level 1 of the next difficulty, and both paths
            // reset stars and StarReward.
            if (role.HolyVaultInfo.TotalStar >= 9)
            {
                if (role.HolyVaultInfo.Level < maxLv)
                {
                    role.HolyVaultInfo.Level += 1;
                    role.HolyVaultInfo.StarReward = 0;
                    role.HolyVaultInfo.Star1 = 0;
                    role.HolyVaultInfo.Star2 = 0;
                    role.HolyVaultInfo.Star3 = 0;
                }
                else
                {
                    role.HolyVaultInfo.Level = 1;
                    role.HolyVaultInfo.Difficulty += 1;
                    role.HolyVaultInfo.StarReward = 0;
                    role.HolyVaultInfo.Star1 = 0;
                    role.HolyVaultInfo.Star2 = 0;
                    role.HolyVaultInfo.Star3 = 0;
                }
                role.AddChargeBuff2Times(ChargeBuffType.Item49);
            }
        }
    }

    /// <summary>
    /// 购买探寻次数
    /// </summary>
    public class CMD_HOLYVAULT_BUYTIMES : RoleCommand
    {
        public override ushort GetMsgID() => 9303;

        public override async ETTask<DData> ProcessCommand(Player player, DData args)
        {
            if (!player.IsUnlock(FuncOpenType.HolyVault))
            {
                return ResponseUtil.CommonError("Unlock_Function");
            }

            var count = args.QueryInt("count");
            if (count <= 0)
            {
                return ResponseUtil.CommonError("Data_Error");
            }

            // Purchases are capped at 3 in total: with BuyDrawTimes at 1, count 2 passes and count
            // 3 is refused; each costs 200 diamonds, so count 2 costs 400.
            if (count > 3 - player.Role.HolyVaultInfo.BuyDrawTimes)
            {
                return ResponseUtil.CommonError("Daily_Boss_BuyLimit");
            }

            var costCount = count * 200;
            if (!player.CheckDiamond(costCount))
            {
                return ResponseUtil.CommonError("NotEnough_Diamond");
            }

            player.UseDiamond(costCount, "圣物宝库");
            player.Role.HolyVaultInfo.BuyDrawTimes += count;
            return await ResponseUtil.SuccessTask();
        }
    }

    /// <summary>
    /// 探寻物品
    /// </summary>
    public class CMD_HOLYVAULT_DRAW : RoleCommand
    {
        public override ushort GetMsgID() => 9302;

        public override async ETTask<DData> ProcessCommand(Player player, DData args)
        {
            if (!player.IsUnlock(FuncOpenType.HolyVault))
            {
                return ResponseUtil.CommonError("Unlock_Function");
            }

            // FreeDrawTimes counts draws already made against an allowance of 2 plus bought draws;
            // with one purchase, drawing is allowed while it is below 3.
            if (player.Role.HolyVaultInfo.FreeDrawTimes >= 2 + player.Role.HolyVaultInfo.BuyDrawTimes)
            {
                return ResponseUtil.CommonError("Data_Error");
            }

            var pool = HolyVaultDrawConfigCategory.Instance.GetGroupConfig(player.Role.HolyVaultInfo.DrawLevel);
            // DrawGuard is a pity counter: normal draws raise it by one, and at 20 the next draw
            // uses SelectGuard and resets it, so the 21st draw from a fresh counter is guarded.
            var result = player.Role.HolyVaultInfo.DrawGuard >= 20 ? pool.SelectGuard(RandomX.I) : pool.Select(RandomX.I);
            if (player.Role.HolyVaultInfo.DrawGuard >= 20)
            {
                player.Role.HolyVaultInfo.DrawGuard = 0;
            }
            else
            {
                player.Role.HolyVaultInfo.DrawGuard++;
            }

            player.Role.HolyVaultInfo.LastDrawId = result.Index;
            player.Role.HolyVaultInfo.FreeDrawTimes++;

            player.GiveBonus(result.ClassId, result.Amount, "圣物宝库", 0);
            // Results the pool flags as big rewards are also sent to the log server with the
            // player name and item.
            if (pool.CheckBigReward(result.Id))
            {
                Api.LogRecord.SendServer("p21", result.Id, player.Name, result.ClassId, result.Amount);
            }
            return new DData { { "id", result.Index }, { "bonus", player.Role.ExportBonus() } };
        }
    }

    /// <summary>
    /// 提升探寻等级
    /// </summary>
    public class CMD_HOLYVAULT_UPGRADE_DRAW : RoleCommand
    {
        public override ushort GetMsgID() => 9304;

        public override async ETTask<DData> ProcessCommand(Player player, DData args)
        {
            if (!player.IsUnlock(FuncOpenType.HolyVault))
            {
                return ResponseUtil.CommonError("Unlock_Function");
            }

            // No config for the next DrawLevel means the top tier is already reached.
            var cfg = HolyVaultDrawLevelConfigCategory.Instance.Get(player.Role.HolyVaultInfo.DrawLevel + 1);
            if (cfg == null)
            {
                return ResponseUtil.CommonError("Data_Error");
            }

            // Progress must be strictly past the tier's required stage: for difficulty 2 level 5,
            // (2,5) is refused while (2,6) and (3,1) pass.
            if (player.Role.HolyVaultInfo.Difficulty < cfg.Difficulty ||
                (player.Role.HolyVaultInfo.Difficulty == cfg.Difficulty && player.Role.HolyVaultInfo.Level <= cfg.Level))
            {
                return ResponseUtil.CommonError("Data_Error");
            }

            player.Role.HolyVaultInfo.DrawLevel += 1;
            return await ResponseUtil.SuccessTask();
        }
    }

    /// <summary>
    /// 购买成就
    /// </summary>
    public class CMD_HOLYVAULT_BUY_ACHIEVE : RoleCommand
    {
        public override ushort GetMsgID() => 9305;

        public override async ETTask<DData> ProcessCommand(Player player, DData args)
        {
            if (!player.IsUnlock(FuncOpenType.HolyVault))
            {
                return ResponseUtil.CommonError("Unlock_Function");
            }

            var dif = args.QueryInt("p1");
            var lv = args.QueryInt("p2");

            var config = HolyVaultConfigCategory.Instance.GetConfig(dif, lv);
            if (config == null)
            {
                return ResponseUtil.CommonError("Data_Error");
            }
            var achieveReward = HolyVaultAchieveConfigCategory.Instance.Get(config.AchieveBonus);

            // The AchieveId flag makes each achievement purchasable once; cost is deducted and the
            // flag set before the reward is granted.
            if (player.Role.HolyVaultInfo.CheckAchieve(config.AchieveId))
            {
                return ResponseUtil.CommonError("Data_Error");
            }

            if (!player.CheckCost(config.AchiveCost, config.AchievePrice))
            {
                return ResponseUtil.CommonError("NotEnough_Item2", config.AchiveCost.ToString());
            }

            player.CostItem(config.AchiveCost, config.AchievePrice, "圣物宝库", true);
            player.Role.HolyVaultInfo.SetAchieve(config.AchieveId, true);
            player.GiveBonus(achieveReward.GetBonusInfos(), "圣物宝库", 0);
            return await ResponseUtil.SuccessTask();
        }
    }
}
