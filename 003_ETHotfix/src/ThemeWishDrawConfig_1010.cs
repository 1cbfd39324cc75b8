/*
 * Defines a category for the Theme/ThemeWishDrawConfig_1010 resource and a row class of 17 lazily
 * loaded columns. The category reports its row type and path, then stores itself in the static
 * Instance after base.EndInit succeeds. Each row getter calls Initialize. The first call reads 16
 * columns through QueryInt and QueryString, plus SuperValue through QueryBoolean, assigns them
 * through protected setters and returns the base result. Later calls return false and change
 * nothing.
 */
using ETModel;
using System;


namespace ETHotfix
{
	/// <summary>
	/// This is the same attribute argument as on the other categories.
	/// </summary>
	[Config(-1073741568)]
	public class ThemeWishDrawConfig_1010Category : ThemeConfigCategory
	{
		/// <summary>
		/// Each suffixed category has its own static Instance, so publishing this one leaves the
		/// others unchanged.
		/// </summary>
		public static ThemeWishDrawConfig_1010Category Instance;

		public override Type ConfigType
		{
			get
			{
				return typeof (ThemeWishDrawConfig_1010);
			}
		}

		public override string ConfigFile
		{
			get
			{
				return "Theme/ThemeWishDrawConfig_1010";
			}
		}

		public override void EndInit()
		{
			// Instance is set only after the base step returns. A failure there leaves the
			// previous value in place.
			base.EndInit();
			Instance = this;
		}
	}

	public class ThemeWishDrawConfig_1010: ThemeConfig
	{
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
		/// <summary>
		/// Before Initialize runs, this is false and the other fields are 0 or null.
		/// </summary>
		protected bool m_SuperValue;

		/// <summary>
		/// Every getter loads all 17 columns on first access, and the protected setters store
		/// values without loading.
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
		/// Bonus properties are declared on this class and not on ThemeConfig, so reading them
		/// requires a reference typed as this class.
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
		/// SuperValue is the only boolean column. It is declared here rather than overridden.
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

		public ThemeWishDrawConfig_1010()
		{
			   // This sets the inherited flag at construction, before anything is read.
			   m_HasBonus = true;
		}

		public override bool Initialize()
		{
			// m_Initialized is not set anywhere in this class, so whether the early return ever
			// happens depends on base.Initialize.
			if (m_Initialized)
			{
				return false;
			}
			// Reads go through the setters. A getter here would call Initialize again while the
			// flag is unset and recurse without end.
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
			// SuperValue is read through QueryBoolean, the only non-int, non-string query in this
			// method.
			this.SuperValue = QueryBoolean("SuperValue");
			return base.Initialize();
		}
	}
}
