/*
 * Loads one theme table for the ClientH app: the category names the row type and data path to
 * load, and each row fills its fields lazily from its own columns. Every property getter calls
 * Initialize before returning its backing field. So the first read of any property copies all 21
 * columns at once, and later reads return what was stored. After the category finishes init it
 * publishes itself through the static Instance field, which is how callers reach the loaded table.
 */
using System;
using ETModel;

namespace ETHotfix
{
	/// <summary>
	/// The attribute ties this category to AppType.ClientH; the base category uses ConfigType and
	/// ConfigFile below to know which rows to build and where their data lives.
	/// </summary>
	[ConfigAttribute(AppType.ClientH)]
	public class CarnivalHeroConfig_01Category : ThemeConfigCategory
	{
		/// <summary>
		/// Null until EndInit runs; each later EndInit overwrites it, so it points at the most
		/// recent category of this type to finish init.
		/// </summary>
		public static CarnivalHeroConfig_01Category Instance;
		
		public override Type ConfigType
		{
			get
			{
				return typeof (CarnivalHeroConfig_01);
			}
		}

		public override string ConfigFile
		{
			get
			{
				return "Theme/CarnivalHeroConfig_01";
			}
		}

		/// <summary>
		/// Instance is assigned only after base.EndInit returns, so readers of Instance never get a
		/// category whose base init is still running.
		/// </summary>
		public override void EndInit()
		{
			base.EndInit();
			Instance = this;
		}
	}

	/// <summary>
	/// One row of the table. Loops, No, Name, Reset, Cond, Product, Price and Icon override
	/// ThemeConfig members; Title, FlipY, Offset and the five bonus pairs exist only on this type.
	/// </summary>
	public class CarnivalHeroConfig_01 : ThemeConfig
	{
		protected int m_Loops;
		/// <summary>
		/// Pattern used by every property here: the getter forces Initialize first, while the
		/// protected setter only writes the field and never calls Initialize, so Initialize can
		/// assign through setters without recursing.
		/// </summary>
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

		protected int m_No;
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

		protected string m_Name;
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

		protected string m_Title;
		public string Title
		{
			get
			{
				Initialize();
				return m_Title;
			}
			protected set
			{
				m_Title = value;
			}
		}

		protected int m_Reset;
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

		protected int m_Cond;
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

		protected bool m_FlipY;
		public bool FlipY
		{
			get
			{
				Initialize();
				return m_FlipY;
			}
			protected set
			{
				m_FlipY = value;
			}
		}

		/// <summary>
		/// The getter returns the stored array itself, so a caller that changes an element changes
		/// it for every later reader of this row.
		/// </summary>
		protected int[] m_Offset;
		public int[] Offset
		{
			get
			{
				Initialize();
				return m_Offset;
			}
			protected set
			{
				m_Offset = value;
			}
		}
		
		protected string m_Product;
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

		protected int m_Price;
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

		protected string m_Icon;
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

		protected int m_BonusId1;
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

		protected int m_BonusNum1;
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

		protected int m_BonusId2;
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

		protected int m_BonusNum2;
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

		protected int m_BonusId3;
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

		protected int m_BonusNum3;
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

		protected int m_BonusId4;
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

		protected int m_BonusNum4;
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

		protected int m_BonusId5;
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

		protected int m_BonusNum5;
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
        /// <summary>
        /// Sets the inherited m_HasBonus flag for each row before any column is read.
        /// </summary>
        public CarnivalHeroConfig_01() 
		{
			m_HasBonus = true;
		}

		public override bool Initialize()
		{
			// This class never sets m_Initialized itself; the early exit only takes effect once
			// the base class marks the row as loaded.
			if (m_Initialized)
			{
				return false;
			}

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

			// Runs after all 21 columns are stored, and its result is what the caller receives.
			return base.Initialize();
		}
	}
}
