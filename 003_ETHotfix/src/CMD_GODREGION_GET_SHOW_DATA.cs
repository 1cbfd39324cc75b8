/*
 * Handles role message 8023 by passing the role and arguments to CastlePeakSystem on the
 * CastlePeakComponent instance and returning that reply.
 */
using ETModel;
namespace ETHotfix
{
  [ResponseType(nameof (DData))]
  public class CMD_GODREGION_GET_SHOW_DATA : RoleCommand
  {
    public override ushort GetMsgID() => 8023;

    public override ETTask<DData> ProcessCommand(Role role, DData args)
    {
        return CastlePeakSystem.CMD_GODREGION_GET_SHOW_DATA(SingleComponent<CastlePeakComponent>.Instance, role, args);
    }
  }
}
