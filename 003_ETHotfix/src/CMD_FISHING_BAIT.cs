/*
 * Handles message 9061 by settling the role's fishing state with Balance(true); only a positive
 * result is passed on to FishingUpdate, and the reply is always Success.
 */
using ETModel;

namespace ETHotfix
{
    public class CMD_FISHING_BAIT : RoleCommand
    {
        public override ushort GetMsgID() { return 9061; }

        public override async ETTask<DData> ProcessCommand(Role role, DData args)
        {
            int result = role.FishingInfo.Balance(true);
            if(result > 0)
            {
                role.FishingInfo.FishingUpdate(result);
            }
            return ResponseUtil.Success;
        }
    }
}
