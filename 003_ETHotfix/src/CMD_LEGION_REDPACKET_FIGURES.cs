/*
 * Message 3533 forwards to LegionSystem.CMD_LEGION_REDPACKET_FIGURES with the shared
 * LegionComponent, role and request.
 */
using ETModel;

namespace ETHotfix
{
    public class CMD_LEGION_REDPACKET_FIGURES : LegionCommand
    {
        public override ushort GetMsgID() => 3533;

        public override ETTask<DData> ProcessCommand(Role role, DData args)
        {
            return LegionSystem.CMD_LEGION_REDPACKET_FIGURES(LegionComponent.Instance, role, args);
        }
    }
}
