/*
 * Defines a config row holding a group, a hero id and a recommend flag. Each getter calls
 * Initialize, which reads all three values from the row's query data on its first call, and the
 * constructor marks the row as carrying no bonus.
 */
using ETModel;

namespace ETHotfix
{

	public partial class HeroBoostGiftUnitConfig: IConfig
	{
    }
    
	public partial class HeroBoostGiftUnitConfig
	{
			/// <summary>
			/// 组
			/// </summary>
			public int Group
    	{ 
    		get
    		{
    			Initialize();
    			return m_Group;
    		}
			protected set { this.m_Group = value; }
		} 

			/// <summary>
			/// 英雄
			/// </summary>
			public int Hero
    	{ 
    		get
    		{
    			Initialize();
    			return m_Hero;
    		}
			protected set { this.m_Hero = value; }
		} 

			/// <summary>
			/// 该英雄是否推荐
			/// </summary>
			public bool Recommend
    	{ 
    		get
    		{
    			Initialize();
    			return m_Recommend;
    		}
			protected set { this.m_Recommend = value; }
		} 
		protected int m_Group ; 
		protected int m_Hero ; 
		protected bool m_Recommend ; 
public HeroBoostGiftUnitConfig()
{
    m_HasBonus = false;
}
		/// <summary>
		/// Later calls return false and leave the fields as they were first read.
		/// </summary>
		public override bool Initialize()
		{
            if(m_Initialized)
            {
                return false;
            }
            this.Group = this.QueryInt("Group");
            this.Hero = this.QueryInt("Hero");
            // Recommend is read as a boolean, while Group and Hero are read as integers.
            this.Recommend = this.QueryBoolean("Recommend");
			return base.Initialize();
		}
	}
}
