/*
 * Handles message 1655. A positive "IID" updates that one reward board task, while zero or a
 * negative id updates all tasks.
 */
using ETModel;

namespace ETHotfix
{
    public class CMD_REWARDBOARD_UPDATE : RoleCommand //悬赏状态更新
    {
        public override ushort GetMsgID()
        {
            return 1655;
        }

        public override async ETTask<DData> ProcessCommand(Player player, DData args)
        {
            long ien = args.QueryLong("IID");
			if (ien > 0)
            {
				RewardBoardEns ens = player.RewardBoard.Get(ien);
				// An unknown positive id fails with RewardBoard_Not_Exist instead of falling back
				// to updating all tasks.
				if (ens is null)
				{
					return ResponseUtil.CommonError("RewardBoard_Not_Exist");
				}
                ens.UpdateTask();
			}
            else
            {
                player.RewardBoard.UpdateAll();
            }
            return await ResponseUtil.SuccessTask();
        }
    }
}
