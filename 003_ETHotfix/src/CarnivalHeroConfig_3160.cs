/*
 * Holds one row of a theme table as lazily loaded properties. Every getter first calls Initialize,
 * which, while m_Initialized is false, reads each named column through the inherited Query helpers
 * into the protected backing fields and then defers to base.Initialize. The columns cover loop and
 * ordinal numbers, display text, reset and condition values, a flip flag and an offset, product,
 * price and icon, and five bonus id/count pairs. Only the getters trigger loading; the protected
 * setters just assign.
 */
namespace ETHotfix
{
	public class CarnivalHeroConfig_3160 : ThemeConfig
	{
		/// <summary>
		/// Backing field for Loops. Like every m_ field here, it stays at its default (0, false or
		/// null) until Initialize has read its column.
		/// </summary>
		protected int m_Loops;
		public override int Loops
		{
			get
			{
				Initialize();
				return m_Loops;
			}
			protected set { m_Loops = value; }
		}
		protected int m_No;
		public override int No
		{
			get
			{
				Initialize();
				return m_No;
			}
			protected set { m_No = value; }
		}
		protected string m_Name;
		public override string Name
		{
			get
			{
				Initialize();
				return m_Name;
			}
			protected set { m_Name = value; }
		}
		protected string m_Title;
		public string Title
		{
			get
			{
				Initialize();
				return m_Title;
			}
			protected set { m_Title = value; }
		}
		protected int m_Reset;
		public override int Reset
		{
			get
			{
				Initialize();
				return m_Reset;
			}
			protected set { m_Reset = value; }
		}
		protected int m_Cond;
		public override int Cond
		{
			get
			{
				Initialize();
				return m_Cond;
			}
			protected set { m_Cond = value; }
		}
		protected bool m_FlipY;
		public bool FlipY
		{
			get
			{
				Initialize();
				return m_FlipY;
			}
			protected set { m_FlipY = value; }
		}
		protected int[] m_Offset;
		/// <summary>
		/// The getter returns the stored array itself, not a copy, so a caller that changes its
		/// elements changes this row's cached value.
		/// </summary>
		public int[] Offset
		{
			get
			{
				Initialize();
				return m_Offset;
			}
			protected set { m_Offset = value; }
		}
		protected string m_Product;
		public override string Product
		{
			get
			{
				Initialize();
				return m_Product;
			}
			protected set { m_Product = value; }
		}
		protected int m_Price;
		public override int Price
		{
			get
			{
				Initialize();
				return m_Price;
			}
			protected set { m_Price = value; }
		}
		protected string m_Icon;
		public override string Icon
		{
			get
			{
				Initialize();
				return m_Icon;
			}
			protected set { m_Icon = value; }
		}
		/// <summary>
		/// Bonus columns come in numbered id/count pairs: pair n is read from BonusIdn and
		/// BonusNumn, so BonusId3 goes with BonusNum3.
		/// </summary>
		protected int m_BonusId1;
		public int BonusId1
		{
			get
			{
				Initialize();
				return m_BonusId1;
			}
			protected set { m_BonusId1 = value; }
		}
		protected int m_BonusNum1;
		public int BonusNum1
		{
			get
			{
				Initialize();
				return m_BonusNum1;
			}
			protected set { m_BonusNum1 = value; }
		}
		protected int m_BonusId2;
		public int BonusId2
		{
			get
			{
				Initialize();
				return m_BonusId2;
			}
			protected set { m_BonusId2 = value; }
		}
		protected int m_BonusNum2;
		public int BonusNum2
		{
			get
			{
				Initialize();
				return m_BonusNum2;
			}
			protected set { m_BonusNum2 = value; }
		}
		protected int m_BonusId3;
		public int BonusId3
		{
			get
			{
				Initialize();
				return m_BonusId3;
			}
			protected set { m_BonusId3 = value; }
		}
		protected int m_BonusNum3;
		public int BonusNum3
		{
			get
			{
				Initialize();
				return m_BonusNum3;
			}
			protected set { m_BonusNum3 = value; }
		}
		protected int m_BonusId4;
		public int BonusId4
		{
			get
			{
				Initialize();
				return m_BonusId4;
			}
			protected set { m_BonusId4 = value; }
		}
		protected int m_BonusNum4;
		public int BonusNum4
		{
			get
			{
				Initialize();
				return m_BonusNum4;
			}
			protected set { m_BonusNum4 = value; }
		}
		protected int m_BonusId5;
		public int BonusId5
		{
			get
			{
				Initialize();
				return m_BonusId5;
			}
			protected set { m_BonusId5 = value; }
		}
		protected int m_BonusNum5;
		public int BonusNum5
		{
			get
			{
				Initialize();
				return m_BonusNum5;
			}
			protected set { m_BonusNum5 = value; }
		}
		
		public CarnivalHeroConfig_3160()
		{
			// Marks this row type as carrying bonus data, matching the five BonusId/BonusNum pairs
			// it reads.
			m_HasBonus = true;
		}
		
		public override bool Initialize()
		{
			// Once loaded, this returns false and skips all reads. Nothing in this class sets
			// m_Initialized, so until it turns true every getter call re-runs the full column
			// read.
			if (m_Initialized)
			{
				return false;
			}
			
			// Each value is written through its setter and not its getter, because the getters
			// call Initialize and would re-enter this method before the load finished.
			Loops = QueryInt("Loops");
			No = QueryInt("No");
			Name = QueryString("Name");
			Title = QueryString("Title");
			Reset = QueryInt("Reset");
			Cond = QueryInt("Cond");
			FlipY = QueryBoolean("FlipY");
			Offset = QueryIntArrayS("Offset");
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
			
			// On a first load, the result is whatever base.Initialize returns.
			return base.Initialize();
		}
	}
}
