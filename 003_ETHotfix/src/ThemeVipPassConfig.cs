/*
 * Holds one row of a theme table as typed values that are filled lazily from the row's columns.
 * Each property getter first calls Initialize. On the first call, Initialize reads all 17 columns
 * by name through QueryInt or QueryString, stores them through the protected setters, and returns
 * the base class result. Later reads return the stored fields. The constructor only sets the
 * inherited m_HasBonus flag, so nothing is read from the row until a property is first accessed.
 */
using ETModel;


namespace ETHotfix
{
	public class ThemeVipPassConfig: ThemeConfig
	{
		/// <summary>
		/// Backing fields for the columns. Until Initialize runs they keep the C# defaults, 0 for
		/// the ints and null for the strings.
		/// </summary>
		protected int m_Loops;
		protected int m_No;
		protected string m_Name;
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

		/// <summary>
		/// Every getter in this class calls Initialize before returning its field. For example, a
		/// first read of BonusNum3 loads all 17 columns, and a later read of Price returns the
		/// stored value at once. The setters are protected and never call Initialize, which is what
		/// lets Initialize assign through them.
		/// </summary>
		public override int Loops
		{
			get
			{
				Initialize();
				return this.m_Loops;
			}
			protected set
			{
				this.m_Loops = value;
			}
		}

		public override int No
		{
			get
			{
				Initialize();
				return this.m_No;
			}
			protected set
			{
				this.m_No = value;
			}
		}

		public override string Name
		{
			get
			{
				Initialize();
				return this.m_Name;
			}
			protected set
			{
				this.m_Name = value;
			}
		}

		public override int Cond
		{
			get
			{
				Initialize();
				return this.m_Cond;
			}
			protected set
			{
				this.m_Cond = value;
			}
		}

		public override string Product
		{
			get
			{
				Initialize();
				return this.m_Product;
			}
			protected set
			{
				this.m_Product = value;
			}
		}

		public override int Price
		{
			get
			{
				Initialize();
				return this.m_Price;
			}
			protected set
			{
				this.m_Price = value;
			}
		}

		public override string Icon
		{
			get
			{
				Initialize();
				return this.m_Icon;
			}
			protected set
			{
				this.m_Icon = value;
			}
		}

		/// <summary>
		/// The numbered BonusId and BonusNum properties are declared only on this type, not
		/// overridden. Code holding a ThemeConfig reference must cast to this class to read them.
		/// </summary>
		public int BonusId1
		{
			get
			{
				Initialize();
				return this.m_BonusId1;
			}
			protected set
			{
				this.m_BonusId1 = value;
			}
		}

		public int BonusNum1
		{
			get
			{
				Initialize();
				return this.m_BonusNum1;
			}
			protected set
			{
				this.m_BonusNum1 = value;
			}
		}

		public int BonusId2
		{
			get
			{
				Initialize();
				return this.m_BonusId2;
			}
			protected set
			{
				this.m_BonusId2 = value;
			}
		}

		public int BonusNum2
		{
			get
			{
				Initialize();
				return this.m_BonusNum2;
			}
			protected set
			{
				this.m_BonusNum2 = value;
			}
		}

		public int BonusId3
		{
			get
			{
				Initialize();
				return this.m_BonusId3;
			}
			protected set
			{
				this.m_BonusId3 = value;
			}
		}

		public int BonusNum3
		{
			get
			{
				Initialize();
				return this.m_BonusNum3;
			}
			protected set
			{
				this.m_BonusNum3 = value;
			}
		}

		public int BonusId4
		{
			get
			{
				Initialize();
				return this.m_BonusId4;
			}
			protected set
			{
				this.m_BonusId4 = value;
			}
		}

		public int BonusNum4
		{
			get
			{
				Initialize();
				return this.m_BonusNum4;
			}
			protected set
			{
				this.m_BonusNum4 = value;
			}
		}

		public int BonusId5
		{
			get
			{
				Initialize();
				return this.m_BonusId5;
			}
			protected set
			{
				this.m_BonusId5 = value;
			}
		}

		public int BonusNum5
		{
			get
			{
				Initialize();
				return this.m_BonusNum5;
			}
			protected set
			{
				this.m_BonusNum5 = value;
			}
		}

		public ThemeVipPassConfig()
		{
			   // This sets the flag for every instance of this class before any column has been
			   // read.
			   m_HasBonus = true;
		}

		public override bool Initialize()
		{
			// Repeat calls return false and leave the stored values as they are. This class never
			// sets m_Initialized itself, so whether later calls reach this return depends on
			// base.Initialize.
			if (m_Initialized)
			{
				return false;
			}
			// The string keys are separate from the property names, so renaming a property still
			// reads the old column. Values are assigned through setters, never read back through
			// getters. A getter called here would re-enter Initialize while m_Initialized is still
			// unset and recurse.
			this.Loops = QueryInt("Loops");
			this.No = QueryInt("No");
			this.Name = QueryString("Name");
			this.Cond = QueryInt("Cond");
			this.Product = QueryString("Product");
			this.Price = QueryInt("Price");
			this.Icon = QueryString("Icon");
			this.BonusId1 = QueryInt("BonusId1");
			this.BonusNum1 = QueryInt("BonusNum1");
			this.BonusId2 = QueryInt("BonusId2");
			this.BonusNum2 = QueryInt("BonusNum2");
			this.BonusId3 = QueryInt("BonusId3");
			this.BonusNum3 = QueryInt("BonusNum3");
			this.BonusId4 = QueryInt("BonusId4");
			this.BonusNum4 = QueryInt("BonusNum4");
			this.BonusId5 = QueryInt("BonusId5");
			this.BonusNum5 = QueryInt("BonusNum5");
			// The result of a first call is whatever the base returns, after all fields are
			// stored.
			return base.Initialize();
		}
	}
}
