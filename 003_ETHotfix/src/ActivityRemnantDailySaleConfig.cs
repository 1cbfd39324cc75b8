/*
 * Turns one activity table into typed rows. The category supplies the row type and the table path,
 * and it publishes itself in the static Instance when EndInit runs. Each row fills itself lazily:
 * its first getter call runs Initialize. Initialize reads every column by name through QueryInt or
 * QueryString into the protected fields, then returns ActivityConfig's Initialize result. Once
 * m_Initialized is set, Initialize returns false at once and the getters only return stored
 * values.
 */
namespace ETHotfix
{
	/// <summary>
	/// 剩余活动-每日推荐礼包 配置
	/// </summary>
	[ETModel.Config(ETModel.ConfigType.FilterOut)]
	public class ActivityRemnantDailySaleConfigCategory : ActivityConfigCategory
	{
		/// <summary>
		/// Stays null until EndInit runs on a category object; a later EndInit on another object
		/// replaces it.
		/// </summary>
		public static ActivityRemnantDailySaleConfigCategory Instance;
		
		public override System.Type ConfigType
		{
			get { return typeof(ActivityRemnantDailySaleConfig); }
		}
		
		public override string ConfigFile
		{
			get { return "Activity/ActivityRemnantDailySaleConfig"; }
		}
		
		public override void EndInit()
		{
			// base.EndInit runs first, so static readers never reach the category before its own
			// end-of-load step has finished.
			base.EndInit();
			Instance = this;
		}
	}
	
	/// <summary>
	/// One table row. Nothing is read at construction. A subclass that reads the m_ fields
	/// directly, rather than through the getters, skips the lazy load and can see 0 or null.
	/// </summary>
	public class ActivityRemnantDailySaleConfig : ActivityConfig
	{
		protected int m_Loops;                  //活动轮数

		protected int m_No;                     //编号

		protected int m_Cond;                   //等级条件

		protected string m_Product;             //对应商品

		protected int m_Worth;                  //价值

		protected string m_Name;                 //标题

		protected string m_Desc;                //副标题

		protected string m_Icon;                //图标路径

		/// <summary>
		/// BonusIdN pairs with BonusNumN by the digit in the name; the trailing notes number the
		/// same pairs from 0.
		/// </summary>
		protected int m_BonusId1;               //培养道具id 0

		protected int m_BonusNum1;              //培养道具数量 0

		protected int m_BonusId2;               //培养道具id 1

		protected int m_BonusNum2;              //培养道具数量 1

		protected int m_BonusId3;               //培养道具id 2

		protected int m_BonusNum3;              //培养道具数量 2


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
		
		public override string Product
		{
			get
			{
				Initialize();
				return m_Product;
			}
			
			protected set
			{
				m_Product = value;
			}
		}
		
		public override int Worth
		{
			get
			{
				Initialize();
				return m_Worth;
			}
			
			protected set
			{
				m_Worth = value;
			}
		}
		
		public override string Name
		{
			get
			{
				Initialize();
				return m_Name;
			}
			
			protected set
			{
				m_Name = value;
			}
		}
		
		public override string Desc
		{
			get
			{
				Initialize();
				return m_Desc;
			}
			
			protected set
			{
				m_Desc = value;
			}
		}
		
		public override string Icon
		{
			get
			{
				Initialize();
				return m_Icon;
			}
			
			protected set
			{
				m_Icon = value;
			}
		}
		
		/// <summary>
		/// The bonus properties are not overrides, so code holding only an ActivityConfig must cast
		/// to this type to read them.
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
		/// m_HasBonus is inherited; it is true for this row type, which carries three bonus pairs.
		/// </summary>
		public ActivityRemnantDailySaleConfig() : base()
		{
			m_HasBonus = true;
		}

		/// <summary>
		/// With m_Initialized set, returns false and changes nothing; otherwise stores fourteen
		/// columns and returns the base result.
		/// </summary>
		public override bool Initialize()
		{
			if (m_Initialized)
			{
				return false;
			}

			// Assignments use the protected setters, which write fields directly; a getter here
			// would call Initialize again before this method finishes.
			Loops = QueryInt("Loops");
			No = QueryInt("No");
			Cond = QueryInt("Cond");
			Product = QueryString("Product");
			Worth = QueryInt("Worth");
			Name = QueryString("Name");
			Desc = QueryString("Desc");
			Icon = QueryString("Icon");
			BonusId1 = QueryInt("BonusId1");
			BonusNum1 = QueryInt("BonusNum1");
			BonusId2 = QueryInt("BonusId2");
			BonusNum2 = QueryInt("BonusNum2");
			BonusId3 = QueryInt("BonusId3");
			BonusNum3 = QueryInt("BonusNum3");
			
			return base.Initialize();
		}
	}
}
