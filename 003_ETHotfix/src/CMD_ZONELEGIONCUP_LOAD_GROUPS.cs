/*
 * Forwards the zone legion cup group loading request with the role to the shared
 * LegionCupMatchComponent and returns its reply.
 */
using ETModel;

namespace ETHotfix;

public class CMD_ZONELEGIONCUP_LOAD_GROUPS : RoleCommand
{
    public override ushort GetMsgID() => 3554;

    public override ETTask<DData> ProcessCommand(
      Role role,
      DData args)
    {
        return LegionCupMatchSystem.CMD_ZONELEGIONCUP_LOAD_GROUPS(SingleComponent<LegionCupMatchComponent>.Instance, role, args);
    }
}
