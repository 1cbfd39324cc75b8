/*
 * Message 3530 forwards to LegionSystem.CMD_LEGION_WAR_QUIT_MEMBERS with the shared
 * LegionComponent, the roe parameter and request.
 */
using ETModel;

namespace ETHotfix
{
    public class CMD_LEGION_WAR_QUIT_MEMBERS : LegionCommand
    {
        public override ushort GetMsgID() => 3530;

        public override ETTask<DData> ProcessCommand(Role roe, DData args)
        {
            return LegionSystem.CMD_LEGION_WAR_QUIT_MEMBERS(LegionComponent.Instance, roe, args);
        }
    }
}
