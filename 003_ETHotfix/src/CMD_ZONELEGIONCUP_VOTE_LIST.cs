/*
 * Forwards the zone legion cup vote list request with the role to the shared
 * LegionCupMatchComponent and returns its reply.
 */
using ETModel;

namespace ETHotfix;

public class CMD_ZONELEGIONCUP_VOTE_LIST : RoleCommand
{
    public override ushort GetMsgID() => 3552;

    public override ETTask<DData> ProcessCommand(
      Role role,
      DData args)
    {
        return LegionCupMatchSystem.CMD_ZONELEGIONCUP_VOTE_LIST(SingleComponent<LegionCupMatchComponent>.Instance, role, args);
    }
}
