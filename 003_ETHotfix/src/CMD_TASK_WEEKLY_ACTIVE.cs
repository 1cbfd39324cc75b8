/*
 * Answers weekly activity requests with Success, without reading arguments or changing any state.
 */
using ETModel;

namespace ETHotfix
{
	public class CMD_TASK_WEEKLY_ACTIVE : RoleCommand
	{
		public override ushort GetMsgID() { return 6075; }

		public override async ETTask<DData> ProcessCommand(Player player, DData args)
		{
			return ResponseUtil.Success;
		}
	}
}
