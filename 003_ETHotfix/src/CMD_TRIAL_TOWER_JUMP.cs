/*
 * Answers message 8503 with a success response without reading the arguments or any player state.
 */
using ETModel;
namespace ETHotfix
{
	[Message(8503)]
	public class CMD_TRIAL_TOWER_JUMP : RoleCommand
	{
		public override ushort GetMsgID() => 8503;

		public override async ETTask<DData> ProcessCommand(ETModel.Player player, DData args)
		{
			return ResponseUtil.Success;
		}
	}
}
