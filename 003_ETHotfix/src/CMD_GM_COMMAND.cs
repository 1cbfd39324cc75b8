/*
 * Handles role message 100 by passing the calling Player and its arguments to the DebugComponent
 * instance and returning that reply.
 */
using ETModel;
namespace ETHotfix
{
  [ResponseType(nameof (DData))]
  public class CMD_GM_COMMAND : RoleCommand
  {
    public override ushort GetMsgID() => 100;

    public override ETTask<DData> ProcessCommand(Player player, DData args)
    {
      return DebugComponentSystem.CMD_GM_COMMAND(SingleComponent<DebugComponent>.Instance, player, args);
    }
  }
}
