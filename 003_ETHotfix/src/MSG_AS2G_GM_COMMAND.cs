/*
 * Handles one-way inner message 105 by passing its arguments to the DebugComponent instance; no
 * reply value is produced.
 */
using ETModel;
namespace ETHotfix
{
  public class MSG_AS2G_GM_COMMAND : AInnerMessage
  {
    public override ushort MsgID => 105;

    protected override ETTask Process(DData args) => DebugComponentSystem.MSG_AS2G_GM_COMMAND(SingleComponent<DebugComponent>.Instance, args);
  }
}
