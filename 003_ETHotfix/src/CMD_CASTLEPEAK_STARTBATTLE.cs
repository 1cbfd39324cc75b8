/*
 * Handles message 8002 by delegating the role and arguments to CastlePeakSystem's start battle
 * handler with the shared CastlePeakComponent.
 */
using ETModel;
namespace ETHotfix
{
	public class CMD_CASTLEPEAK_STARTBATTLE : RoleCommand
	{
		public override ushort GetMsgID() { return 8002; }

		public override ETTask<DData> ProcessCommand(Role role, DData args)
		{
			return CastlePeakSystem.CMD_CASTLEPEAK_STARTBATTLE(SingleComponent<CastlePeakComponent>.Instance, role, args);
		}
	}
}
