/*
 * Models in-game mail. MailType holds the category and send-target codes and the expiry rule.
 * MailData wraps a stored DData record whose properties read and write short keys such as "t", "s"
 * and "ct". A MailData is built through the Restore overloads, which take either Redis text or a
 * DData together with an index string that becomes the numeric IID. Read and claim status are two
 * bits of State, and expiry compares CreateTime against a lifetime that depends on whether the
 * mail has attachments.
 */
using System;
using MongoDB.Bson;
using MongoDB.Bson.Serialization;

namespace ETModel
{
    /// <summary>
    /// 邮件类型
    /// </summary>
    public class MailType
    {
        /// <summary>
        /// Normal is the only type that IsImportant treats as not important, so Important, Charge,
        /// Admin and any other value all count as important.
        /// </summary>
        public const int Normal = 0;        // 普通
        public const int Important = 1;     // 重要
        public const int Charge = 2;        // 充值
        public const int Admin = 9;         // 系统消息（ 置顶 不可删除 有时效性 ）

        // 邮件发送指令(CMD_MAIL_SEND)的目标类型
        public const int Everyone = 10;     // 群邮
        public const int Personalized = 11; // 个人

        /// <summary>
        /// 是否失效（有效时间）
        /// </summary>
        public static bool IsExpired(MailData mail, long sendTime, long now = -1)
        {
            // A negative now, which is the default, means the current game clock is used, so
            // callers can still pass a fixed time to judge against.
            if (now < 0)
                now = DateMgr.Game.Now;

            // The boundary is inclusive: a mail without attachments sent at 1000 counts as expired
            // once now reaches 1000 + 604800 = 605800.
            return now - sendTime >= GetExpireTime(mail);
        }

        public static int GetExpireTime(MailData mail)
        {
            // The choice rests only on HasAttach, which checks Attach for null. 2592000 is 30 ×
            // 86400 and 604800 is 7 × 86400.
            return mail.HasAttach
                ? 2592000 // 附件邮件一个月有效
                : 604800; // 无附件一周有效
        }
    }

    /// <summary>
    /// 邮件全局数据
    /// </summary>
    public class MailData : DDirtyObject
    {
        #region 成员变量

        /// <summary>
        /// 全局ID[Index转义]
        /// </summary>
        public int IID { get; private set; }

        /// <summary>
        /// 类别
        /// </summary>
        public int Type => GetInt("t");

        /// <summary>
        /// 标题
        /// </summary>
        public string Title => GetString("title");

        /// <summary>
        /// 消息内容
        /// </summary>
        public string Content => GetString("content");

        /// <summary>
        /// 附件
        /// </summary>
        public DData[] Attach => GetDataArray("attach");

        /// <summary>
        /// 来源
        /// </summary>
        public string LogFrom => GetString("log");

        /// <summary>
        /// 创建时间
        /// </summary>
        public long CreateTime { get => GetLong("ct"); set => SetLong("ct", value); }

        /// <summary>
        /// 发送发
        /// </summary>
        public string From => GetString("from") ?? "Mail_System";

        #endregion

        #region 状态

        /// <summary>
        /// 状态
        /// </summary>
        public int State { get => GetInt("s"); set => SetInt("s", value); }

        /// <summary>
        /// 是否重要邮件
        /// </summary>
        public bool IsImportant => Type != MailType.Normal;

        /// <summary>
        /// 是否充值邮件
        /// </summary>
        public bool IsCharge => Type == MailType.Charge;

        /// <summary>
        /// 是否具有附件
        /// </summary>
        public bool HasAttach => Attach != null;

        /// <summary>
        /// 是否已读
        /// </summary>
        public bool IsRead => (State & STATE_READ_MESSAGE) != 0;

        /// <summary>
        /// 附件是否已领取
        /// </summary>
        public bool IsAttachRead => !HasAttach || (State & STATE_READ_ATTACH) != 0;

        /// <summary>
        /// 邮件是否超时
        /// </summary>
        public bool IsTimeout => MailType.IsExpired(this, CreateTime);

        /// <summary>
        /// 剩余有效期
        /// </summary>
        public long LeftTime => CreateTime + MailType.GetExpireTime(this) - DateMgr.Game.Now;

        /// <summary>
        /// 设置文本已读
        /// </summary>
        public void SetRead()
        {
            // A mail that has attachments is not marked read here; it gets its read bit only
            // through SetAttachRead.
            if (HasAttach)
                return;
            State |= STATE_READ_MESSAGE;
        }
        /// <summary>
        /// 设置附件已读
        /// </summary>
        public void SetAttachRead()
        {
            // ATTACH_READ is 3, so claiming sets the read bit too and IsRead becomes true; the
            // method does not check HasAttach first.
            State |= ATTACH_READ;
        }
        #endregion

        #region 限制条件

        /// <summary>
        /// 符合的职业
        /// </summary>
        public int Attrib { get => GetInt("a"); set => Remove("a"); }

        /// <summary>
        /// 符合的角色等级
        /// </summary>
        public int RoleLevel { get => GetInt("lv"); set => Remove("lv"); }

        /// <summary>
        /// 符合的Vip等级
        /// </summary>
        public int VipLevel { get => GetInt("vip"); set => Remove("vip"); }

        /// <summary>
        /// 符合的频道
        /// </summary>
        public int Channel { get => GetInt("chn"); set => Remove("chn"); }

        #endregion

        #region 充值邮件相关

        /// <summary>
        /// 区内商城充值数据
        /// </summary>
        public DData Charge { get => GetData("pay"); set => SetData("pay", value); }

        #endregion

        #region 构造与数据转义

        /// <summary>
        /// Passes the index "0", so a mail restored this way has IID 0.
        /// </summary>
        public static MailData Restore(DData data)
        {
            return Restore("0", data);
        }

        /// <summary>
        /// The numeric id is turned into text so the constructor can parse it back, and the string
        /// data is decoded with DData.FromRedis.
        /// </summary>
        public static MailData Restore(long iid, string data)
        {
            return Restore(iid.ToString(), DData.FromRedis(data));
        }

        public static MailData Restore(string index, string data)
        {
            return Restore(index, DData.FromRedis(data));
        }

        public static MailData Restore(string index, DData data)
        {
            return new MailData(index, data);
        }

        /// <summary>
        /// The index must be a decimal integer within int range or Convert.ToInt32 throws; a null
        /// index gives IID 0.
        /// </summary>
        public MailData(string index, DData db) : base(index, db, false)
        {
            IID = Convert.ToInt32(index);
        }

        /// <summary>
        /// These are bit values of State: IsRead tests bit 1 and IsAttachRead tests bit 2, and
        /// IsAttachRead is always true for a mail without attachments.
        /// </summary>
        private const int STATE_READ_MESSAGE = 1; // 已读取邮件
        private const int STATE_READ_ATTACH = 2;  // 附件已领取
        private const int ATTACH_READ = STATE_READ_ATTACH | STATE_READ_MESSAGE; // 附件已领取

        #endregion
    }
}
