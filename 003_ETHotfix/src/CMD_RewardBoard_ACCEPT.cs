/*
 * Handles message 1651, starting reward board task "IID" with the id list from "List" once
 * CheckStart approves that list.
 */
using ETModel;

namespace ETHotfix
{
    public class CMD_RewardBoard_ACCEPT : RoleCommand //接受悬赏
    {
        public override ushort GetMsgID()
        {
            return 1651;
        }

        public override async ETTask<DData> ProcessCommand(Player player, DData args)
        {
            long ien = args.QueryLong("IID");
			long[] list = args.QueryLongArray("List", false);
            RewardBoardEns ens = player.RewardBoard.Get(ien);
			if (ens is null)
			{
				return ResponseUtil.CommonError("RewardBoard_Not_Exist");
			}
			string error = ens.CheckStart(list);
			// Any non-empty error string from CheckStart returns before Accept is called.
			if (!string.IsNullOrEmpty(error))
			{
				return ResponseUtil.CommonError(error);
			}
            ens.Accept(list);
            return await ResponseUtil.SuccessTask();
        }
    }
}
