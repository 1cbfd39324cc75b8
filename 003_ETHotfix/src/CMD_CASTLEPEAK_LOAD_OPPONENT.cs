/*
 * Handles message 8001 by delegating the role and arguments to CastlePeakSystem's load opponent
 * handler with the shared CastlePeakComponent.
 */
using ETModel;
namespace ETHotfix
{
	public class CMD_CASTLEPEAK_LOAD_OPPONENT : RoleCommand
	{
		public override ushort GetMsgID() { return 8001; }

		public override ETTask<DData> ProcessCommand(Role role, DData args)
		{
			return CastlePeakSystem.CMD_CASTLEPEAK_LOAD_OPPONENT(SingleComponent<CastlePeakComponent>.Instance, role, args);
		}
	}
}
