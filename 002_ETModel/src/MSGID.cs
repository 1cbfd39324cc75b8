namespace ETModel
{
    /// <summary>
    /// 消息ID
    /// </summary>
    public class MSGID
    {
        /// <summary>  
        /// 客户端 <- 服务端
        /// 消息：共享参数(msg = {})
        /// 说明：要求客户端下线
        /// </summary>
        public const ushort MSG_PLAYER_KICKOUT = 1;

        /// <summary>  
        /// 客户端 <- 服务端
        /// 消息：共享参数(msg = {})
        /// 说明：要求客户端下线，然后上线
        /// </summary>
        public const ushort MSG_PLAYER_REPLACE = 2;

        /// <summary>  
        /// 客户端 <- 服务端
        /// 消息：共享参数(msg = {}), info[角色数据], udata[用户数据]
        /// 说明：角色进入游戏世界
        /// </summary>
        public const ushort MSG_PLAYER_ENTER_WORLD = 3;

        /// <summary>  
        /// 客户端 <- 服务端
        /// 消息：共享参数(msg = {}), name[客户端字段名], value[角色数据对象，字段名对应属性值]
        /// 说明：向角色推送一条属性命令
        /// </summary>
        public const ushort MSG_SYNC_ROLE_DATA = 4;

        /// <summary>  
        /// 客户端 <- 服务端
        /// 消息：共享参数(msg = {}), boxes[新增的几个宝箱对象], newIid[新增的序列号]
        /// 说明：向角色推送额外的奖币
        /// </summary>
        public const ushort MSG_EXTRA_PUSH = 5;

        /// <summary>  
        /// 客户端 <- 服务端
        /// 消息：共享参数(msg = {}), names[客户端字段名集合], values[角色数据对象的子集，字段名集合对应属性值]
        /// 说明：向角色推送一条属性命令
        /// </summary>
        public const ushort MSG_SYNC_ROLE_ACTION = 6;

        /// <summary>  
        /// 客户端 <- 服务端
        /// 消息：共享参数(msg = {}), mail[新的邮箱序列号]
        /// 说明：推送邮箱新邮件
        /// </summary>
        public const ushort MSG_PUSH_MAIL_VERSION = 7;

        /// <summary>
        /// 客户端 <- 服务端
        /// 消息：共享参数(msg = {}), world[是否世界喇叭]，message[消息内容]
        /// 说明：服务器向各玩家推送喇叭信息
        /// </summary>
        public const ushort MSG_SHOW_HORN = 8;

        /// <summary>
        /// 客户端 <- 服务端
        /// 消息：共享参数(msg = {}), name[客户端字段名], value[用户数据对象，字段名对应属性值]
        /// 说明：向玩家推送一条属性命令
        /// </summary>
        public const ushort MSG_SYNC_USER_DATA = 9;

        /// <summary>  
        /// 客户端 <- 服务端
        /// 消息：共享参数(msg = {}), box[新箱序列号]
        /// 说明：推送新箱版本号
        /// </summary>
        public const ushort MSG_PUSH_BOX_VERSION = 10;
    }
}
