/*
 * Message 3559 forwards to LegionSystem.CMD_ZONELEGIONCUP_SET_TEAM_LIST with the shared
 * LegionComponent, the role and the request.
 */
using ETModel;

namespace ETHotfix
{
    public class CMD_ZONELEGIONCUP_SET_TEAM_LIST : LegionCommand
    {
        public override ushort GetMsgID() => 3559;

        public override ETTask<DData> ProcessCommand(Role role, DData args)
        {
            return LegionSystem.CMD_ZONELEGIONCUP_SET_TEAM_LIST(LegionComponent.Instance, role, args);
        }
    }
}
