/*
 * Handles message 8000 by delegating the role and arguments to CastlePeakSystem's match handler
 * with the shared CastlePeakComponent.
 */
using ETModel;
namespace ETHotfix
{
	public class CMD_CASTLEPEAK_MATCH : RoleCommand
	{
		public override ushort GetMsgID() { return 8000; }

		public override ETTask<DData> ProcessCommand(Role role, DData args)
		{
			return CastlePeakSystem.CMD_CASTLEPEAK_MATCH(SingleComponent<CastlePeakComponent>.Instance, role, args);
		}
	}
}
