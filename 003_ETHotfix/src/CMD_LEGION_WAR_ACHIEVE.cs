/*
 * Message 3528 forwards to LegionSystem.CMD_LEGION_WAR_ACHIEVE with the shared LegionComponent,
 * role and request.
 */
using ETModel;

namespace ETHotfix
{
    public class CMD_LEGION_WAR_ACHIEVE : LegionCommand
    {
        public override ushort GetMsgID() => 3528;

        public override ETTask<DData> ProcessCommand(Role role, DData args)
        {
            return LegionSystem.CMD_LEGION_WAR_ACHIEVE(LegionComponent.Instance, role, args);
        }
    }
}
