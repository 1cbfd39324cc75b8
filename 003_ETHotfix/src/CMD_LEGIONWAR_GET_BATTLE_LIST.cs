/*
 * Forwards the legion war battle list request, unchanged, to the shared LegionWarComponent and
 * returns its reply.
 */
using ETModel;

namespace ETHotfix;

public class CMD_LEGIONWAR_GET_BATTLE_LIST : LegionCommand
{
    public override ushort GetMsgID() => 6906;

    public override ETTask<DData> ProcessCommand(
      Role role,
      DData args)
    {
        return LegionWarComponentSystem.CMD_LEGIONWAR_GET_BATTLE_LIST(SingleComponent<LegionWarComponent>.Instance, role, args);
    }
}
