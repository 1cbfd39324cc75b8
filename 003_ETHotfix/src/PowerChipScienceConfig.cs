/*
 * Holds one row of a table whose columns are read by name through the query helpers of its base
 * type and kept in protected fields. Every public getter calls Initialize first, so the first read
 * of any property loads all fifteen columns at once, not only the one asked for. Initialize writes
 * through the protected setters. Those setters only assign and never call Initialize, so loading
 * cannot loop back into itself.
 */
namespace ETHotfix
{
    using ETModel;
    
    #pragma warning disable 1591, 0108, 0114
    
	public partial class PowerChipScienceConfig : IConfig
	{
        /// <summary>
        /// The backing fields are protected, so derived or partial code can read them directly.
        /// Such reads skip Initialize and can see default values (0 or null) before the row has
        /// loaded.
        /// </summary>
        protected int m_Type;
        protected int m_Level;
        protected int m_PreType;
        protected int m_Tree;
        protected string m_Introduce;
        /// <summary>
        /// QueryStringArrayS fills this field. The getter returns this array itself, so a caller
        /// that writes into it changes the stored row for every later reader.
        /// </summary>
        protected string[] m_IntroduceValue;
        protected int m_AttrType;
        protected string m_Attr;
        protected int m_AttrValue;
        protected string m_Cond;
        protected int m_Require;
        protected int m_Item;
        protected int m_CostBrilliant;
        protected int m_CostSecret;
        protected int m_NeedLevel;

        public int Type
        {
            // Reading Type runs Initialize, which fills this field and every other one, so m_Type
            // only holds table data after that call.
            get
            {
                Initialize();
                return m_Type;
            }
            // Setters are protected and do not call Initialize. Initialize can therefore assign
            // through the properties without re-entering the getters.
            protected set
            {
                m_Type = value;
            }
        }

        public int Level
        {
            get
            {
                Initialize();
                return m_Level;
            }
            protected set
            {
                m_Level = value;
            }
        }

        public int PreType
        {
            get
            {
                Initialize();
                return m_PreType;
            }
            protected set
            {
                m_PreType = value;
            }
        }

        public int Tree
        {
            get
            {
                Initialize();
                return m_Tree;
            }
            protected set
            {
                m_Tree = value;
            }
        }

        public string Introduce
        {
            get
            {
                Initialize();
                return m_Introduce;
            }
            protected set
            {
                m_Introduce = value;
            }
        }

        public string[] IntroduceValue
        {
            get
            {
                Initialize();
                return m_IntroduceValue;
            }
            protected set
            {
                m_IntroduceValue = value;
            }
        }

        public int AttrType
        {
            get
            {
                Initialize();
                return m_AttrType;
            }
            protected set
            {
                m_AttrType = value;
            }
        }

        public string Attr
        {
            get
            {
                Initialize();
                return m_Attr;
            }
            protected set
            {
                m_Attr = value;
            }
        }

        public int AttrValue
        {
            get
            {
                Initialize();
                return m_AttrValue;
            }
            protected set
            {
                m_AttrValue = value;
            }
        }

        public string Cond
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

        public int Require
        {
            get
            {
                Initialize();
                return m_Require;
            }
            protected set
            {
                m_Require = value;
            }
        }

        public int Item
        {
            get
            {
                Initialize();
                return m_Item;
            }
            protected set
            {
                m_Item = value;
            }
        }

        public int CostBrilliant
        {
            get
            {
                Initialize();
                return m_CostBrilliant;
            }
            protected set
            {
                m_CostBrilliant = value;
            }
        }

        public int CostSecret
        {
            get
            {
                Initialize();
                return m_CostSecret;
            }
            protected set
            {
                m_CostSecret = value;
            }
        }

        public int NeedLevel
        {
            get
            {
                Initialize();
                return m_NeedLevel;
            }
            protected set
            {
                m_NeedLevel = value;
            }
        }

		/// <summary>
		/// Sets the base bonus flag to false. This row declares none of the BonusType, BonusId or
		/// BonusNum fields found in the rows that set the flag to true.
		/// </summary>
		public PowerChipScienceConfig() 
		{
            m_HasBonus = false;
        }

        /// <summary>
        /// Returns false and does nothing once m_Initialized is set. Otherwise it copies each named
        /// column into its field and returns whatever base.Initialize returns.
        /// </summary>
        public override bool Initialize()
        {
            if (m_Initialized)
            {
                return false;
            }

            this.Type = base.QueryInt("Type");
            this.Level = base.QueryInt("Level");
            this.PreType = base.QueryInt("PreType");
            this.Tree = base.QueryInt("Tree");
            this.Introduce = base.QueryString("Introduce");
            // IntroduceValue is the only array column, and it goes through the string-array query.
            // Introduce and IntroduceValue are text columns that are parsed differently.
            this.IntroduceValue = base.QueryStringArrayS("IntroduceValue");
            this.AttrType = base.QueryInt("AttrType");
            this.Attr = base.QueryString("Attr");
            this.AttrValue = base.QueryInt("AttrValue");
            this.Cond = base.QueryString("Cond");
            this.Require = base.QueryInt("Require");
            this.Item = base.QueryInt("Item");
            this.CostBrilliant = base.QueryInt("CostBrilliant");
            this.CostSecret = base.QueryInt("CostSecret");
            this.NeedLevel = base.QueryInt("NeedLevel");

            // The base call runs last, so all columns are already stored when it runs. This method
            // never sets m_Initialized itself, so stopping repeat loads depends on that call.
            return base.Initialize();
        }
	}
}
