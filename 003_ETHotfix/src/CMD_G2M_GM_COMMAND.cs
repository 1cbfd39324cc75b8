/*
 * Handles inner message 106 by passing its arguments to the DebugComponent instance and returning
 * that reply.
 */
using ETModel;
namespace ETHotfix
{
  [ResponseType(nameof (DData))]
  public class CMD_G2M_GM_COMMAND : AInnerCommand
  {
    public override ushort MsgID => 106;

    public override ETTask<DData> Handle(DData args) => DebugComponentSystem.CMD_G2M_GM_COMMAND(SingleComponent<DebugComponent>.Instance, args);
  }
}
