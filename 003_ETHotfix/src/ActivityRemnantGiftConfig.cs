/*
 * Turns the friend recall gift table into typed rows. The category names the row type and table
 * path and publishes itself through the static Instance at the end of EndInit. A row holds
 * ordering, number, level condition, loop count, unlock type and value, a reset value, product,
 * price, worth, display text and four bonus id and count pairs. Nothing is read at construction:
 * the first getter call runs Initialize, which fills all twenty-one fields by column name and then
 * returns ActivityConfig's Initialize result.
 */
namespace ETHotfix
{
	/// <summary>
	/// 剩余活动-好友召回礼物 配置
	/// </summary>
	[ETModel.Config(ETModel.ConfigType.FilterOut)]
	public class ActivityRemnantGiftConfigCategory : ActivityConfigCategory
	{
		/// <summary>
		/// Stays null until EndInit; a later EndInit on another category object overwrites it.
		/// </summary>
		public static ActivityRemnantGiftConfigCategory Instance;
		
		public override System.Type ConfigType
		{
			get { return typeof(ActivityRemnantGiftConfig); }
		}
		
		public override string ConfigFile
		{
			get { return "Activity/ActivityRemnantGiftConfig"; }
		}
		
		public override void EndInit()
		{
			// base.EndInit runs before Instance is assigned, so static readers never see the
			// category before its own end-of-load step.
			base.EndInit();
			Instance = this;
		}
	}
	
	public class ActivityRemnantGiftConfig : ActivityConfig
	{
		protected int m_Sort;                   //排序

		protected int m_No;                     //编号

		protected int m_Cond;                   //等级条件

		protected int m_Loops;                  //活动轮数

		/// <summary>
		/// UnlockType and UnlockValue are read as a pair of plain integers; this class does not
		/// check one against the other.
		/// </summary>
		protected int m_UnlockType;             //激活类型

		protected int m_UnlockValue;            //激活描述

		/// <summary>
		/// Read as an integer through QueryInt, not as a bool.
		/// </summary>
		protected int m_Reset;                  //刷新生效

		protected string m_Product;             //对应商品

		protected int m_Price;                  //价格

		protected int m_Worth;                  //价值

		protected string m_Tips;                //描述

		protected string m_Name;                //闪图文字

		protected string m_Icon;                //朋友卡背图标

		/// <summary>
		/// Four bonus pairs: BonusIdN goes with BonusNumN, while the trailing notes number the same
		/// pairs 0 to 3.
		/// </summary>
		protected int m_BonusId1;               //培养道具id 0

		protected int m_BonusNum1;              //培养道具数量 0

		protected int m_BonusId2;               //培养道具id 1

		protected int m_BonusNum2;              //培养道具数量 1

		protected int m_BonusId3;               //培养道具id 2

		protected int m_BonusNum3;              //培养道具数量 2

		protected int m_BonusId4;               //培养道具id 3

		protected int m_BonusNum4;              //培养道具数量 3


		public override int Sort
		{
			get
			{
				Initialize();
				return m_Sort;
			}
			
			protected set
			{
				m_Sort = value;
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
		
		public override int Reset
		{
			get
			{
				Initialize();
				return m_Reset;
			}
			
			protected set
			{
				m_Reset = value;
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
		
		public override int Price
		{
			get
			{
				Initialize();
				return m_Price;
			}
			
			protected set
			{
				m_Price = value;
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
		/// The bonus properties are not overrides, so they are visible only through this row type.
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
		
		public int BonusId4
		{
			get
			{
				Initialize();
				return m_BonusId4;
			}
			
			protected set
			{
				m_BonusId4 = value;
			}
		}
		
		public int BonusNum4
		{
			get
			{
				Initialize();
				return m_BonusNum4;
			}
			
			protected set
			{
				m_BonusNum4 = value;
			}
		}


		public ActivityRemnantGiftConfig() : base()
		{
			// True for this row type, which carries the four bonus pairs.
			m_HasBonus = true;
		}

		/// <summary>
		/// With m_Initialized set, returns false and changes nothing. Otherwise it stores every
		/// column through the protected setters and returns the base result.
		/// </summary>
		public override bool Initialize()
		{
			if (m_Initialized)
			{
				return false;
			}

			// Setters are used rather than getters, since a getter would call Initialize again
			// before this method has finished.
			Sort = QueryInt("Sort");
			No = QueryInt("No");
			Cond = QueryInt("Cond");
			Loops = QueryInt("Loops");
			UnlockType = QueryInt("UnlockType");
			UnlockValue = QueryInt("UnlockValue");
			Reset = QueryInt("Reset");
			Product = QueryString("Product");
			Price = QueryInt("Price");
			Worth = QueryInt("Worth");
			Tips = QueryString("Tips");
			Name = QueryString("Name");
			Icon = QueryString("Icon");
			BonusId1 = QueryInt("BonusId1");
			BonusNum1 = QueryInt("BonusNum1");
			BonusId2 = QueryInt("BonusId2");
			BonusNum2 = QueryInt("BonusNum2");
			BonusId3 = QueryInt("BonusId3");
			BonusNum3 = QueryInt("BonusNum3");
			BonusId4 = QueryInt("BonusId4");
			BonusNum4 = QueryInt("BonusNum4");
			
			return base.Initialize();
		}
	}
}
