/*
 * Message 3515 forwards to LegionSystem.CMD_LEGION_SEND_SLOGAN with the shared LegionComponent,
 * role and request.
 */
using ETModel;

namespace ETHotfix
{
    public class CMD_LEGION_SEND_SLOGAN : LegionCommand
    {
        public override ushort GetMsgID() => 3515;

        public override ETTask<DData> ProcessCommand(Role role, DData args)
        {
            return LegionSystem.CMD_LEGION_SEND_SLOGAN(LegionComponent.Instance, role, args);
        }
    }
}
