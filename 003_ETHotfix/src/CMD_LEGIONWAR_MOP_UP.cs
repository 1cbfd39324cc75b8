/*
 * Forwards the legion war mop-up request, unchanged, to the shared LegionWarComponent and returns
 * its reply.
 */
using ETModel;

namespace ETHotfix;

public class CMD_LEGIONWAR_MOP_UP : LegionCommand
{
    public override ushort GetMsgID() => 6904;

    public override ETTask<DData> ProcessCommand(
      Role role,
      DData args)
    {
        return LegionWarComponentSystem.CMD_LEGIONWAR_MOP_UP(SingleComponent<LegionWarComponent>.Instance, role, args);
    }
}
