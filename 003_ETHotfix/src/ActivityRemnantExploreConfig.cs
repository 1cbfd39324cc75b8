/*
 * Turns the friend online reward table into rows that carry only a Loops value. The row reads
 * Loops on its first getter call through Initialize, and the category publishes itself in the
 * static Instance after EndInit.
 */
namespace ETHotfix
{
	/// <summary>
	/// 剩余活动-好友在线奖励 配置
	/// </summary>
	[ETModel.Config(ETModel.ConfigType.FilterOut)]
	public class ActivityRemnantExploreConfigCategory : ActivityConfigCategory
	{
		public static ActivityRemnantExploreConfigCategory Instance;
		
		public override System.Type ConfigType
		{
			get { return typeof(ActivityRemnantExploreConfig); }
		}
		
		public override string ConfigFile
		{
			get { return "Activity/ActivityRemnantExploreConfig"; }
		}
		
		public override void EndInit()
		{
			base.EndInit();
			Instance = this;
		}
	}
	
	public class ActivityRemnantExploreConfig : ActivityConfig
	{
		protected int m_Loops;                  //活动轮数


		public override int Loops
		{
			get
			{
				Initialize();
				return m_Loops;
			}
			
			protected set
			{
				m_Loops = value;
			}
		}


		public ActivityRemnantExploreConfig() : base()
		{
			// False here; this row reads no bonus columns.
			m_HasBonus = false;
		}

		public override bool Initialize()
		{
			if (m_Initialized)
			{
				return false;
			}

			Loops = QueryInt("Loops");
			
			return base.Initialize();
		}
	}
}
