/*
 * Represents one gift row of a theme table that loads itself on first use. Each getter calls
 * Initialize. A run past the m_Initialized guard reads eighteen columns, the shared theme fields
 * plus five bonus id and count pairs, then returns base.Initialize's result. The shared fields
 * override ThemeConfig properties, so a ThemeConfig reference sees them; the bonus pairs do not.
 */
namespace ETHotfix
{
	public class CarnivalGiftConfig: ThemeConfig
	{
		protected int m_Loops;
		protected int m_No;
		protected string m_Name;
		protected int m_Reset;
		protected int m_Cond;
		/// <summary>
		/// Product and Icon are strings read with QueryString, while Price is an int; this class
		/// does no parsing or checking beyond the query calls.
		/// </summary>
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
		/// BonusId and BonusNum properties, numbered 1 to 5, are declared without override, so
		/// reading them needs a CarnivalGiftConfig reference.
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
		public int BonusId5
		{
			get
			{
				Initialize();
				return m_BonusId5;
			}
			protected set
			{
				m_BonusId5 = value;
			}
		}
		public int BonusNum5
		{
			get
			{
				Initialize();
				return m_BonusNum5;
			}
			protected set
			{
				m_BonusNum5 = value;
			}
		}

		public CarnivalGiftConfig()
		{
			// The row carries five bonus pairs, so the inherited m_HasBonus flag is set to true.
			m_HasBonus = true;
		}
		/// <summary>
		/// 初始化
		/// </summary>
		public override bool Initialize()
		{	
			// A repeat call returns false without touching the cached fields; the first-run result
			// is whatever base.Initialize returns.
			if (m_Initialized)
			{	
				return false;
			}
			// Writes go through protected setters that only assign fields, so loading never loops
			// back into Initialize through a getter. Each string key is the column name looked up,
			// so renaming a property does not rename its column.
			Loops = this.QueryInt("Loops");
			No = this.QueryInt("No");
			Name = this.QueryString("Name");
			Reset = this.QueryInt("Reset");
			Cond = this.QueryInt("Cond");
			Product = this.QueryString("Product");
			Price = this.QueryInt("Price");
			Icon = this.QueryString("Icon");
			BonusId1 = this.QueryInt("BonusId1");
			BonusNum1 = this.QueryInt("BonusNum1");
			BonusId2 = this.QueryInt("BonusId2");
			BonusNum2 = this.QueryInt("BonusNum2");
			BonusId3 = this.QueryInt("BonusId3");
			BonusNum3 = this.QueryInt("BonusNum3");
			BonusId4 = this.QueryInt("BonusId4");
			BonusNum4 = this.QueryInt("BonusNum4");
			BonusId5 = this.QueryInt("BonusId5");
			BonusNum5 = this.QueryInt("BonusNum5");
			return base.Initialize();
		}
	}
}
