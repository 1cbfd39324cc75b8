/*
 * Handles message 8003 by delegating the role and arguments to CastlePeakSystem with the shared
 * CastlePeakComponent.
 */
using ETModel;
namespace ETHotfix
{
	public class CMD_CASTLEPEAK_GET_LIST : RoleCommand
	{
		public override ushort GetMsgID() { return 8003; }

		public override ETTask<DData> ProcessCommand(Role role, DData args)
		{
			return CastlePeakSystem.CMD_CASTLEPEAK_GET_LIST(SingleComponent<CastlePeakComponent>.Instance, role, args);
		}
	}
}
