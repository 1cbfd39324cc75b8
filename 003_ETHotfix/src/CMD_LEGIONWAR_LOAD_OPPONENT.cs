/*
 * Forwards the legion war opponent loading request, unchanged, to the shared LegionWarComponent
 * and returns its reply.
 */
using ETModel;

namespace ETHotfix;

public class CMD_LEGIONWAR_LOAD_OPPONENT : LegionCommand
{
    public override ushort GetMsgID() => 6902;

    public override ETTask<DData> ProcessCommand(
      Role role,
      DData args)
    {
        return LegionWarComponentSystem.CMD_LEGIONWAR_LOAD_OPPONENT(SingleComponent<LegionWarComponent>.Instance, role, args);
    }
}
