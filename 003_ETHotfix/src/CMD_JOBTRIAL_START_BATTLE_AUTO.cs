/*
 * Runs a job trial battle end to end for idle play. It performs the same checks and battle
 * registration as the start command, then fills args with a chapter id for the job type and the
 * new seed and calls BattleHelper.StartJumpBattle. The stored battle data decides the outcome and
 * the battle is removed. A win spends a count, advances the level, updates the ranks and grants
 * the level reward with 101 passed to GiveBonus. The response carries isWin, and bonus only on a
 * win.
 */
using ETModel;

namespace ETHotfix
{
    /// <summary>
    /// 职业试炼挂机开始战斗
    /// </summary>
    public class CMD_JOBTRIAL_START_BATTLE_AUTO : RoleCommand
    {
        public override ushort GetMsgID()
        {
            return 9654;
        }

        public override async ETTask<DData> ProcessCommand(Player player, DData args)
        {
            int jobType = args.QueryInt("jt");
            if (jobType != player.JobTrialInfo.GetBattleType())
            {
                return ResponseUtil.CommonError("JobTrial_BattleChange");
            }

            var level = args.QueryInt("lv");
            if (level != player.JobTrialInfo.GetBattleLevel(jobType) +1)
            {
                return ResponseUtil.CommonError("Data_Error");
            }

            if (player.JobTrialInfo.BattleCount <= 0)
            {
                return ResponseUtil.CommonError("Data_Error");
            }

            DData response = new DData();
            long seed = IdGenerater.GenerateId();
            response.Set("seed", seed);

            var battleType = BattleType.JobTrial;

            var battleCfg = JobTrialInfoExtension.GetBattleId(jobType, level);
            if (battleCfg.Length <= 1)
            {
                player.AddBattle(battleType, seed, TeamType.JobTrial_SinglePlayers);
            }
            else
            {
                player.AddBattle(battleType, seed, TeamType.JobTrial_TeamBattle);
                player.AddBattleTeam(battleType, BattleCamp.Player, TeamType.JobTrial_TeamPlayer);
            }

            // Job types 1 to 4 map to chapter ids 300000, 320000, 340000 and 360000; any other job
            // type leaves the chapter at 0.
            int chapterId = 0;
            switch (jobType)
            {
                case 1:
                    chapterId = 300000;
                    break;
                case 2:
                    chapterId = 320000;
                    break;
                case 3:
                    chapterId = 340000;
                    break;
                case 4:
                    chapterId = 360000;
                    break;
            }
            // args is changed in place so that StartJumpBattle receives the chapter and the seed
            // generated here rather than any value sent by the client.
            args.SetInt("chapter", chapterId);
            args.SetLong("seed", seed);

            DData error = await BattleHelper.StartJumpBattle(battleType, player, args, response);
            if (error != null)
            {
                // Any error from StartJumpBattle is reported as Battle_Error rather than passed
                // through, unlike in the jump command.
                return ResponseUtil.CommonError("Battle_Error");
            }

            // Missing battle data after the jump is also reported as Battle_Error; the battle is
            // not removed on either error path.
            DData db = player.GetBattleDb(battleType);
            if (db == null)
            {
                return ResponseUtil.CommonError("Battle_Error");
            }

            // The win flag comes only from the stored battle data, since no client-reported result
            // is involved.
            bool isWin = db.QueryBoolean("iswin");
            player.RemoveBattle(battleType);

            DData succ = new DData();
            if (isWin)
            {
                player.JobTrialInfo.BattleCount -= 1;
                player.JobTrialInfo.AddBattleLevel(jobType);

                // Rank updates match the settle command: job types 1 to 4 write their own level to
                // their own rank, and the sum of the four levels goes to the shared rank.
                switch (jobType)
                {
                    case 1:
                        await Api.Rank.TryInsertAsync(38, player.Guid, player.JobTrialInfo.JobLevel1);
                        break;
                    case 2:
                        await Api.Rank.TryInsertAsync(39, player.Guid, player.JobTrialInfo.JobLevel2);
                        break;
                    case 3:
                        await Api.Rank.TryInsertAsync(40, player.Guid, player.JobTrialInfo.JobLevel3);
                        break;
                    case 4:
                        await Api.Rank.TryInsertAsync(41, player.Guid, player.JobTrialInfo.JobLevel4);
                        break;
                }

                await Api.Rank.TryInsertAsync(37, player.Guid, player.JobTrialInfo.JobLevel1 + player.JobTrialInfo.JobLevel2 + player.JobTrialInfo.JobLevel3 + player.JobTrialInfo.JobLevel4);

                // The reward uses the level fought, as read before AddBattleLevel ran.
                var rewardCfgs = JobTrialInfoExtension.GetBattleReward(jobType, level);
                player.GiveBonus(rewardCfgs, "职业试炼", 101);

                DData bonus = player.Role.ExportBonus();
                succ.Set("bonus", bonus);
                succ.Set("isWin", true);
                return succ;
            }
            else
            {
                // A loss leaves the battle count and level unchanged and returns no bonus.
                succ.Set("isWin", false);
                return succ;
            }
        }
    }
}
