/*
 * Answers weekly reward requests with a new empty DData and changes no player state.
 */
using ETModel;

namespace ETHotfix
{
	public class CMD_TASK_WEEKLY_REWARD : RoleCommand
	{
		public override ushort GetMsgID() { return 6074; }

		public override async ETTask<DData> ProcessCommand(Player player, DData args)
		{
			var result = new DData();
			return result;
		}
	}
}
