/*
 * Describes one feature card row: its rights, period, mail text, two fixed bonus id and count
 * pairs, and a bonus list exported to DData records. The constants pair each card kind number with
 * a deadline key, 1 with fcd1 through 7 with fcd7. Getters load every column on first use through
 * Initialize. The constructor turns on m_HasBonus so that BuildBonus also exports the bonus list.
 */
using ETModel;

namespace ETHotfix
{
    public class FeatureCardConfig : IConfig
    {
        protected int[] m_Rights;

        protected int m_RightShow;

        protected int m_Period;

        protected string m_MailTitle;

        protected string m_MailContent;

        /// <summary>
        /// Each of the two fixed bonus slots is an item id with its count. They are read as plain
        /// ints and kept apart from the exported bonus list.
        /// </summary>
        protected int m_BonusId1;

        protected int m_BonusNum1;

        protected int m_BonusId2;

        protected int m_BonusNum2;

        protected int m_AdventTime;

        protected ETModel.DData[] m_BonusDatas;

        public const int RaceDrawCard = 1;

        public const int ExploreCard = 2;

        public const int ShapeCard = 3;

        public const int ArtifactCard = 4;

        public const int RewardBoardCard = 5;

        public const int FantasyCard = 6;

        public const int HeroSpiritCard = 7;

        public const string DeadlineRaceDraw = "fcd1";

        public const string DeadlineExplore = "fcd2";

        public const string DeadlineShape = "fcd3";

        public const string DeadlineArtifact = "fcd4";

        public const string DeadlineRewardBoard = "fcd5";

        public const string DeadlineFantasy = "fcd6";

        public const string DeadlineHeroSpirit = "fcd7";

        protected string m_DeadLine;

        protected string m_Name;

        protected string m_Icon;

        /// <summary>
        /// True only when m_BonusList exists and has entries. A null list makes the lifted
        /// comparison false rather than throwing.
        /// </summary>
        public bool HasDailyBonus
        {
            get { return m_BonusList?.Count > 0; }
        }

        /// <summary>
        /// Runs the base bonus build first. Then, because the constructor sets m_HasBonus, it
        /// converts m_BonusList into the DData array that GetBonusList returns.
        /// </summary>
        protected override void BuildBonus()
        {
            base.BuildBonus();
            if (m_HasBonus)
                m_BonusDatas = BonusInfo.Export(m_BonusList);
        }

        /// <summary>
        /// Calls Initialize so the row is loaded before the array is returned. The array stays null
        /// until BuildBonus has exported it.
        /// </summary>
        public ETModel.DData[] GetBonusList()
        {
            Initialize();
            return m_BonusDatas;
        }

        public string DeadLine
        {
            get { Initialize(); return m_DeadLine; }
            protected set { m_DeadLine = value; }
        }

        public string Name
        {
            get { Initialize(); return m_Name; }
            protected set { m_Name = value; }
        }

        public string Icon
        {
            get { Initialize(); return m_Icon; }
            protected set { m_Icon = value; }
        }

        public int RightShow
        {
            get { Initialize(); return m_RightShow; }
            protected set { m_RightShow = value; }
        }

        public int[] Rights
        {
            get { Initialize(); return m_Rights; }
            protected set { m_Rights = value; }
        }

        public int Period
        {
            get { Initialize(); return m_Period; }
            protected set { m_Period = value; }
        }

        public string MailTitle
        {
            get { Initialize(); return m_MailTitle; }
            protected set { m_MailTitle = value; }
        }

        public string MailContent
        {
            get { Initialize(); return m_MailContent; }
            protected set { m_MailContent = value; }
        }

        public int BonusId1
        {
            get { Initialize(); return m_BonusId1; }
            protected set { m_BonusId1 = value; }
        }

        public int BonusNum1
        {
            get { Initialize(); return m_BonusNum1; }
            protected set { m_BonusNum1 = value; }
        }

        public int BonusId2
        {
            get { Initialize(); return m_BonusId2; }
            protected set { m_BonusId2 = value; }
        }

        public int BonusNum2
        {
            get { Initialize(); return m_BonusNum2; }
            protected set { m_BonusNum2 = value; }
        }

        public int AdventTime
        {
            get { Initialize(); return m_AdventTime; }
            protected set { m_AdventTime = value; }
        }

        public FeatureCardConfig()
        {
            m_HasBonus = true;
        }

        /// <summary>
        /// Fills every column in one pass on the first call; later calls return false at the guard.
        /// </summary>
        public override bool Initialize()
        {
            if (m_Initialized)
            {
                return false;
            }
            DeadLine = QueryString("DeadLine");
            Name = QueryString("Name");
            Icon = QueryString("Icon");
            RightShow = QueryInt("RightShow");
            Rights = QueryIntArrayS("Rights");
            Period = QueryInt("Period");
            MailTitle = QueryString("MailTitle");
            MailContent = QueryString("MailContent");
            BonusId1 = QueryInt("BonusId1");
            BonusNum1 = QueryInt("BonusNum1");
            BonusId2 = QueryInt("BonusId2");
            BonusNum2 = QueryInt("BonusNum2");
            AdventTime = QueryInt("AdventTime");
            return base.Initialize();
        }
    }
}
