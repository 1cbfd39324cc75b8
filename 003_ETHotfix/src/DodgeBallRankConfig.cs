/*
 * Describes dodge-ball rank rows and the category that loads them from Theme/DodgeBallRankConfig.
 * The category extends RankGroupBonusConfigCategory, while each row extends RankBonusConfig and
 * overrides Group, Max and Min with lazy getters. It also adds five bonus id and count pairs. The
 * first read of any property runs Initialize, which stores all thirteen columns and then calls the
 * base Initialize. Instance is assigned only after base.EndInit returns.
 */
using ETModel;

namespace ETHotfix
{
    [Config(1073742080)]
    public class DodgeBallRankConfigCategory : RankGroupBonusConfigCategory
    {
        /// <summary>
        /// Null until EndInit has run. It then refers to the category whose EndInit ran last.
        /// </summary>
        public static DodgeBallRankConfigCategory Instance;
        public override System.Type ConfigType => typeof(DodgeBallRankConfig);
        public override string ConfigFile => "Theme/DodgeBallRankConfig";

        public override void EndInit()
        {
            base.EndInit();
            Instance = this;
        }
    }

    public class DodgeBallRankConfig : RankBonusConfig
    {
        /// <summary>
        /// Group is read before Max and Min and is exposed as an override, so it is reachable
        /// through the base rank-bonus type as well.
        /// </summary>
        protected int m_Group;
        protected int m_Max;
        protected int m_Min;
        protected int m_BonusId1;
        protected int m_BonusNum1;
        protected int m_BonusId2;
        protected int m_BonusNum2;
        protected int m_BonusId3;
        protected int m_BonusNum3;
        protected int m_BonusId4;
        protected int m_BonusNum4;
        protected int m_BonusId5;
        protected int m_BonusNum5;

        /// <summary>
        /// Every getter, override or not, calls Initialize first, so reading Group alone still
        /// loads all five bonus pairs.
        /// </summary>
        public override int Group { get { Initialize(); return m_Group; } protected set => m_Group = value; }
        public override int Max { get { Initialize(); return m_Max; } protected set => m_Max = value; }
        public override int Min { get { Initialize(); return m_Min; } protected set => m_Min = value; }
        public int BonusId1 { get { Initialize(); return m_BonusId1; } protected set => m_BonusId1 = value; }
        public int BonusNum1 { get { Initialize(); return m_BonusNum1; } protected set => m_BonusNum1 = value; }
        public int BonusId2 { get { Initialize(); return m_BonusId2; } protected set => m_BonusId2 = value; }
        public int BonusNum2 { get { Initialize(); return m_BonusNum2; } protected set => m_BonusNum2 = value; }
        public int BonusId3 { get { Initialize(); return m_BonusId3; } protected set => m_BonusId3 = value; }
        public int BonusNum3 { get { Initialize(); return m_BonusNum3; } protected set => m_BonusNum3 = value; }
        public int BonusId4 { get { Initialize(); return m_BonusId4; } protected set => m_BonusId4 = value; }
        public int BonusNum4 { get { Initialize(); return m_BonusNum4; } protected set => m_BonusNum4 = value; }
        public int BonusId5 { get { Initialize(); return m_BonusId5; } protected set => m_BonusId5 = value; }
        public int BonusNum5 { get { Initialize(); return m_BonusNum5; } protected set => m_BonusNum5 = value; }

        /// <summary>
        /// Flags the row as carrying bonus data before the first load.
        /// </summary>
        public DodgeBallRankConfig() { m_HasBonus = true; }
        public override bool Initialize()
        {
            // Once the row counts as loaded, this returns false and skips all thirteen reads.
            if (m_Initialized)
                return false;
            Group = QueryInt("Group");
            Max = QueryInt("Max");
            Min = QueryInt("Min");
            // The bonus pairs are read in slot order, id before count, from BonusId1 up to
            // BonusNum5.
            BonusId1 = QueryInt("BonusId1");
            BonusNum1 = QueryInt("BonusNum1");
            BonusId2 = QueryInt("BonusId2");
            BonusNum2 = QueryInt("BonusNum2");
            BonusId3 = QueryInt("BonusId3");
            BonusNum3 = QueryInt("BonusNum3");
            BonusId4 = QueryInt("BonusId4");
            BonusNum4 = QueryInt("BonusNum4");
            BonusId5 = QueryInt("BonusId5");
            BonusNum5 = QueryInt("BonusNum5");
            // Called only on the first effective load, after every column has been stored.
            return base.Initialize();
        }
    }
}
