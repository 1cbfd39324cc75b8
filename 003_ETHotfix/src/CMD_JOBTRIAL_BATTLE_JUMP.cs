/*
 * Skips a job trial battle. The feature must be unlocked, the job type must be the current trial
 * type, the level must be the next uncleared one, a battle count must remain, and the seed must
 * match the one held for the job trial battle. BattleHelper.StartJumpBattle then fills the
 * response, or its error is returned.
 */
using ETModel;

namespace ETHotfix
{
    /// <summary>
    /// 职业试炼跳过战斗
    /// </summary>
    public class CMD_JOBTRIAL_BATTLE_JUMP : RoleCommand
    {
        public override ushort GetMsgID()
        {
            return 9651;
        }

        public override async ETTask<DData> ProcessCommand(Player player, DData args)
        {
            if (!player.IsUnlock(160))
            {
                return ResponseUtil.CommonError("Data_Error");
            }

            int jobType = args.QueryInt("jt");
            if (jobType != player.JobTrialInfo.GetBattleType())
            {
                return ResponseUtil.CommonError("JobTrial_BattleChange");
            }
            var level = args.QueryInt("lv");
            if (level != player.JobTrialInfo.GetBattleLevel(jobType) + 1)
            {
                return ResponseUtil.CommonError("Data_Error");
            }

            if (player.JobTrialInfo.BattleCount <= 0)
            {
                return ResponseUtil.CommonError("Data_Error");
            }

            long seed = args.QueryLong("seed");
            var battleType = BattleType.JobTrial;
            // The seed the client got from the start command must equal the one the player holds
            // for this battle type, so a jump can only follow a registered battle.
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
    }
}
