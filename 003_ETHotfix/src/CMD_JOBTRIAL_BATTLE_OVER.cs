/*
 * Settles a job trial battle reported by the client. It repeats the start checks, then takes the
 * result from battle data stored by an earlier jump (isJump) or from BattleHelper.QueryBattleAuto,
 * and rejects the request if that result's win flag differs from the client's isWin. The battle is
 * then removed. On a win a battle count is spent, the job level advances, ranks are updated and
 * the level reward is granted. The exported bonus and isWin are returned for wins and losses
 * alike.
 */
using ETModel;

namespace ETHotfix
{
    /// <summary>
    /// 职业试炼战斗结束
    /// </summary>
    public class CMD_JOBTRIAL_BATTLE_OVER : RoleCommand
    {
        public override ushort GetMsgID()
        {
            return 9652;
        }

        public override async ETTask<DData> ProcessCommand(Player player, DData args)
        {
            bool isWin = args.QueryBoolean("isWin");
            int chapter = args.QueryInt("chapter");
            int level = args.QueryInt("lv");
            if (!player.IsUnlock(160))
            {
                return ResponseUtil.CommonError("Data_Error");
            }

            int jobType = args.QueryInt("jt");
            if (jobType != player.JobTrialInfo.GetBattleType())
            {
                return ResponseUtil.CommonError("JobTrial_BattleChange");
            }
            if (level != player.JobTrialInfo.GetBattleLevel(jobType) + 1)
            {
                return ResponseUtil.CommonError("Data_Error");
            }

            if (player.JobTrialInfo.BattleCount <= 0)
            {
                return ResponseUtil.CommonError("Data_Error");
            }

            BattleType battleType = BattleType.JobTrial;
            // Stored battle data is used only when the client says the battle was jumped; a null
            // from GetBattleDb also falls back to a query.
            DData db = args.QueryBoolean("isJump") ? player.GetBattleDb(battleType) : null;
            if (db == null)
            {
                db = await BattleHelper.QueryBattleAuto(battleType, player, args);
                // A non-null result that is not a success is passed back as the error; a null
                // result falls through to the mismatch check below.
                if (db != null && !ErrType.IsSuccess(db))
                {
                    return player.CommonError(battleType, db);
                }
            }

            if (db == null || db.QueryBoolean("iswin") != isWin)
            {
                return player.CommonError(battleType, "Battle_NotMatch");
            }

            // The battle is removed for both wins and losses once the result matches.
            player.RemoveBattle(battleType);

            DData response = new DData();
            if (isWin)
            {
                player.JobTrialInfo.BattleCount -= 1;
                // AddBattleLevel runs before the rank inserts, which read the JobLevel fields
                // after it.
                player.JobTrialInfo.AddBattleLevel(jobType);

                // Job types 1 to 4 each write their own JobLevel to their own rank, and the sum of
                // all four goes to a shared rank; any other job type updates only the shared rank.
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

                // The reward uses level, the level just fought.
                var rewardCfgs = JobTrialInfoExtension.GetBattleReward(jobType, level);
                player.GiveBonus(rewardCfgs, "职业试炼");
            }
            DData bonus = player.Role.ExportBonus();
            response.Set("bonus", bonus);
            response.Set("isWin", isWin);

            return response;
        }
    }
}
