/*
 * Turns the good review table into typed rows. Each row holds loop count, number, level condition,
 * unlock type and value, product, worth, tips, name, icon, and three bonuses, each made of an item
 * type, an id and a count. The category registers itself in the static Instance after EndInit. A
 * row's first getter call runs Initialize, which reads ints and strings by column name and reads
 * the bonus types through QueryEnum into ETModel.ItemType, then returns ActivityConfig's
 * Initialize result. Once m_Initialized is set, Initialize returns false and reads nothing.
 */
namespace ETHotfix
{
	/// <summary>
	/// 剩余活动-好评 配置
	/// </summary>
	[ETModel.Config(ETModel.ConfigType.FilterOut)]
	public class ActivityShapeConfigCategory : ActivityConfigCategory
	{
		/// <summary>
		/// Null until EndInit has run; it then points at the last category object whose EndInit
		/// finished.
		/// </summary>
		public static ActivityShapeConfigCategory Instance;
		
		public override System.Type ConfigType
		{
			get { return typeof(ActivityShapeConfig); }
		}
		
		public override string ConfigFile
		{
			get { return "Activity/ActivityShapeConfig"; }
		}
		
		public override void EndInit()
		{
			// The base step runs first, so Instance never exposes a category that has not finished
			// its end-of-load work.
			base.EndInit();
			Instance = this;
		}
	}
	
	public class ActivityShapeConfig : ActivityConfig
	{
		protected int m_Loops;                  //活动轮数

		protected int m_No;                     //编号

		protected int m_Cond;                   //等级条件

		protected int m_UnlockType;             //激活类型

		protected int m_UnlockValue;            //激活描述

		protected string m_Product;             //对应商品

		protected int m_Worth;                  //价值

		protected string m_Tips;                //描述

		protected string m_Name;                //闪图文字

		protected string m_Icon;                //朋友卡背图标

		/// <summary>
		/// Each bonus is a triple: BonusTypeN, BonusIdN and BonusNumN share the digit in their
		/// names, while the notes number them from 0.
		/// </summary>
		protected ETModel.ItemType m_BonusType1;           //培养道具类型 0

		protected int m_BonusId1;               //培养道具id 0

		protected int m_BonusNum1;              //培养道具数量 0

		protected ETModel.ItemType m_BonusType2;           //培养道具类型 1

		protected int m_BonusId2;               //培养道具id 1

		protected int m_BonusNum2;              //培养道具数量 1

		protected ETModel.ItemType m_BonusType3;           //培养道具类型 2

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
		
		/// <summary>
		/// UnlockType and UnlockValue are stored as separate integers, with no check between them
		/// here.
		/// </summary>
		public override int UnlockType
		{
			get
			{
				Initialize();
				return m_UnlockType;
			}
			
			protected set
			{
				m_UnlockType = value;
			}
		}
		
		public override int UnlockValue
		{
			get
			{
				Initialize();
				return m_UnlockValue;
			}
			
			protected set
			{
				m_UnlockValue = value;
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
		
		public override string Tips
		{
			get
			{
				Initialize();
				return m_Tips;
			}
			
			protected set
			{
				m_Tips = value;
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
		/// Typed as ETModel.ItemType rather than int; the value comes from QueryEnum in Initialize.
		/// </summary>
		public ETModel.ItemType BonusType1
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
		
		public ETModel.ItemType BonusType2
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
		
		public ETModel.ItemType BonusType3
		{
			get
			{
				Initialize();
				return m_BonusType3;
			}
			
			protected set
			{
				m_BonusType3 = value;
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


		public ActivityShapeConfig() : base()
		{
			// True for this row type, which carries three bonus triples.
			m_HasBonus = true;
		}

		/// <summary>
		/// Checks the guard first, then stores all nineteen columns through the protected setters,
		/// then returns the base result; a getter in this method would re-enter it.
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
			UnlockType = QueryInt("UnlockType");
			UnlockValue = QueryInt("UnlockValue");
			Product = QueryString("Product");
			Worth = QueryInt("Worth");
			Tips = QueryString("Tips");
			Name = QueryString("Name");
			Icon = QueryString("Icon");
			// Bonus types are converted to ETModel.ItemType by QueryEnum, while the ids and counts
			// stay plain integers.
			BonusType1 = QueryEnum<ETModel.ItemType>("BonusType1");
			BonusId1 = QueryInt("BonusId1");
			BonusNum1 = QueryInt("BonusNum1");
			BonusType2 = QueryEnum<ETModel.ItemType>("BonusType2");
			BonusId2 = QueryInt("BonusId2");
			BonusNum2 = QueryInt("BonusNum2");
			BonusType3 = QueryEnum<ETModel.ItemType>("BonusType3");
			BonusId3 = QueryInt("BonusId3");
			BonusNum3 = QueryInt("BonusNum3");
			
			return base.Initialize();
		}
	}
}
