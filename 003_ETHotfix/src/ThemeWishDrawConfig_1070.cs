/*
 * Defines the table loaded from "Theme/ThemeWishDrawConfig_1070" and the row type that each of its
 * entries becomes. The category gives the base loader the row class and the file path. Once its
 * base EndInit has finished, it exposes itself through a static Instance. Rows read their data
 * lazily: every public getter first calls Initialize, which pulls all seventeen columns by name
 * through QueryInt, QueryString and QueryBoolean and then returns the result of
 * ThemeConfig.Initialize.
 */
using System;
using ETModel;

namespace ETHotfix
{
	/// <summary>
	/// The two AppType flags are combined with a bitwise OR, so the attribute covers both the game
	/// server and ClientM.
	/// </summary>
	[Config(AppType.GameServer | AppType.ClientM)]
	public class ThemeWishDrawConfig_1070Category : ThemeConfigCategory
	{
		/// <summary>
		/// Null until EndInit runs. Because it is static, it holds whichever category instance ran
		/// EndInit last.
		/// </summary>
		public static ThemeWishDrawConfig_1070Category Instance;
		
		public override Type ConfigType 
		{
			// The row class that the base category builds for each entry of this table.
			get { return typeof(ThemeWishDrawConfig_1070); }
		}

		public override string ConfigFile 
		{
			// Changing this path changes which data file feeds the table.
			get { return "Theme/ThemeWishDrawConfig_1070"; }
		}
		
		public override void EndInit()
		{
			base.EndInit();
			// Set only after base.EndInit returns, so any code reading Instance sees a category
			// whose base initialization has completed.
			Instance = this;
		}
	}
	
	/// <summary>
	/// Fields keep their default values until Initialize copies the columns in.
	/// </summary>
	public class ThemeWishDrawConfig_1070: ThemeConfig
	{
		/// <summary>
		/// Loops column, read as an integer.
		/// </summary>
		protected int m_Loops;
		/// <summary>
		/// 开启活动时，该下标对应的奖励项
		/// </summary>
		protected int m_No;
		/// <summary>
		/// 项名称
		/// </summary>
		protected string m_Name;
		/// <summary>
		/// 重置方式
		/// </summary>
		protected int m_Reset;
		/// <summary>
		/// 条件
		/// </summary>
		protected int m_Cond;
		/// <summary>
		/// 商品
		/// </summary>
		protected string m_Product;
		/// <summary>
		/// 价格
		/// </summary>
		protected int m_Price;
		/// <summary>
		/// 图标
		/// </summary>
		protected string m_Icon;
		/// <summary>
		/// 奖品编号1
		/// </summary>
		protected int m_BonusId1;
		/// <summary>
		/// 奖品数量
		/// </summary>
		protected int m_BonusNum1;
		/// <summary>
		/// 奖品编号2
		/// </summary>
		protected int m_BonusId2;
		/// <summary>
		/// 奖品数量
		/// </summary>
		protected int m_BonusNum2;
		/// <summary>
		/// 奖品编号3
		/// </summary>
		protected int m_BonusId3;
		/// <summary>
		/// 奖品数量
		/// </summary>
		protected int m_BonusNum3;
		/// <summary>
		/// 奖品编号4
		/// </summary>
		protected int m_BonusId4;
		/// <summary>
		/// 奖品数量
		/// </summary>
		protected int m_BonusNum4;
		/// <summary>
		/// SuperValue column, read as a boolean.
		/// </summary>
		protected bool m_SuperValue;

		public override int Loops
		{
			get
			{
				// The first read of any property fills every field at once.
				Initialize();
				return m_Loops;
			}
			// Writes the field without calling Initialize, so Initialize can assign through the
			// setters without recursing.
			protected set{ m_Loops = value; }
		}
		/// <summary>
		/// 开启活动时，该下标对应的奖励项
		/// </summary>
		public override int No
		{
			get
			{
				Initialize();
				return m_No;
			}
			protected set{ m_No = value; }
		}
		/// <summary>
		/// 项名称
		/// </summary>
		public override string Name
		{
			get
			{
				Initialize();
				return m_Name;
			}
			protected set{ m_Name = value; }
		}
		/// <summary>
		/// 重置方式
		/// </summary>
		public override int Reset
		{
			get
			{
				Initialize();
				return m_Reset;
			}
			protected set{ m_Reset = value; }
		}
		/// <summary>
		/// 条件
		/// </summary>
		public override int Cond
		{
			get
			{
				Initialize();
				return m_Cond;
			}
			protected set{ m_Cond = value; }
		}
		/// <summary>
		/// 商品
		/// </summary>
		public override string Product
		{
			get
			{
				Initialize();
				return m_Product;
			}
			protected set{ m_Product = value; }
		}
		/// <summary>
		/// 价格
		/// </summary>
		public override int Price
		{
			get
			{
				Initialize();
				return m_Price;
			}
			protected set{ m_Price = value; }
		}
		/// <summary>
		/// 图标
		/// </summary>
		public override string Icon
		{
			get
			{
				Initialize();
				return m_Icon;
			}
			protected set{ m_Icon = value; }
		}
		/// <summary>
		/// 奖品编号1
		/// </summary>
		public int BonusId1
		{
			// The bonus pairs and SuperValue are declared on this row type itself, unlike the
			// overridden properties above.
			get
			{
				Initialize();
				return m_BonusId1;
			}
			protected set{ m_BonusId1 = value; }
		}
		/// <summary>
		/// 奖品数量
		/// </summary>
		public int BonusNum1
		{
			get
			{
				Initialize();
				return m_BonusNum1;
			}
			protected set{ m_BonusNum1 = value; }
		}
		/// <summary>
		/// 奖品编号2
		/// </summary>
		public int BonusId2
		{
			get
			{
				Initialize();
				return m_BonusId2;
			}
			protected set{ m_BonusId2 = value; }
		}
		/// <summary>
		/// 奖品数量
		/// </summary>
		public int BonusNum2
		{
			get
			{
				Initialize();
				return m_BonusNum2;
			}
			protected set{ m_BonusNum2 = value; }
		}
		/// <summary>
		/// 奖品编号3
		/// </summary>
		public int BonusId3
		{
			get
			{
				Initialize();
				return m_BonusId3;
			}
			protected set{ m_BonusId3 = value; }
		}
		/// <summary>
		/// 奖品数量
		/// </summary>
		public int BonusNum3
		{
			get
			{
				Initialize();
				return m_BonusNum3;
			}
			protected set{ m_BonusNum3 = value; }
		}
		/// <summary>
		/// 奖品编号4
		/// </summary>
		public int BonusId4
		{
			get
			{
				Initialize();
				return m_BonusId4;
			}
			protected set{ m_BonusId4 = value; }
		}
		/// <summary>
		/// 奖品数量
		/// </summary>
		public int BonusNum4
		{
			get
			{
				Initialize();
				return m_BonusNum4;
			}
			protected set{ m_BonusNum4 = value; }
		}
		public bool SuperValue
		{
			get
			{
				Initialize();
				return m_SuperValue;
			}
			protected set{ m_SuperValue = value; }
		}
    
		public ThemeWishDrawConfig_1070() : base()
		{
			// Sets the inherited m_HasBonus flag to true for every row before any column is read.
			m_HasBonus = true;
		}

		public override bool Initialize()
		{
			// Until m_Initialized is true, each getter call repeats the full column read. After
			// that, this returns false and changes nothing.
			if (m_Initialized) {
				return false;
			}

			// Columns are looked up by these literal names, so renaming a property does not change
			// which column it reads.
			Loops = QueryInt("Loops");
			No = QueryInt("No");
			Name = QueryString("Name");
			Reset = QueryInt("Reset");
			Cond = QueryInt("Cond");
			Product = QueryString("Product");
			Price = QueryInt("Price");
			Icon = QueryString("Icon");
			// Bonus ids and counts are read in pairs, for slots 1 to 4.
			BonusId1 = QueryInt("BonusId1");
			BonusNum1 = QueryInt("BonusNum1");
			BonusId2 = QueryInt("BonusId2");
			BonusNum2 = QueryInt("BonusNum2");
			BonusId3 = QueryInt("BonusId3");
			BonusNum3 = QueryInt("BonusNum3");
			BonusId4 = QueryInt("BonusId4");
			BonusNum4 = QueryInt("BonusNum4");
			SuperValue = QueryBoolean("SuperValue");
			// All of this class's columns are stored before ThemeConfig.Initialize runs, and its
			// return value is passed through unchanged.
			return base.Initialize ();
		}
	}
}
