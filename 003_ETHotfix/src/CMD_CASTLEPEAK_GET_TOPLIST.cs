/*
 * Handles message 8004 by delegating the role and arguments to CastlePeakSystem's top list handler
 * with the shared CastlePeakComponent.
 */
using ETModel;
namespace ETHotfix
{
	public class CMD_CASTLEPEAK_GET_TOPLIST : RoleCommand
	{
		public override ushort GetMsgID() { return 8004; }

		public override ETTask<DData> ProcessCommand(Role role, DData args)
		{
			return CastlePeakSystem.CMD_CASTLEPEAK_GET_TOPLIST(SingleComponent<CastlePeakComponent>.Instance, role, args);
		}
	}
}
