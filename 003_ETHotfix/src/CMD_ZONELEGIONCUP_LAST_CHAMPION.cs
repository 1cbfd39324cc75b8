/*
 * Forwards the zone legion cup last champion request with the role to the shared
 * LegionCupMatchComponent and returns its reply.
 */
using ETModel;

namespace ETHotfix;

public class CMD_ZONELEGIONCUP_LAST_CHAMPION : RoleCommand
{
    public override ushort GetMsgID() => 3558;

    public override ETTask<DData> ProcessCommand(
      Role role,
      DData args)
    {
        return LegionCupMatchSystem.CMD_ZONELEGIONCUP_LAST_CHAMPION(SingleComponent<LegionCupMatchComponent>.Instance, role, args);
    }
}
