/*
 * Handles one-way inner message 102 by passing its arguments to the DebugComponent instance; no
 * reply value is produced.
 */
using ETModel;
namespace ETHotfix
{
  public class MSG_CS2G_GM_COMMAND : AInnerMessage
  {
    public override ushort MsgID => 102;

    protected override ETTask Process(DData args) => DebugComponentSystem.MSG_CS2G_GM_COMMAND(SingleComponent<DebugComponent>.Instance, args);
  }
}
