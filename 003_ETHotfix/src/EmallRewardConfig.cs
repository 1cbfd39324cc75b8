/*
 * One mail-reward row whose public getters each call Initialize first, so columns are read from
 * the raw row on first access rather than at construction. Initialize copies the gift id, disable
 * flag, texts and three bonus id/count pairs into backing fields. The constructor sets m_HasBonus,
 * and BuildBonus exports the base class's m_BonusList into Attach. Send mails Title, Content and
 * that attachment to a single recipient.
 */
using ETModel;

namespace ETHotfix
{
    public class EmallRewardConfig : IConfig
    {
        /// <summary>
        /// Stays null when the bonus list is empty, so Send then attaches null.
        /// </summary>
        protected DData[] Attach;

        protected string m_GiftId;
        public string GiftId
        {
            // Every getter calls Initialize first; once m_Initialized is true, that call returns
            // at once.
            get
            {
                Initialize();
                return m_GiftId;
            }
            // Setters write the field directly without calling Initialize, which lets Initialize
            // assign through them without recursing.
            protected set { m_GiftId = value; }
        }
        protected bool m_Disable;
        public bool Disable
        {
            get
            {
                Initialize();
                return m_Disable;
            }
            protected set { m_Disable = value; }
        }
        protected string m_Name;
        public string Name
        {
            get
            {
                Initialize();
                return m_Name;
            }
            protected set { m_Name = value; }
        }
        protected string m_Title;
        public string Title
        {
            get
            {
                Initialize();
                return m_Title;
            }
            protected set { m_Title = value; }
        }
        protected string m_Content;
        public string Content
        {
            get
            {
                Initialize();
                return m_Content;
            }
            protected set { m_Content = value; }
        }
        protected int m_BonusId1;
        public int BonusId1
        {
            get
            {
                Initialize();
                return m_BonusId1;
            }
            protected set { m_BonusId1 = value; }
        }
        protected int m_BonusNum1;
        public int BonusNum1
        {
            get
            {
                Initialize();
                return m_BonusNum1;
            }
            protected set { m_BonusNum1 = value; }
        }
        protected int m_BonusId2;
        public int BonusId2
        {
            get
            {
                Initialize();
                return m_BonusId2;
            }
            protected set { m_BonusId2 = value; }
        }
        protected int m_BonusNum2;
        public int BonusNum2
        {
            get
            {
                Initialize();
                return m_BonusNum2;
            }
            protected set { m_BonusNum2 = value; }
        }
        protected int m_BonusId3;
        public int BonusId3
        {
            get
            {
                Initialize();
                return m_BonusId3;
            }
            protected set { m_BonusId3 = value; }
        }
        protected int m_BonusNum3;
        public int BonusNum3
        {
            get
            {
                Initialize();
                return m_BonusNum3;
            }
            protected set { m_BonusNum3 = value; }
        }

        public EmallRewardConfig()
        {
            m_HasBonus = true;
        }

        protected override void BuildBonus()
        {
            base.BuildBonus();

            // An empty list leaves Attach unchanged rather than exporting an empty array.
            if (m_BonusList.Count > 0)
            {
                Attach = BonusInfo.Export(m_BonusList);
            }
        }

        /// <summary>
        /// Returns false without re-reading once m_Initialized is true. Otherwise it reads every
        /// column and returns the base Initialize result.
        /// </summary>
        public override bool Initialize()
        {
            if (m_Initialized)
                return false;
            GiftId = QueryString("GiftId");
            Disable = QueryBoolean("Disable");
            Name = QueryString("Name");
            Title = QueryString("Title");
            Content = QueryString("Content");
            BonusId1 = QueryInt("BonusId1");
            BonusNum1 = QueryInt("BonusNum1");
            BonusId2 = QueryInt("BonusId2");
            BonusNum2 = QueryInt("BonusNum2");
            BonusId3 = QueryInt("BonusId3");
            BonusNum3 = QueryInt("BonusNum3");
            return base.Initialize();
        }

        public void Send(string guid)
        {
            // Builds a personal mail with a null third argument, attaches Attach tagged with
            // GiftId, and posts it to the recipient guid.
            MailComponentSystem.Post(Mail.Personal.Create(Title, Content, null).SetAttach(Attach, GiftId), guid);
        }
    }
}
