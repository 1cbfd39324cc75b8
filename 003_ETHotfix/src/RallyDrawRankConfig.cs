/*
 * Defines a rank-reward category on RankGroupBonusConfigCategory and its row on RankBonusConfig.
 * Group, Max and Min override the rank base, so code holding a RankBonusConfig reads this row's
 * group and its Max/Min pair. The five BonusId/BonusNum pairs exist only on this subclass. The
 * category carries a different Config attribute argument from most others here, and it becomes the
 * static Instance once EndInit ends. Reading any property runs Initialize, which loads all
 * thirteen integer columns.
 */
namespace ETHotfix
{
    using ETModel;
    using Fix64 = global::Fix64;
    
    #pragma warning disable 1591, 0108, 0114
    
	[Config(1073742080)]
	public partial class RallyDrawRankConfigCategory : RankGroupBonusConfigCategory
	{
		/// <summary>
		/// Null until EndInit sets it; afterwards it holds whichever category object last completed
		/// EndInit.
		/// </summary>
		public static RallyDrawRankConfigCategory Instance;

		public override void EndInit()
		{
			// The base EndInit runs before this object is published as Instance.
			base.EndInit();
            Instance = this;
        }
        
        public override System.Type ConfigType { get { return typeof(RallyDrawRankConfig); } }

        public override string ConfigFile { get { return "Theme/RallyDrawRankConfig"; } }
    }

	public partial class RallyDrawRankConfig : RankBonusConfig
	{
        protected int m_Group;
        /// <summary>
        /// Max is declared and loaded before Min. Nothing here checks that Min does not exceed Max.
        /// </summary>
        protected int m_Max;
        protected int m_Min;
        /// <summary>
        /// Each bonus pair is an item id and a count, with no ItemType column, unlike the race
        /// tower tables.
        /// </summary>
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

        public override int Group
        {
            get
            {
                Initialize();
                return m_Group;
            }
            protected set
            {
                m_Group = value;
            }
        }

        /// <summary>
        /// This is an override, so reading Max through a RankBonusConfig reference triggers this
        /// row's Initialize.
        /// </summary>
        public override int Max
        {
            get
            {
                Initialize();
                return m_Max;
            }
            protected set
            {
                m_Max = value;
            }
        }

        public override int Min
        {
            get
            {
                Initialize();
                return m_Min;
            }
            protected set
            {
                m_Min = value;
            }
        }

        /// <summary>
        /// Not an override, so all five bonus pairs are reachable only through a
        /// RallyDrawRankConfig-typed reference.
        /// </summary>
        public int BonusId1
        {
            get
            {
                Initialize();
                return m_BonusId1;
            }
            protected set
            {
                m_BonusId1 = value;
            }
        }

        public int BonusNum1
        {
            get
            {
                Initialize();
                return m_BonusNum1;
            }
            protected set
            {
                m_BonusNum1 = value;
            }
        }

        public int BonusId2
        {
            get
            {
                Initialize();
                return m_BonusId2;
            }
            protected set
            {
                m_BonusId2 = value;
            }
        }

        public int BonusNum2
        {
            get
            {
                Initialize();
                return m_BonusNum2;
            }
            protected set
            {
                m_BonusNum2 = value;
            }
        }

        public int BonusId3
        {
            get
            {
                Initialize();
                return m_BonusId3;
            }
            protected set
            {
                m_BonusId3 = value;
            }
        }

        public int BonusNum3
        {
            get
            {
                Initialize();
                return m_BonusNum3;
            }
            protected set
            {
                m_BonusNum3 = value;
            }
        }

        public int BonusId4
        {
            get
            {
                Initialize();
                return m_BonusId4;
            }
            protected set
            {
                m_BonusId4 = value;
            }
        }

        public int BonusNum4
        {
            get
            {
                Initialize();
                return m_BonusNum4;
            }
            protected set
            {
                m_BonusNum4 = value;
            }
        }

        /// <summary>
        /// The fifth pair is the last one; no other bonus pair fields are declared on this row.
        /// </summary>
        public int BonusId5
        {
            get
            {
                Initialize();
                return m_BonusId5;
            }
            protected set
            {
                m_BonusId5 = value;
            }
        }

        public int BonusNum5
        {
            get
            {
                Initialize();
                return m_BonusNum5;
            }
            protected set
            {
                m_BonusNum5 = value;
            }
        }

		/// <summary>
		/// Sets the bonus flag to true, since the row declares five bonus pairs.
		/// </summary>
		public RallyDrawRankConfig() 
		{
            m_HasBonus = true;
        }

        /// <summary>
        /// Returns false at once when m_Initialized is set. Otherwise it stores all thirteen
        /// columns through the setters and returns base.Initialize's result.
        /// </summary>
        public override bool Initialize()
        {
            if (m_Initialized)
            {
                return false;
            }

            this.Group = base.QueryInt("Group");
            this.Max = base.QueryInt("Max");
            this.Min = base.QueryInt("Min");
            // Each bonus pair is read id first, then count, matching the field order.
            this.BonusId1 = base.QueryInt("BonusId1");
            this.BonusNum1 = base.QueryInt("BonusNum1");
            this.BonusId2 = base.QueryInt("BonusId2");
            this.BonusNum2 = base.QueryInt("BonusNum2");
            this.BonusId3 = base.QueryInt("BonusId3");
            this.BonusNum3 = base.QueryInt("BonusNum3");
            this.BonusId4 = base.QueryInt("BonusId4");
            this.BonusNum4 = base.QueryInt("BonusNum4");
            this.BonusId5 = base.QueryInt("BonusId5");
            this.BonusNum5 = base.QueryInt("BonusNum5");

            // base.Initialize runs only after every column is in place.
            return base.Initialize();
        }
	}
}
