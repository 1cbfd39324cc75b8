/*
 * Handles role message 8024 by passing the role and arguments to CastlePeakSystem on the
 * CastlePeakComponent instance and returning that reply.
 */
using ETModel;
namespace ETHotfix
{
  [ResponseType(nameof (DData))]
  public class CMD_GODREGION_REQUEST_GRAYER_CANCEL : RoleCommand
  {
    public override ushort GetMsgID() => 8024;

    public override ETTask<DData> ProcessCommand(Role role, DData args)
    {
        return CastlePeakSystem.CMD_GODREGION_REQUEST_GRAYER_CANCEL(SingleComponent<CastlePeakComponent>.Instance, role, args);
    }
  }
}
