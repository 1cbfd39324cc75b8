/*
 * Message 6704 forwards to LegionSystem.CMD_LEGIONBOSS_RANK with the shared LegionComponent, role
 * and request.
 */
using ETModel;

namespace ETHotfix
{
    public class CMD_LEGIONBOSS_RANK : LegionCommand
    {
        public override ushort GetMsgID() => 6704;

        public override ETTask<DData> ProcessCommand(Role role, DData args)
        {
            return LegionSystem.CMD_LEGIONBOSS_RANK(LegionComponent.Instance, role, args);
        }
    }
}
