/*
 * Handles message 1653, regenerating the reward board tasks and passing the client's "b" flag
 * through to GenerateTasks.
 */
using ETModel;

namespace ETHotfix
{
    public class CMD_REWARDBOARD_REFRESH : RoleCommand //悬赏刷新
    {
        public override ushort GetMsgID()
        {
            return 1653;
        }

        public override async ETTask<DData> ProcessCommand(Player player, DData args)
        {
			bool bClicked = args.QueryBoolean("b", false);
            // Refreshes within the daily allowance are free. Beyond it, one item 1272 is consumed
            // if held, otherwise 20 diamonds are charged.
            if (player.Daily.RewardBoardRefreshTimes >= player.GetRewardBoardRefreshCount())
            {
                if (player.Role.CheckCost(1272, 1))
				{
					player.CostItem(1272, 1, "悬赏任务");
				}
				else
                {
                    int diamond = 20;
                    if (!player.CheckDiamond(diamond))
                    {
						return ResponseUtil.CommonError("NotEnough_Diamond");
					}
					player.UseDiamond(diamond, "悬赏任务");
				}
            }
            // The daily counter grows on every refresh, whether paid or free.
            player.Daily.RewardBoardRefreshTimes++;
            player.RewardBoard.GenerateTasks(false, bClicked);
            return await ResponseUtil.SuccessTask();
        }
    }
}
