/*
 * Handles message 1652, completing an in-progress reward board task early for a diamond price set
 * by its config quality.
 */
using ETModel;

namespace ETHotfix
{
    public class CMD_REWARDBOARD_SPEEDUP : RoleCommand //悬赏任务加速
    {
        public override ushort GetMsgID()
        {
            return 1652;
        }

        public override async ETTask<DData> ProcessCommand(Player player, DData args)
        {
            long ien = args.QueryLong("IID");
            RewardBoardEns ens = player.RewardBoard.Get(ien);
			if (ens is null)
			{
				return ResponseUtil.CommonError("RewardBoard_Not_Exist");
			}
			if (ens.State != 1)
			{
				return ResponseUtil.CommonError("Data_Error");
			}
            // If the finish time has already passed, the task is only marked complete, at no cost
            // and without calling Finish.
            if (DateMgr.Game.Now >= ens.FinishTime)
			{
                ens.Complete();
                return await ResponseUtil.SuccessTask();
			}
            RewardBoardConfig config = ens.GetConfig();
			if (config is null)
			{
				return ResponseUtil.CommonError("Data_Error");
			}
            int quality = (int)config.Quality;
            // Qualities past the end of the cost table use its last entry. With a four-entry
            // table, quality 6 is charged RewardBoardSpeedCost[3].
            if (quality >= CommonConfig.RewardBoardSpeedCost.Length)
			{
                quality = CommonConfig.RewardBoardSpeedCost.Length - 1;
			}
            int cost = CommonConfig.RewardBoardSpeedCost[quality];
			if (!player.CheckDiamond(cost))
			{
				return ResponseUtil.CommonError("NotEnough_Diamond");
			}
            player.UseDiamond(cost, "悬赏任务加速");
			// A paid speed-up both completes and finishes the task in one step.
			ens.Complete(1);
			ens.Finish();
			return await ResponseUtil.SuccessTask();
		}
    }
}
