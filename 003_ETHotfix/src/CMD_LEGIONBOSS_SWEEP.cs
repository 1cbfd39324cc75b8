/*
 * Message 6705 forwards to LegionSystem.CMD_LEGIONBOSS_SWEEP with the shared LegionComponent, role
 * and request.
 */
using ETModel;

namespace ETHotfix
{
    public class CMD_LEGIONBOSS_SWEEP : LegionCommand
    {
        public override ushort GetMsgID() => 6705;

        public override ETTask<DData> ProcessCommand(Role role, DData args)
        {
            return LegionSystem.CMD_LEGIONBOSS_SWEEP(LegionComponent.Instance, role, args);
        }
    }
}
