/*
 * Forwards the zone legion cup vote request with the role to the shared LegionCupMatchComponent
 * and returns its reply.
 */
using ETModel;

namespace ETHotfix;

public class CMD_ZONELEGIONCUP_VOTE : RoleCommand
{
    public override ushort GetMsgID() => 3551;

    public override ETTask<DData> ProcessCommand(
      Role role,
      DData args)
    {
        return LegionCupMatchSystem.CMD_ZONELEGIONCUP_VOTE(SingleComponent<LegionCupMatchComponent>.Instance, role, args);
    }
}
