/*
 * Defines the category for Theme/ThemeWishDrawConfig_1030 and a matching row type with 17 columns
 * that load on demand. After base.EndInit returns, the category stores itself in its static
 * Instance. Every row getter calls Initialize. The first call fills the fields from QueryInt,
 * QueryString and QueryBoolean through protected setters and returns the base result. A repeat
 * call returns false.
 */
using ETModel;
using System;


namespace ETHotfix
{
	/// <summary>
	/// This argument is identical to the one on the other categories.
	/// </summary>
	[Config(-1073741568)]
	public class ThemeWishDrawConfig_1030Category : ThemeConfigCategory
	{
		/// <summary>
		/// This is a separate static field from the other suffixed categories. The last instance of
		/// this class to finish EndInit is the one held here.
		/// </summary>
		public static ThemeWishDrawConfig_1030Category Instance;

		public override Type ConfigType
		{
			get
			{
				return typeof (ThemeWishDrawConfig_1030);
			}
		}

		public override string ConfigFile
		{
			get
			{
				return "Theme/ThemeWishDrawConfig_1030";
			}
		}

		public override void EndInit()
		{
			// Instance is assigned after the base step. If the base throws, the earlier value
			// stays.
			base.EndInit();
			Instance = this;
		}
	}

	public class ThemeWishDrawConfig_1030: ThemeConfig
	{
		/// <summary>
		/// Until loading these fields read as 0, null or false, but callers only see them through
		/// getters that load first.
		/// </summary>
		protected int m_Loops;
		protected int m_No;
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
		protected bool m_SuperValue;

		/// <summary>
		/// The protected setters assign without calling Initialize. That is why Initialize can use
		/// them without re-entering itself.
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

		public override int Reset
		{
			get
			{
				Initialize();
				return this.m_Reset;
			}
			protected set
			{
				this.m_Reset = value;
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
		/// These are declared only here, so reading them needs a reference typed as this class
		/// rather than ThemeConfig.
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

		/// <summary>
		/// SuperValue is the single boolean field, filled by QueryBoolean.
		/// </summary>
		public bool SuperValue
		{
			get
			{
				Initialize();
				return this.m_SuperValue;
			}
			protected set
			{
				this.m_SuperValue = value;
			}
		}

		public ThemeWishDrawConfig_1030()
		{
			   // This sets the inherited flag during construction, before any column is loaded.
			   m_HasBonus = true;
		}

		public override bool Initialize()
		{
			// This class never assigns m_Initialized, so stopping repeated reads relies on
			// base.Initialize.
			if (m_Initialized)
			{
				return false;
			}
			// Only setters are used here. Calling a getter before the base marks the row
			// initialized would recurse into Initialize.
			this.Loops = QueryInt("Loops");
			this.No = QueryInt("No");
			this.Name = QueryString("Name");
			this.Reset = QueryInt("Reset");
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
			this.SuperValue = QueryBoolean("SuperValue");
			// This returns the base result after all 17 values are stored.
			return base.Initialize();
		}
	}
}
