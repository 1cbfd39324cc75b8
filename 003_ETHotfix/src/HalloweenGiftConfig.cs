/*
 * Holds one row of a theme gift table: cycle number, entry number, name, reset mode, unlock
 * condition, product, price, icon and five bonus id and count pairs. Any getter calls Initialize
 * first, so the first property read loads all eighteen columns. Name, Product and Icon are read
 * with QueryString, and the rest are read with QueryInt. After m_Initialized is set, each getter
 * returns its stored field directly.
 */
using ETModel;


namespace ETHotfix
{
	public class HalloweenGiftConfig : ThemeConfig
	{

		/// <summary>
		/// Initialize fills these fields through the protected setters. The string fields stay null
		/// and the int fields stay 0 until it runs.
		/// </summary>
		protected int m_Loops;

		protected int m_No;

		/// <summary>
		/// m_Name, m_Product and m_Icon are the only string columns in this row.
		/// </summary>
		protected string m_Name;

		protected int m_Reset;

		protected int m_Cond;

		protected string m_Product;

		protected int m_Price;

		protected string m_Icon;

		protected int m_BonusId1;

		protected int m_BonusNum1;

		protected int m_BonusId2;

		protected int m_BonusNum2;

		protected int m_BonusId3;

		protected int m_BonusNum3;

		protected int m_BonusId4;

		protected int m_BonusNum4;

		protected int m_BonusId5;

		protected int m_BonusNum5;

		// 期数
		public override int Loops {
			get {
				Initialize();
				return m_Loops;
			}
			
			protected set { m_Loops = value; }
			
		}

		// 编号(编号为0时有默认值)
		public override int No {
			get {
				Initialize();
				return m_No;
			}
			
			protected set { m_No = value; }
			
		}

		// 名称
		public override string Name {
			get {
				Initialize();
				return m_Name;
			}
			
			protected set { m_Name = value; }
			
		}

		// 刷新方式
		public override int Reset {
			get {
				Initialize();
				return m_Reset;
			}
			
			protected set { m_Reset = value; }
			
		}

		// 触发条件(0默认可购买，n需条件n解锁购买)
		public override int Cond {
			get {
				Initialize();
				return m_Cond;
			}
			
			protected set { m_Cond = value; }
			
		}

		// 商品
		public override string Product {
			get {
				Initialize();
				return m_Product;
			}
			
			protected set { m_Product = value; }
			
		}

		// 价格
		public override int Price {
			get {
				Initialize();
				return m_Price;
			}
			
			protected set { m_Price = value; }
			
		}

		// 图标
		public override string Icon {
			get {
				Initialize();
				return m_Icon;
			}
			
			protected set { m_Icon = value; }
			
		}

		/// <summary>
		/// The bonus properties are new members rather than overrides, so a ThemeConfig reference
		/// does not reach them.
		/// </summary>
		public int BonusId1 {
			get {
				Initialize();
				return m_BonusId1;
			}
			
			protected set { m_BonusId1 = value; }
			
		}

		public int BonusNum1 {
			get {
				Initialize();
				return m_BonusNum1;
			}
			
			protected set { m_BonusNum1 = value; }
			
		}

		public int BonusId2 {
			get {
				Initialize();
				return m_BonusId2;
			}
			
			protected set { m_BonusId2 = value; }
			
		}

		public int BonusNum2 {
			get {
				Initialize();
				return m_BonusNum2;
			}
			
			protected set { m_BonusNum2 = value; }
			
		}

		public int BonusId3 {
			get {
				Initialize();
				return m_BonusId3;
			}
			
			protected set { m_BonusId3 = value; }
			
		}

		public int BonusNum3 {
			get {
				Initialize();
				return m_BonusNum3;
			}
			
			protected set { m_BonusNum3 = value; }
			
		}

		public int BonusId4 {
			get {
				Initialize();
				return m_BonusId4;
			}
			
			protected set { m_BonusId4 = value; }
			
		}

		public int BonusNum4 {
			get {
				Initialize();
				return m_BonusNum4;
			}
			
			protected set { m_BonusNum4 = value; }
			
		}

		public int BonusId5 {
			get {
				Initialize();
				return m_BonusId5;
			}
			
			protected set { m_BonusId5 = value; }
			
		}

		public int BonusNum5 {
			get {
				Initialize();
				return m_BonusNum5;
			}
			
			protected set { m_BonusNum5 = value; }
			
		}

		public HalloweenGiftConfig()
		{
			// The constructor sets the inherited m_HasBonus flag to true before the row is loaded.
			m_HasBonus = true;
		}
		
		public override bool Initialize()
		{
			// Later calls return false without touching the stored fields, so repeated getter
			// reads cost only this check.
			if (m_Initialized)
			{
				return false;
			}
			
			// Each column is fetched by its exact header name. For example, QueryInt("Price")
			// fills Price and QueryString("Icon") fills Icon.
			Loops = QueryInt("Loops");
			No = QueryInt("No");
			// String columns go through QueryString, so a column must be read with the query that
			// matches its field type.
			Name = QueryString("Name");
			Reset = QueryInt("Reset");
			Cond = QueryInt("Cond");
			Product = QueryString("Product");
			Price = QueryInt("Price");
			Icon = QueryString("Icon");
			BonusId1 = QueryInt("BonusId1");
			BonusNum1 = QueryInt("BonusNum1");
			BonusId2 = QueryInt("BonusId2");
			BonusNum2 = QueryInt("BonusNum2");
			BonusId3 = QueryInt("BonusId3");
			BonusNum3 = QueryInt("BonusNum3");
			BonusId4 = QueryInt("BonusId4");
			BonusNum4 = QueryInt("BonusNum4");
			BonusId5 = QueryInt("BonusId5");
			BonusNum5 = QueryInt("BonusNum5");

			// The base Initialize runs only after all eighteen columns are stored, and its result
			// becomes the return value of this call.
			return base.Initialize();
		}
	}
}
