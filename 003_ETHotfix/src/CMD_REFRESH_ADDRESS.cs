/*
 * Copies the request's ip and address onto the role profile and always reports success.
 */
using ETModel;

namespace ETHotfix
{
    //刷新地址
    public class CMD_REFRESH_ADDRESS : RoleCommand
    {
        public override ushort GetMsgID()
        {
            return 1022;
        }
        
        //请求处理消息抽象方法
        public override async ETTask<DData> ProcessCommand(Player player, DData args)
        {
            string ip = args.QueryString("ip");
            string address = args.QueryString("address");
            {
                // Both values are stored as received, with no format or empty check.
                player.Role.Profile.Ip = ip;
                player.Role.Profile.Address = address;
            }
            return ResponseUtil.Success;
        }
    }
}
