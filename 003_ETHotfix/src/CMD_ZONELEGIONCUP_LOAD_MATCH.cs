/*
 * Forwards the zone legion cup match loading request with the role to the shared
 * LegionCupMatchComponent and returns its reply.
 */
using ETModel;

namespace ETHotfix;

public class CMD_ZONELEGIONCUP_LOAD_MATCH : RoleCommand
{
    public override ushort GetMsgID() => 3557;

    public override ETTask<DData> ProcessCommand(
      Role role,
      DData args)
    {
        return LegionCupMatchSystem.CMD_ZONELEGIONCUP_LOAD_MATCH(SingleComponent<LegionCupMatchComponent>.Instance, role, args);
    }
}
