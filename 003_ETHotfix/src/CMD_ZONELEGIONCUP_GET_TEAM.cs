/*
 * Forwards the zone legion cup team request with the role to the shared LegionCupMatchComponent
 * and returns its reply.
 */
using ETModel;

namespace ETHotfix;

public class CMD_ZONELEGIONCUP_GET_TEAM : RoleCommand
{
    public override ushort GetMsgID() => 3560;

    public override ETTask<DData> ProcessCommand(
      Role role,
      DData args)
    {
        return LegionCupMatchSystem.CMD_ZONELEGIONCUP_GET_TEAM(SingleComponent<LegionCupMatchComponent>.Instance, role, args);
    }
}
