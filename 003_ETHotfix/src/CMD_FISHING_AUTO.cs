/*
 * Handles message 9056 by setting the role's FishAuto flag to the request's "a" value. When the
 * value already matches, nothing is written and Success is returned.
 */
using ETModel;

namespace ETHotfix
{
    public class CMD_FISHING_AUTO : RoleCommand
    {
        public override ushort GetMsgID()
        {
            return 9056;
        }

        public override async ETTask<DData> ProcessCommand(Role role, DData args)
        {
            bool value = args.QueryBoolean("a");
            
            if (role.FishingInfo.FishAuto == value)
            {
                return ResponseUtil.Success;
            }
            
            //修改玩家自动钓鱼的值
            role.FishingInfo.FishAuto = value;
            
            return ResponseUtil.Success;
        }
    }
}
