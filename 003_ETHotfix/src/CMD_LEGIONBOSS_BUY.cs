/*
 * Message 6703 forwards to LegionSystem.CMD_LEGIONBOSS_BUY with the shared LegionComponent, role
 * and request.
 */
using ETModel;

namespace ETHotfix
{
    public class CMD_LEGIONBOSS_BUY : LegionCommand
    {
        public override ushort GetMsgID() => 6703;

        public override ETTask<DData> ProcessCommand(Role role, DData args)
        {
            return LegionSystem.CMD_LEGIONBOSS_BUY(LegionComponent.Instance, role, args);
        }
    }
}
