/*
 * Handles role message 8026 by passing the role and arguments to CastlePeakSystem on the
 * CastlePeakComponent instance and returning that reply.
 */
using ETModel;
namespace ETHotfix
{
  [ResponseType(nameof (DData))]
  public class CMD_GODREGION_GET_HOST_REWARD : RoleCommand
  {
    public override ushort GetMsgID() => 8026;

    public override ETTask<DData> ProcessCommand(Role role, DData args)
    {
        return CastlePeakSystem.CMD_GODREGION_GET_HOST_REWARD(SingleComponent<CastlePeakComponent>.Instance, role, args);
    }
  }
}
