/*
 * Message 6702 forwards to LegionSystem.CMD_LEGIONBOSS_ACHIEVE with the shared LegionComponent; as
 * a LegionCommand, success triggers a legion resync.
 */
using ETModel;

namespace ETHotfix
{
    public class CMD_LEGIONBOSS_ACHIEVE : LegionCommand
    {
        public override ushort GetMsgID() => 6702;

        public override ETTask<DData> ProcessCommand(Role role, DData args)
        {
            return LegionSystem.CMD_LEGIONBOSS_ACHIEVE(LegionComponent.Instance, role, args);
        }
    }
}
