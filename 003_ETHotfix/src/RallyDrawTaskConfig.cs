/*
 * Defines the theme task table: a category on ThemeTaskConfigCategory and a row on
 * ThemeTaskConfig. Group, TaskId and Cond override the theme task base, so shared task code reads
 * them from this row. Three BonusId/BonusNum pairs are added here. Each getter calls Initialize,
 * which loads all nine integer columns on the first read.
 */
namespace ETHotfix
{
    using ETModel;
    using Fix64 = global::Fix64;
    
    #pragma warning disable 1591, 0108, 0114
    
	[Config(-1073741568)]
	public partial class RallyDrawTaskConfigCategory : ThemeTaskConfigCategory
	{
		/// <summary>
		/// Stays null until EndInit runs on this category.
		/// </summary>
		public static RallyDrawTaskConfigCategory Instance;

		public override void EndInit()
		{
			// The base EndInit completes before Instance is assigned.
			base.EndInit();
            Instance = this;
        }
        
        public override System.Type ConfigType { get { return typeof(RallyDrawTaskConfig); } }

        public override string ConfigFile { get { return "Theme/RallyDrawTaskConfig"; } }
    }

	public partial class RallyDrawTaskConfig : ThemeTaskConfig
	{
        protected int m_Group;
        protected int m_TaskId;
        /// <summary>
        /// Cond is an int here, whereas the power chip row stores a column of the same name as a
        /// string.
        /// </summary>
        protected int m_Cond;
        /// <summary>
        /// These are three id/count bonus pairs, with no ItemType column for them.
        /// </summary>
        protected int m_BonusId1;
        protected int m_BonusNum1;
        protected int m_BonusId2;
        protected int m_BonusNum2;
        protected int m_BonusId3;
        protected int m_BonusNum3;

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

        public override int TaskId
        {
            get
            {
                Initialize();
                return m_TaskId;
            }
            protected set
            {
                m_TaskId = value;
            }
        }

        /// <summary>
        /// This is an override, so reading Cond through a ThemeTaskConfig reference still loads
        /// this row first.
        /// </summary>
        public override int Cond
        {
            get
            {
                Initialize();
                return m_Cond;
            }
            protected set
            {
                m_Cond = value;
            }
        }

        /// <summary>
        /// Not an override; the bonus pairs are visible only through a RallyDrawTaskConfig
        /// reference.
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

		/// <summary>
		/// The row has bonus pairs, so the flag is true.
		/// </summary>
		public RallyDrawTaskConfig() 
		{
            m_HasBonus = true;
        }

        /// <summary>
        /// Skips loading and returns false if m_Initialized is already set. Otherwise it fills
        /// Group, TaskId, Cond and the three pairs in field order, then returns the base result.
        /// </summary>
        public override bool Initialize()
        {
            if (m_Initialized)
            {
                return false;
            }

            this.Group = base.QueryInt("Group");
            this.TaskId = base.QueryInt("TaskId");
            this.Cond = base.QueryInt("Cond");
            this.BonusId1 = base.QueryInt("BonusId1");
            this.BonusNum1 = base.QueryInt("BonusNum1");
            this.BonusId2 = base.QueryInt("BonusId2");
            this.BonusNum2 = base.QueryInt("BonusNum2");
            this.BonusId3 = base.QueryInt("BonusId3");
            this.BonusNum3 = base.QueryInt("BonusNum3");

            return base.Initialize();
        }
	}
}
