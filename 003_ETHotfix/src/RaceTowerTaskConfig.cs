/*
 * Holds a category and a row type with the same column set as the race tower schedule table. Each
 * row has an integer NeedValue followed by two bonus slots, each an ItemType, a count and an id.
 * The category stores itself in a static Instance at the end of EndInit. Each row defers all reads
 * until a getter calls Initialize.
 */
namespace ETHotfix
{
    using ETModel;
    using Fix64 = global::Fix64;
    
    #pragma warning disable 1591, 0108, 0114
    
	[Config(-1073741568)]
	public partial class RaceTowerTaskConfigCategory : ACategory<RaceTowerTaskConfig>
	{
		/// <summary>
		/// Null by default; assigned only when EndInit finishes.
		/// </summary>
		public static RaceTowerTaskConfigCategory Instance;

		public override void EndInit()
		{
			// The base step must return before Instance is set.
			base.EndInit();
            Instance = this;
        }
        
        public override System.Type ConfigType { get { return typeof(RaceTowerTaskConfig); } }

        /// <summary>
        /// The data name has no folder prefix.
        /// </summary>
        public override string ConfigFile { get { return "RaceTowerTaskConfig"; } }
    }

	public partial class RaceTowerTaskConfig : IConfig
	{
        protected int m_NeedValue;
        /// <summary>
        /// Enum-typed and loaded with QueryEnum&lt;ItemType&gt;, while BonusNum and BonusId are
        /// ints.
        /// </summary>
        protected ItemType m_BonusType1;
        protected int m_BonusNum1;
        protected int m_BonusId1;
        protected ItemType m_BonusType2;
        protected int m_BonusNum2;
        protected int m_BonusId2;

        /// <summary>
        /// Like every getter here, this one loads the whole row on first use, not only NeedValue.
        /// </summary>
        public int NeedValue
        {
            get
            {
                Initialize();
                return m_NeedValue;
            }
            protected set
            {
                m_NeedValue = value;
            }
        }

        public ItemType BonusType1
        {
            get
            {
                Initialize();
                return m_BonusType1;
            }
            protected set
            {
                m_BonusType1 = value;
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

        public ItemType BonusType2
        {
            get
            {
                Initialize();
                return m_BonusType2;
            }
            protected set
            {
                m_BonusType2 = value;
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

		/// <summary>
		/// The bonus flag is true because this row carries the two bonus slots.
		/// </summary>
		public RaceTowerTaskConfig() 
		{
            m_HasBonus = true;
        }

        /// <summary>
        /// Once m_Initialized has been set, second and later calls return false without querying.
        /// </summary>
        public override bool Initialize()
        {
            if (m_Initialized)
            {
                return false;
            }

            // Columns load in declaration order: NeedValue, then slot 1, then slot 2.
            this.NeedValue = base.QueryInt("NeedValue");
            this.BonusType1 = base.QueryEnum<ItemType>("BonusType1");
            this.BonusNum1 = base.QueryInt("BonusNum1");
            this.BonusId1 = base.QueryInt("BonusId1");
            this.BonusType2 = base.QueryEnum<ItemType>("BonusType2");
            this.BonusNum2 = base.QueryInt("BonusNum2");
            this.BonusId2 = base.QueryInt("BonusId2");

            return base.Initialize();
        }
	}
}
