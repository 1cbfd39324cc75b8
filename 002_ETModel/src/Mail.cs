/*
 * Assembles one mail as a DData through fluent builders, and Export hands out copies of it for
 * sending. Personal and Everyone start from Create or from Import. Create sets the title, the
 * content, the current game time under "ct" and an optional sender. Import copies the given data
 * so the caller's object stays unchanged. Builder methods write fields into the shared m_Data and
 * return the concrete builder, so calls chain. Everyone also ORs condition flags into "a", beside
 * the value each flag checks.
 */
using System.Collections.Generic;
using System.Linq;

namespace ETModel
{
    /// <summary>
    /// 邮件构建: 按 MailData 的字段组装一封邮件, Export 得到写入邮箱的数据
    /// </summary>
    public abstract class Mail
    {
        /// <summary>
        /// All mail fields live here under short keys; every setter writes into this one object.
        /// </summary>
        protected readonly DData m_Data;

        /// <summary>
        /// Stores the given DData itself, not a copy; Import makes the copy before calling in.
        /// </summary>
        protected Mail(DData data)
        {
            m_Data = data;
        }

        /// <summary>
        /// 导出邮件数据(副本, 同一封可以多次发送)
        /// </summary>
        public DData Export()
        {
            return new DData(m_Data);
        }

        #region 本地化
        // 邮件文本由客户端按key本地化, 格式与 App.ToLocalize 相同
        public static string Localize(string text) => App.ToLocalize(text);
        public static string Localize(params object[] args) => App.ToLocalize(args);
        public static string Localize(string format, int arg) => App.ToLocalize(format, arg);
        public static string Localize(string format, string arg) => App.ToLocalize(format, arg);
        public static string Localize(string format, string arg1, int arg2) => App.ToLocalize(format, arg1, arg2);
        #endregion

        /// <summary>
        /// 群邮件的附加条件(位标记), 同步到角色邮箱时检查, 见 MailData.Attrib
        /// </summary>
        public static class Attrib
        {
            public const int None = 0;
            public const int Duration = 1;      // 保持发送时间作为时效起算
            public const int CreateTime = 2;    // 仅发送时间之前创建的角色
            public const int VipLevel = 4;      // VIP等级
            public const int RoleLevel = 8;     // 角色等级
            public const int Channel = 16;      // 渠道

            /// <summary>
            /// True when any bit of flag is set in attrib. For example, attrib 12 (VipLevel and
            /// RoleLevel) with flag 8 gives 12 &amp; 8 = 8, which is true, and with flag 2 gives 0,
            /// which is false.
            /// </summary>
            public static bool HasAttrib(ref int attrib, int flag)
            {
                return (attrib & flag) != 0;
            }
        }

        /// <summary>
        /// T is the concrete builder, so every shared setter returns (T)this and a chain keeps
        /// access to the derived type's own methods.
        /// </summary>
        public abstract class Builder<T> : Mail where T : Builder<T>
        {
            protected Builder(DData data) : base(data)
            {
            }

            /// <summary>
            /// The mail's time starts as the current game time, and SetSendTime can overwrite it.
            /// </summary>
            protected Builder(string title, string content, string from) : base(new DData("title", title, "content", content, "ct", DateMgr.Game.Now))
            {
                // A null sender leaves "from" unset.
                if (from != null)
                    m_Data.Set("from", from);
            }

            /// <summary>
            /// 附件; 空附件不设置, logFrom 为领取奖励时的日志来源, important 标记为重要邮件
            /// </summary>
            public T SetAttach(IList<DData> attach, string logFrom, bool important = false)
            {
                if (attach != null && attach.Count > 0)
                {
                    // An array is stored as it is; any other list is first copied into a new
                    // array.
                    m_Data.Set("attach", attach as DData[] ?? attach.ToArray());
                    // The log source is written only together with a non-empty attachment.
                    m_Data.Set("log", logFrom);
                }
                // This runs even when the attachment is empty, so the mail can be important
                // without attachments.
                if (important)
                    SetImportant();
                return (T)this;
            }

            /// <summary>
            /// The list holds id and amount pairs.
            /// </summary>
            public T SetAttach(int[] bonusList, string logFrom, bool important = false)
            {
                // The converted list passes through the other overloads down to the one that takes
                // DData.
                return SetAttach(BonusInfos.ToBonus(bonusList), logFrom, important);
            }

            public T SetAttach(IList<BonusInfo> attach, string logFrom, bool important = false)
            {
                return SetAttach(BonusInfo.Export(attach), logFrom, important);
            }

            public T SetAttach(BonusInfo attach, string logFrom, bool important = false)
            {
                return SetAttach(BonusInfo.Export(attach), logFrom, important);
            }

            public T SetAttach(BonusInfos attach, string logFrom, bool important = false)
            {
                return SetAttach(attach?.ToArray(), logFrom, important);
            }

            /// <summary>
            /// 发送时间(时效起算), 不大于0时保持创建时的当前时间
            /// </summary>
            public T SetSendTime(long time)
            {
                if (time > 0)
                    m_Data.Set("ct", time);
                return (T)this;
            }

            public T SetType(int type)
            {
                m_Data.Set("t", type);
                return (T)this;
            }

            /// <summary>
            /// Important is a mail type, so it replaces any earlier type, Charge included.
            /// </summary>
            public T SetImportant()
            {
                return SetType(MailType.Important);
            }

            /// <summary>
            /// 充值邮件, 领取附件时消费充值数据
            /// </summary>
            public T SetCharge(DData charge)
            {
                m_Data.Set("pay", charge);
                // The type is set last, so a later SetImportant or SetType replaces Charge while
                // "pay" stays in place.
                return SetType(MailType.Charge);
            }
        }

        /// <summary>
        /// 个人邮件
        /// </summary>
        public class Personal : Builder<Personal>
        {
            /// <summary>
            /// The constructors are private, so only Create and Import build instances.
            /// </summary>
            private Personal(DData data) : base(data)
            {
            }

            private Personal(string title, string content, string from) : base(title, content, from)
            {
            }

            public static Personal Create(string title, string content, string from = null)
            {
                return new Personal(title, content, from);
            }

            public static Personal Import(DData data)
            {
                // The data is copied first, so later setters leave the caller's DData untouched.
                return new Personal(new DData(data));
            }
        }

        /// <summary>
        /// 群邮件, 写入系统邮箱, 角色同步时按附加条件筛选
        /// </summary>
        public class Everyone : Builder<Everyone>
        {
            private Everyone(DData data) : base(data)
            {
            }

            private Everyone(string title, string content, string from) : base(title, content, from)
            {
            }

            public static Everyone Create(string title, string content, string from = null)
            {
                return new Everyone(title, content, from);
            }

            public static Everyone Import(DData data)
            {
                return new Everyone(new DData(data));
            }

            private Everyone AddAttrib(int flag)
            {
                // Flags accumulate: starting from 0, SetVipLevel and then SetChannel leave "a" as
                // 4 | 16 = 20.
                m_Data.Set("a", m_Data.QueryInt("a") | flag);
                return this;
            }

            /// <summary>
            /// 保持发送时间: 时效从发送时间起算, 否则从角色同步到邮件时起算
            /// </summary>
            public Everyone KeepSendTime()
            {
                return AddAttrib(Attrib.Duration);
            }

            /// <summary>
            /// 只发给发送时间之前创建的角色
            /// </summary>
            public Everyone CheckRoleCreated()
            {
                return AddAttrib(Attrib.CreateTime);
            }

            public Everyone SetVipLevel(int level)
            {
                // A second call replaces the stored level, and ORing the same flag again changes
                // nothing.
                m_Data.Set("vip", level);
                return AddAttrib(Attrib.VipLevel);
            }

            public Everyone SetRoleLevel(int level)
            {
                m_Data.Set("lv", level);
                return AddAttrib(Attrib.RoleLevel);
            }

            public Everyone SetChannel(int channel)
            {
                m_Data.Set("chn", channel);
                return AddAttrib(Attrib.Channel);
            }
        }
    }
}
