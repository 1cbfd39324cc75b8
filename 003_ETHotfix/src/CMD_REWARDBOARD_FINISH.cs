/*
 * Handles message 1654 by calling Finish on every reward board task whose IsComplete is true, all
 * in one request.
 */
using ETModel;

namespace ETHotfix
{
    public class CMD_REWARDBOARD_FINISH : RoleCommand //领取悬赏奖励
    {
        public override ushort GetMsgID()
        {
            return 1654;
        }

        public override async ETTask<DData> ProcessCommand(Player player, DData args)
        {
            bool finished = false;
            foreach (RewardBoardEns ens in player.RewardBoard.Values)
			{
                if (ens.IsComplete())
                {
                    ens.Finish();
                    finished = true;
                }
            }
            // If no task was complete, the request fails with RewardBoard_Not_Exist even when
            // tasks exist.
            if (!finished)
			{
                return ResponseUtil.CommonError("RewardBoard_Not_Exist");
			}
            return await ResponseUtil.SuccessTask();
        }
    }
}
