/*
 * Turns the ordinary resource station table into rows with a loop count, a number, a level
 * condition and a single bonus id and count pair. The category publishes itself through the static
 * Instance after EndInit. Each row fills its five fields on its first getter call by running
 * Initialize, which then returns ActivityConfig's Initialize result.
 */
namespace ETHotfix
{
	/// <summary>
	/// 剩余活动-资源站群-普通 配置
	/// </summary>
	[ETModel.Config(ETModel.ConfigType.FilterOut)]
	public class ActivitySupplyNormalConfigCategory : ActivityConfigCategory
	{
		public static ActivitySupplyNormalConfigCategory Instance;
		
		public override System.Type ConfigType
		{
			get { return typeof(ActivitySupplyNormalConfig); }
		}
		
		public override string ConfigFile
		{
			get { return "Activity/ActivitySupplyNormalConfig"; }
		}
		
		public override void EndInit()
		{
			base.EndInit();
			Instance = this;
		}
	}
	
	public class ActivitySupplyNormalConfig : ActivityConfig
	{
		protected int m_Loops;                  //活动轮数

		protected int m_No;                     //编号

		protected int m_Cond;                   //等级条件

		/// <summary>
		/// This table has only one bonus pair, BonusId1 with BonusNum1.
		/// </summary>
		protected int m_BonusId1;               //培养道具id 0

		protected int m_BonusNum1;              //培养道具数量 0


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
		
		public override int No
		{
			get
			{
				Initialize();
				return m_No;
			}
			
			protected set
			{
				m_No = value;
			}
		}
		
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


		public ActivitySupplyNormalConfig() : base()
		{
			// True for this row type, which carries one bonus pair.
			m_HasBonus = true;
		}

		/// <summary>
		/// Returns false without reading once m_Initialized is set; otherwise the setters store
		/// five columns before the base call.
		/// </summary>
		public override bool Initialize()
		{
			if (m_Initialized)
			{
				return false;
			}

			Loops = QueryInt("Loops");
			No = QueryInt("No");
			Cond = QueryInt("Cond");
			BonusId1 = QueryInt("BonusId1");
			BonusNum1 = QueryInt("BonusNum1");
			
			return base.Initialize();
		}
	}
}
