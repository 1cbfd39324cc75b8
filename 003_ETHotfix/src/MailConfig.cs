/*
 * Holds one mail template row read from config and turns it into mail data sent to everyone. Each
 * public property getter calls Initialize first. On its first run Initialize reads every column
 * through QueryString, QueryInt and QueryBoolean, then defers to the base Initialize; later calls
 * return false without reading again. BuildBonus exports the base bonus list into Attach when that
 * list is non-empty. Export then assembles the mail from the loaded fields.
 */
using ETModel;

namespace ETHotfix
{
    public class MailConfig : IConfig
    {
        /// <summary>
        /// Stays null when the bonus list is empty, and Export treats null as no attachment.
        /// </summary>
        protected DData[] Attach;
        protected string m_Title;
        protected string m_Content;
        protected string m_From;
        protected int m_UnlockType;
        protected int m_UnlockValue;
        protected bool m_KeepSendTime;
        protected bool m_RoleCreated;
        protected int m_RoleLevel;
        protected int m_VipLevel;
        protected string m_BonusFrom;
        protected int m_BonusId1;
        protected int m_BonusNum1;
        protected int m_BonusId2;
        protected int m_BonusNum2;
        protected int m_BonusId3;
        protected int m_BonusNum3;
        protected int m_BonusId4;
        protected int m_BonusNum4;

        /// <summary>
        /// Runs the base build first, then reads m_BonusList; an empty list leaves Attach
        /// unchanged.
        /// </summary>
        protected override void BuildBonus()
        {
            base.BuildBonus();
            if (m_BonusList.Count > 0)
            {
                Attach = BonusInfo.Export(m_BonusList);
            }
        }

        public DData Export()
        {
            // Reading Title runs Initialize before Attach or any other field is checked below.
            var mail = Mail.Everyone.Create(Title, Content, From);
            // Every mail gets type 9 and the current game time as its send time; KeepSendTime
            // below is applied after this.
            mail.SetType(9).SetSendTime(DateMgr.Game.Now);
            if (Attach != null)
            {
                var bonusFrom = BonusFrom;
                // A null or empty BonusFrom falls back to a fixed sender name, so an attachment
                // always carries a source.
                if (string.IsNullOrEmpty(bonusFrom))
                {
                    bonusFrom = "管理员";
                }
                mail.SetAttach(Attach, bonusFrom);
            }
            if (KeepSendTime)
            {
                mail.KeepSendTime();
            }
            if (RoleCreated)
            {
                mail.CheckRoleCreated();
            }
            // Zero or negative levels set no limit. For example, a row with VipLevel 0 and
            // RoleLevel 30 calls only SetRoleLevel(30).
            if (VipLevel > 0)
            {
                mail.SetVipLevel(VipLevel);
            }
            if (RoleLevel > 0)
            {
                mail.SetRoleLevel(RoleLevel);
            }
            return mail.Export();
        }
        /// <summary>
        /// Getters load the row on first access. Setters are protected and write the field without
        /// triggering Initialize, which is how Initialize fills the fields.
        /// </summary>
        public string Title { get { Initialize(); return m_Title; } protected set => m_Title = value; }
        public string Content { get { Initialize(); return m_Content; } protected set => m_Content = value; }
        public string From { get { Initialize(); return m_From; } protected set => m_From = value; }
        public int UnlockType { get { Initialize(); return m_UnlockType; } protected set => m_UnlockType = value; }
        public int UnlockValue { get { Initialize(); return m_UnlockValue; } protected set => m_UnlockValue = value; }
        public bool KeepSendTime { get { Initialize(); return m_KeepSendTime; } protected set => m_KeepSendTime = value; }
        public bool RoleCreated { get { Initialize(); return m_RoleCreated; } protected set => m_RoleCreated = value; }
        public int RoleLevel { get { Initialize(); return m_RoleLevel; } protected set => m_RoleLevel = value; }
        public int VipLevel { get { Initialize(); return m_VipLevel; } protected set => m_VipLevel = value; }
        public string BonusFrom { get { Initialize(); return m_BonusFrom; } protected set => m_BonusFrom = value; }
        public int BonusId1 { get { Initialize(); return m_BonusId1; } protected set => m_BonusId1 = value; }
        public int BonusNum1 { get { Initialize(); return m_BonusNum1; } protected set => m_BonusNum1 = value; }
        public int BonusId2 { get { Initialize(); return m_BonusId2; } protected set => m_BonusId2 = value; }
        public int BonusNum2 { get { Initialize(); return m_BonusNum2; } protected set => m_BonusNum2 = value; }
        public int BonusId3 { get { Initialize(); return m_BonusId3; } protected set => m_BonusId3 = value; }
        public int BonusNum3 { get { Initialize(); return m_BonusNum3; } protected set => m_BonusNum3 = value; }
        public int BonusId4 { get { Initialize(); return m_BonusId4; } protected set => m_BonusId4 = value; }
        public int BonusNum4 { get { Initialize(); return m_BonusNum4; } protected set => m_BonusNum4 = value; }

        public MailConfig()
        {
            m_HasBonus = true;
        }

        /// <summary>
        /// Returns false without reading when already initialized. Otherwise it loads every column
        /// and returns whatever the base Initialize returns.
        /// </summary>
        public override bool Initialize()
        {
            if (m_Initialized)
            {
                return false;
            }
            Title = QueryString("Title");
            Content = QueryString("Content");
            From = QueryString("From");
            UnlockType = QueryInt("UnlockType");
            UnlockValue = QueryInt("UnlockValue");
            KeepSendTime = QueryBoolean("KeepSendTime");
            RoleCreated = QueryBoolean("RoleCreated");
            RoleLevel = QueryInt("RoleLevel");
            VipLevel = QueryInt("VipLevel");
            BonusFrom = QueryString("BonusFrom");
            BonusId1 = QueryInt("BonusId1");
            BonusNum1 = QueryInt("BonusNum1");
            BonusId2 = QueryInt("BonusId2");
            BonusNum2 = QueryInt("BonusNum2");
            BonusId3 = QueryInt("BonusId3");
            BonusNum3 = QueryInt("BonusNum3");
            BonusId4 = QueryInt("BonusId4");
            BonusNum4 = QueryInt("BonusNum4");

            return base.Initialize();
        }
    }
}
