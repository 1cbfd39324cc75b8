/*
 * Each constant is a bit position in the mask, so permission p is held when bit 1 << p is set;
 * KickRole, 13, stands for the value 8192.
 */
namespace ETModel
{
    /// <summary>
    /// Bit index of each web admin permission in an admin user's permission mask.
    /// </summary>
    public class AdminPermission
    {
        public const int CommonOper = 0;        // 通用操作，总是授予
        public const int UserOper = 1;          // 管理员操作
        public const int RoleHorn = 2;
        public const int DistHorn = 3;
        public const int RoleMailMessage = 4;
        public const int RoleMailAttach = 5;
        public const int DistMailMessage = 6;
        public const int DistMailAttach = 7;
        public const int OrderOper = 8;
        public const int GMToolUserName = 9;
        public const int RedPack = 10;
        public const int GetGMTool = 11;
        public const int ItemOper = 12;
        public const int KickRole = 13;
        public const int DistEnable = 14;
        public const int DistConfig = 15;
        public const int BlackRole = 16;
        public const int BlackUser = 17;
        public const int BlackIp = 18;
        public const int MaintainOper = 19;
        /// <summary>
        /// The indices run without gaps from 0 to 20, so the 21 permissions take the mask's low 21
        /// bits.
        /// </summary>
        public const int FilterWord = 20;
    }
}
