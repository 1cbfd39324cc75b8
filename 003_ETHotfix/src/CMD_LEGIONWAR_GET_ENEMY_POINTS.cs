/*
 * Forwards the legion war enemy points request, unchanged, to the shared LegionWarComponent and
 * returns its reply.
 */
using ETModel;

namespace ETHotfix;

public class CMD_LEGIONWAR_GET_ENEMY_POINTS : LegionCommand
{
    public override ushort GetMsgID() => 6901;

    public override ETTask<DData> ProcessCommand(
      Role role,
      DData args)
    {
        return LegionWarComponentSystem.CMD_LEGIONWAR_GET_ENEMY_POINTS(SingleComponent<LegionWarComponent>.Instance, role, args);
    }
}
