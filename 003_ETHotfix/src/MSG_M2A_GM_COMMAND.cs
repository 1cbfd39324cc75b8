/*
 * Handles one-way inner message 107 by passing its arguments to the DebugComponent instance; no
 * reply value is produced.
 */
using ETModel;
namespace ETHotfix
{
  public class MSG_M2A_GM_COMMAND : AInnerMessage
  {
    public override ushort MsgID => 107;

    protected override ETTask Process(DData args) => DebugComponentSystem.MSG_M2A_GM_COMMAND(SingleComponent<DebugComponent>.Instance, args);
  }
}
