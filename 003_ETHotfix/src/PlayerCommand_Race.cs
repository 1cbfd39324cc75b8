/*
 * Handles the race tower: starting a battle, settling its result, and claiming daily, task and
 * schedule rewards. Start validates the race and level, stamps the game day, and registers a
 * battle for the Self team. Balance either reuses that stored battle in jump mode or re-verifies
 * the result through BattleHelper.QueryBattle, checks that the win flag matches, records and logs
 * it, removes the battle and pays out. The reward commands read progress from the profile and move
 * a stored reward level past each tier they grant.
 */
using System.Linq;
using ETModel;

namespace ETHotfix
{
    public class CMD_RACETOWER_START_BATTLE : RoleCommand
    {
        public override ushort GetMsgID()
        {
            return MessageOpcode.CMD_RACETOWER_START_BATTLE;
        }

        public override async ETTask<DData> ProcessCommand(Player player, DData args)
        {
            int race = args.QueryInt("race");
            int level = args.QueryInt("level");
            //verify
            DData err = player.CheckRaceTower(level, race);
            if (err != null)
            {
                return err;
            }

            player.Role.SerProfile.RaceTowerTime = DateMgr.Game.GetDayStartTime();

            BattleType battleType = BattleType.RaceTower;
            var seed = args.QueryLong("seed");
            //AddBattle
            const int teamType = (int)TeamType.Self;
            player.AddBattle(battleType, seed, (TeamType)teamType);
            // Clears any hooked RaceTower battle state once the new battle is added; the
            // null-conditional skips roles that have none.
            player.HookBattles.Get((int)BattleType.RaceTower)?.Clear();
            var response = new DData();
            // With isJump set, StartJumpBattle fills response and may instead return an error that
            // replaces it; otherwise the reply is an empty DData.
            if (args.QueryBoolean("isJump"))
            {
                var fastErr = await BattleHelper.StartJumpBattle(battleType, player, args, response);
                if (fastErr != null)
                {
                    return fastErr;
                }
            }

            return response;
        }
    }

    public class CMD_RACETOWER_BALANCE_GAME : RoleCommand
    {
        public override ushort GetMsgID()
        {
            return MessageOpcode.CMD_RACETOWER_BALANCE_GAME;
        }

        public override async ETTask<DData> ProcessCommand(Player player, DData args)
        {
            var battleType = BattleType.RaceTower;
            int race = args.QueryInt("race");
            // The race must be one of the configured open races; any other value is a data error.
            if (!CommonConfig.RaceTowerOpenRaces.Contains(race))
            {
                return player.CommonError(battleType, ErrType.Data_Error);
            }
            int level = args.QueryInt("level");
            // Only the next uncleared level can be settled: if this race's RACE_LEVEL record is 4,
            // level must be 5.
            if (level != player.GetRecord(RecordType.RACE_LEVEL, race) + 1)
            {
                return player.CommonError(battleType, ErrType.Battle_NotMatch);
            }
            bool isWin = args.QueryBoolean("isWin");
            const int teamType = (int)TeamType.Self;
            if (player.GetTeam((TeamType)teamType) == null)
            {
                return player.CommonError(battleType, ErrType.Data_Error);
            }
            // Jump battles reuse the battle stored at start; when none is stored, or isJump is
            // false, the result is verified fresh below.
            DData battle = null;
            if (args.QueryBoolean("isJump"))
            {
                battle = player.GetBattleDb(battleType);
            }

            long power = 0;
            if (battle == null)
            {
                // The power sent by the client is used only on this path; the stored-battle path
                // reads power from the battle's team data.
                power = args.QueryLong("power");
                //verify fight
                battle = await BattleHelper.QueryBattle(battleType, player, args);
                if (!ErrType.IsSuccess(battle))
                {
                    return player.CommonError(battleType, battle);
                }
            }
            else
            {
                // Walks battle.team.team.Power and falls back to player.MaxPower when any level of
                // that path is missing.
                power = battle.QueryData("team")?.QueryData("team")?.QueryLong("Power") ?? player.MaxPower;
            }

            // The client's isWin must agree with the battle's iswin, or the settlement is rejected
            // as a mismatch.
            if (battle != null && battle.QueryBoolean("iswin") != isWin)
            {
                return player.CommonError(battleType, ErrType.Battle_NotMatch);
            }

            if (isWin)
            {
                SingleComponent<BattleRecordComponent>.Instance.RecordRaceTower(player, race, level, battle, power);
            }

            // Client stat data is filled in only when the battle has none, so existing stats are
            // not overwritten.
            if (battle.QueryData("stat") == null)
            {
                battle.SetData("stat", args.QueryData("stat"));
            }
            SingleComponent<LogRecordComponent>.Instance.Record(LogRecordType.RaceTower, player.Guid, race, level, isWin, battle.ToRedisX());
            //RemoveBattle
            player.RemoveBattle(battleType);
            //Horn
            player.HornPassRaceTower(race, level);
            //TA
            TA.LogBattleRaceTower(player.Role, race, level, isWin, args);
            //Balance
            var results = await player.BalanceRaceTower(isWin, race, level);
            // The bonus is exported after the balance and attached to its results under bonus.
            var bonus = player.Role.ExportBonus();
            player.HookBattles.Get((int)BattleType.RaceTower)?.Clear();
            results.Set("bonus", bonus);
            return results;
        }
    }

    public class CMD_RACETOWER_DAILY_REWARD : RoleCommand
    {
        public override ushort GetMsgID()
        {
            return MessageOpcode.CMD_RACETOWER_DAILY_REWARD;
        }

        public override async ETTask<DData> ProcessCommand(Player player, DData args)
        {
            // A RaceTowerOldLevel of 0 means there is nothing to claim, and a RaceRewardCount
            // above 0 means a claim was already made on the daily counter; both cases return a
            // data error.
            int level = player.Role.Profile.RaceTowerOldLevel;
            if (level == 0)
            {
                return ResponseUtil.CommonError(ErrType.Data_Error);
            }
            if (player.Daily.RaceRewardCount > 0)
            {
                return ResponseUtil.CommonError(ErrType.Data_Error);
            }

            // Both amounts are derived from the level by GetRaceRewardNum. The first element of
            // each config array is the item id that is granted, and an amount of zero grants
            // nothing.
            int goldCount = SingleComponent<LevelHelper>.Instance.GetRaceRewardNum(CommonConfig.RaceTowerGold, level);
            int specialGoldCount = SingleComponent<LevelHelper>.Instance.GetRaceRewardNum(CommonConfig.RaceTowerSpecialGold, level);
            if (goldCount > 0)
            {
                player.GiveBonus(CommonConfig.RaceTowerGold[0], goldCount, "势力塔");
            }
            if (specialGoldCount > 0)
            {
                player.GiveBonus(CommonConfig.RaceTowerSpecialGold[0], specialGoldCount, "势力塔");
            }

            // Incremented even when both amounts were zero, which still blocks a second claim.
            player.Daily.RaceRewardCount++;
            return await ResponseUtil.SuccessTask();
        }
    }

    public class CMD_RACETOWER_TASK_REWARD : RoleCommand
    {
        public override ushort GetMsgID()
        {
            return MessageOpcode.CMD_RACETOWER_TASK_REWARD;
        }

        public override async ETTask<DData> ProcessCommand(Player player, DData args)
        {
            // Grants tiers in key order, starting after the stored slot-0 reward level and
            // stopping at the first tier whose NeedValue exceeds minLevel. Example: stored 2 and
            // minLevel 30, with tiers 3 and 4 needing 20 and 40, grants only tier 3.
            int minLevel = player.Profile.GetRaceTowerMinLevel();
            for (var level = player.Profile.GetRaceTowerRewardLevel(0) + 1; level <= RaceTowerTaskConfigCategory.Instance.Values.Count; level++)
            {
                var config = RaceTowerTaskConfigCategory.Instance.Get(level);
                if (config == null)
                {
                    continue;
                }
                if (config.NeedValue > minLevel)
                {
                    break;
                }
                player.GiveBonus(config.GetBonusInfos(), "势力塔");
                // Progress is saved after each granted tier and holds the config's Id.
                player.Profile.SetRaceTowerRewardLevel(0, config.Id);
            }
            return ResponseUtil.Success;
        }
    }

    public class CMD_RACETOWER_TASK_SCHEDULE : RoleCommand
    {
        public override ushort GetMsgID()
        {
            return MessageOpcode.CMD_RACETOWER_TASK_SCHEDULE;
        }

        public override async ETTask<DData> ProcessCommand(Player player, DData args)
        {
            // The same walk as the task reward, but measured against the total race-tower level
            // and stored in reward slot 1.
            int level = player.Profile.GetRaceTowerAllLevel();
            for (var key = player.Profile.GetRaceTowerRewardLevel(1) + 1; key <= RaceTowerScheduleConfigCategory.Instance.Values.Count; key++)
            {
                var config = RaceTowerScheduleConfigCategory.Instance.Get(key);
                if (config == null)
                {
                    continue;
                }
                if (config.NeedValue > level)
                {
                    break;
                }
                player.GiveBonus(config.GetBonusInfos(), "势力塔");
                player.Profile.SetRaceTowerRewardLevel(1, config.Id);
            }
            return ResponseUtil.Success;
        }
    }
}
