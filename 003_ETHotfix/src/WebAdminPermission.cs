/*
 * Defines the numbered permission codes from 0 to 20, the long masks used for the admin and root
 * accounts, and three privilege levels.
 */
namespace ETHotfix
{
    public class WebAdminPermission
    {
        public const int Normal = 0;
        public const int User = 1;                    //管理员操作
        public const int BlockRole = 2;               //查询封禁角色
        public const int BlockUser = 3;               //查询封禁用户
        public const int BlackIp = 4;                 //查询IP黑名单
        public const int WhiteIp = 5;                 //查询IP白名单
        public const int FilterWord = 6;              //查询过滤字符串
        public const int Rename = 7;                  //审核角色改名
        public const int MailRoleMessage = 8;         //邮件消息
        public const int MailRoleBonus = 9;           //邮件奖励
        public const int MailDistMessage = 10;        //分布邮件消息
        public const int MailDistBonus = 11;          //分布邮件奖励
        public const int HornRole = 12;               //喇叭消息
        public const int HornDist = 13;               //跨服喇叭
        public const int EnableDist = 14;             //开放/关闭分布服
        public const int SetDistInfo = 15;            //修改分布服
        public const int SendRoleBonus = 16;          //角色发送奖励
        public const int QueryRole = 17;              //查询角色
        public const int ModifyRole = 18;             //修改角色
        public const int KickoutRole = 19;            //角色被踢出
        
        public const int Order = 20;                  //充值订单查询
        /// <summary>
        /// Max equals the highest code, Order, so both are 20.
        /// </summary>
        public const int Max = 20;

        /// <summary>
        /// long.MaxValue has every bit set except the sign bit. Admin and Root hold the same value,
        /// so the agent and root accounts get identical masks.
        /// </summary>
        public const long Admin = long.MaxValue;      //管理员权限
        public const long Root = long.MaxValue;       //所有权限 
    }

    public class WebAdminPrivilege
    {
        /// <summary>
        /// The levels are not contiguous: Normal is 0, Admin is 99 and Root is 100.
        /// </summary>
        public const int Normal = 0;
        public const int Admin = 99;
        public const int Root = 100;
    }
}
