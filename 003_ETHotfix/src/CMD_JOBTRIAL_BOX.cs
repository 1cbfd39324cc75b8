/*
 * Claims the next job trial box for a job type. The box after the stored box level is checked by
 * CheckBox, and a non-empty message from it becomes the error. The box level advances before the
 * reward is given, with 101 passed to GiveBonus when auto is set and 0 otherwise, and task record
 * 1145 gains one.
 */
using ETModel;

namespace ETHotfix
{
    /// <summary>
    /// 领取宝箱奖励
    /// </summary>
    public class CMD_JOBTRIAL_BOX : RoleCommand
    {
        public override ushort GetMsgID()
        {
            return 9653;
        }

        public override async ETTask<DData> ProcessCommand(Player player, DData args)
        {
            var jobType = args.QueryInt("jt");
            var box = player.JobTrialInfo.GetBoxLevel(jobType) + 1;
            var error = player.JobTrialInfo.CheckBox(jobType, box);
            if (!string.IsNullOrEmpty(error))
            {
                return ResponseUtil.CommonError(error);
            }
            player.JobTrialInfo.AddBoxLevel(jobType);
            var rewardCfgs = JobTrialInfoExtension.GetBoxReward(jobType, box);
            player.GiveBonus(rewardCfgs, "职业试炼", args.QueryBoolean("auto") ? 101 : 0);

            player.Role.AddTaskRecord(1145, 1);

            return ResponseUtil.Success;
        }
    }
}
