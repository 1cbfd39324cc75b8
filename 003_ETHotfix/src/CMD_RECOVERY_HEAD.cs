/*
 * Message 1219 returns the role's TryRecoveryHead result directly as the response.
 */
using ETModel;
using static ETModel.Serializer;

namespace ETHotfix
{
    public class CMD_RECOVERY_HEAD : RoleCommand
    {
        public override ushort GetMsgID() { return 1219; }
        public override async ETTask<DData> ProcessCommand(Role role, DData args)
        {
            return role.TryRecoveryHead();
        }
    }
}
