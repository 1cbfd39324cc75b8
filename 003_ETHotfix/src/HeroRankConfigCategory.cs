/*
 * Registers the client-only category that loads HeroRankConfig rows and publishes itself as
 * Instance after EndInit, and defines the row type. Each row holds an open day plus an explore
 * unit and a pvp unit, each with its own popularity bonus. Getters call Initialize, which reads
 * all five values on its first use and returns false after that.
 */
using ETModel;


namespace ETHotfix
{
	[Config((int)(AppType.ClientH))]
	public partial class HeroRankConfigCategory: ACategory<HeroRankConfig>
	{
        public override System.Type ConfigType { get { return typeof(HeroRankConfig); } }
        public override string ConfigFile { get { return "HeroRankConfig"; } }
        /// <summary>
        /// Assigned in EndInit once the base has loaded the rows.
        /// </summary>
        public static HeroRankConfigCategory Instance ;
        public override void EndInit()
        {
            base.EndInit();
            Instance = this;
        }
    }


	public partial class HeroRankConfig: IConfig
	{
    }

	public partial class HeroRankConfig
	{
			/// <summary>
			/// 开服第几天
			/// </summary>
			public int OpenDay
    	{ 
    		get
    		{
    			Initialize();
    			return m_OpenDay;
    		}
			protected set { this.m_OpenDay = value; }
		} 

			/// <summary>
			/// 探索玩家
			/// </summary>
			public int ExploreUnitId
    	{ 
    		get
    		{
    			Initialize();
    			return m_ExploreUnitId;
    		}
			protected set { this.m_ExploreUnitId = value; }
		} 

			/// <summary>
			/// 人气加成
			/// </summary>
			public int ExploreHot
    	{ 
    		get
    		{
    			Initialize();
    			return m_ExploreHot;
    		}
			protected set { this.m_ExploreHot = value; }
		} 

			/// <summary>
			/// 对决玩家
			/// </summary>
			public int PvpUnitId
    	{ 
    		get
    		{
    			Initialize();
    			return m_PvpUnitId;
    		}
			protected set { this.m_PvpUnitId = value; }
		} 

			/// <summary>
			/// 人气加成
			/// </summary>
			public int PvpHot
    	{ 
    		get
    		{
    			Initialize();
    			return m_PvpHot;
    		}
			protected set { this.m_PvpHot = value; }
		} 
		protected int m_OpenDay ; 
		protected int m_ExploreUnitId ; 
		protected int m_ExploreHot ; 
		protected int m_PvpUnitId ; 
		protected int m_PvpHot ; 
public HeroRankConfig()
{
    // Rows of this type are marked as carrying no bonus.
    m_HasBonus = false;
}
		/// <summary>
		/// The fields are assigned through setters because calling a getter here, before the base
		/// call, would call Initialize again.
		/// </summary>
		public override bool Initialize()
		{
            if(m_Initialized)
            {
                return false;
            }
            this.OpenDay = this.QueryInt("OpenDay");
            this.ExploreUnitId = this.QueryInt("ExploreUnitId");
            this.ExploreHot = this.QueryInt("ExploreHot");
            this.PvpUnitId = this.QueryInt("PvpUnitId");
            this.PvpHot = this.QueryInt("PvpHot");
			return base.Initialize();
		}
	}
}
