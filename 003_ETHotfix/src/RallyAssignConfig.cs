/*
 * Defines a theme assignment category and row, built on ThemeAssignConfigCategory and
 * ThemeAssignConfig. All five row properties override the theme base. Code working with a
 * ThemeAssignConfig therefore sees this table's Group, Type, ItemId and both output arrays, which
 * Initialize loads on first access.
 */
namespace ETHotfix
{
    using ETModel;
    using Fix64 = global::Fix64;
    
    #pragma warning disable 1591, 0108, 0114
    
	[Config(-1073741568)]
	public partial class RallyAssignConfigCategory : ThemeAssignConfigCategory
	{
		/// <summary>
		/// Set by EndInit after the base step; null before that.
		/// </summary>
		public static RallyAssignConfigCategory Instance;

		public override void EndInit()
		{
			base.EndInit();
            Instance = this;
        }
        
        public override System.Type ConfigType { get { return typeof(RallyAssignConfig); } }

        public override string ConfigFile { get { return "Theme/RallyAssignConfig"; } }
    }

	public partial class RallyAssignConfig : ThemeAssignConfig
	{
        protected int m_Group;
        protected int m_Type;
        protected int m_ItemId;
        /// <summary>
        /// Output and Output2 are separate columns with different element types. Nothing in this
        /// class ties their lengths together.
        /// </summary>
        protected int[] m_Output;
        /// <summary>
        /// Fix64 here is the global Fix64 type brought in by the using alias. Its values come from
        /// QueryFix64ArrayS rather than a float query.
        /// </summary>
        protected Fix64[] m_Output2;

        /// <summary>
        /// This is an override, so reading Group through a ThemeAssignConfig reference still runs
        /// this row's Initialize.
        /// </summary>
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

        public override int Type
        {
            get
            {
                Initialize();
                return m_Type;
            }
            protected set
            {
                m_Type = value;
            }
        }

        public override int ItemId
        {
            get
            {
                Initialize();
                return m_ItemId;
            }
            protected set
            {
                m_ItemId = value;
            }
        }

        public override int[] Output
        {
            get
            {
                Initialize();
                return m_Output;
            }
            protected set
            {
                m_Output = value;
            }
        }

        public override Fix64[] Output2
        {
            get
            {
                Initialize();
                return m_Output2;
            }
            protected set
            {
                m_Output2 = value;
            }
        }

		/// <summary>
		/// This row has no bonus columns, so the base flag stays false.
		/// </summary>
		public RallyAssignConfig() 
		{
            m_HasBonus = false;
        }

        /// <summary>
        /// Returns false once m_Initialized is set. Otherwise it fills the five fields and returns
        /// base.Initialize's value.
        /// </summary>
        public override bool Initialize()
        {
            if (m_Initialized)
            {
                return false;
            }

            this.Group = base.QueryInt("Group");
            this.Type = base.QueryInt("Type");
            this.ItemId = base.QueryInt("ItemId");
            this.Output = base.QueryIntArrayS("Output");
            this.Output2 = base.QueryFix64ArrayS("Output2");

            return base.Initialize();
        }
	}
}
