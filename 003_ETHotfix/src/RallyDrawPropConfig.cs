/*
 * Provides the draw-prop table for a theme, with a category on ThemeDrawPropConfigCategory and a
 * row on ThemeDrawPropConfig. All seven row properties override the theme base. Generic draw code
 * therefore reads Group, ItemId, Num, Weight, Prop and the two flags from this row. The first
 * getter call loads all seven columns at once.
 */
namespace ETHotfix
{
    using ETModel;
    using Fix64 = global::Fix64;
    
    #pragma warning disable 1591, 0108, 0114
    
	[Config(-1073741568)]
	public partial class RallyDrawPropConfigCategory : ThemeDrawPropConfigCategory
	{
		/// <summary>
		/// Null until EndInit has run on this category.
		/// </summary>
		public static RallyDrawPropConfigCategory Instance;

		public override void EndInit()
		{
			// Instance is assigned only after base.EndInit returns.
			base.EndInit();
            Instance = this;
        }
        
        public override System.Type ConfigType { get { return typeof(RallyDrawPropConfig); } }

        public override string ConfigFile { get { return "Theme/RallyDrawPropConfig"; } }
    }

	public partial class RallyDrawPropConfig : ThemeDrawPropConfig
	{
        protected int m_Group;
        protected int m_ItemId;
        protected int m_Num;
        protected int m_Weight;
        /// <summary>
        /// Prop is a float read by QueryFloat, while Weight is an int. They are separate columns,
        /// and neither is derived from the other here.
        /// </summary>
        protected float m_Prop;
        /// <summary>
        /// IsShow and IsBroadcast are both boolean columns read through QueryBoolean.
        /// </summary>
        protected bool m_IsShow;
        protected bool m_IsBroadcast;

        /// <summary>
        /// This is an override, so a ThemeDrawPropConfig reference that reads Group still goes
        /// through this row's Initialize.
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

        public override int Num
        {
            get
            {
                Initialize();
                return m_Num;
            }
            protected set
            {
                m_Num = value;
            }
        }

        public override int Weight
        {
            get
            {
                Initialize();
                return m_Weight;
            }
            protected set
            {
                m_Weight = value;
            }
        }

        public override float Prop
        {
            get
            {
                Initialize();
                return m_Prop;
            }
            protected set
            {
                m_Prop = value;
            }
        }

        public override bool IsShow
        {
            get
            {
                Initialize();
                return m_IsShow;
            }
            protected set
            {
                m_IsShow = value;
            }
        }

        public override bool IsBroadcast
        {
            get
            {
                Initialize();
                return m_IsBroadcast;
            }
            protected set
            {
                m_IsBroadcast = value;
            }
        }

		/// <summary>
		/// This row type has no bonus slots, so the flag is false.
		/// </summary>
		public RallyDrawPropConfig() 
		{
            m_HasBonus = false;
        }

        /// <summary>
        /// Returns false at once once m_Initialized is set. Otherwise it fills the seven fields and
        /// then returns base.Initialize's value.
        /// </summary>
        public override bool Initialize()
        {
            if (m_Initialized)
            {
                return false;
            }

            this.Group = base.QueryInt("Group");
            this.ItemId = base.QueryInt("ItemId");
            this.Num = base.QueryInt("Num");
            this.Weight = base.QueryInt("Weight");
            this.Prop = base.QueryFloat("Prop");
            this.IsShow = base.QueryBoolean("IsShow");
            this.IsBroadcast = base.QueryBoolean("IsBroadcast");

            return base.Initialize();
        }
	}
}
