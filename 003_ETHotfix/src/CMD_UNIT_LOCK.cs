/*
 * Toggles the Lock flag of one owned unit. Each call flips it, so sending the same request twice
 * restores the original state. Unknown ids return Data_Error.
 */
using ETModel;

namespace ETHotfix
{
    //战姬锁定
    public class CMD_UNIT_LOCK : RoleCommand
    {
        public override ushort GetMsgID()
        {
            return 2006;
        }

        //请求处理消息抽象方法
        public override async ETTask<DData> ProcessCommand(Player player, DData args)
        {
            DData resDb = new DData();
            long rawIid = args.QueryLong("iid");
            if (!player.ContainsUnit(rawIid))
            {
                return ResponseUtil.CommonError("Data_Error");
            }
            UnitEns ens = player.GetUnit(rawIid);
            ens.Lock = !ens.Lock;
            return resDb;
        }
    }
}
