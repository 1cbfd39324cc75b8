/*
 * Forwards the legion war battle start request, unchanged, to the shared LegionWarComponent and
 * returns its reply.
 */
using ETModel;

namespace ETHotfix;

public class CMD_LEGIONWAR_STARTEBATTLE : LegionCommand
{
    public override ushort GetMsgID() => 6903;

    public override ETTask<DData> ProcessCommand(
      Role role,
      DData args)
    {
        return LegionWarComponentSystem.CMD_LEGIONWAR_STARTBATTLE(SingleComponent<LegionWarComponent>.Instance, role, args);
    }
}
