/*
 * Defines a ClientH theme table whose rows load their data lazily, column by column, on first
 * property access. The category supplies the row type and data path, and exposes itself through
 * the static Instance field once base init finishes. Every property getter funnels through
 * Initialize, which fills all 21 fields in one pass: Loops, No, Name, Title, Reset, Cond, FlipY,
 * Offset, Product, Price, Icon and five id and count pairs.
 */
using System;
using ETModel;

namespace ETHotfix
{
	/// <summary>
	/// The attribute binds the category to AppType.ClientH, while the overrides below give the base
	/// class the row type and the path of the data to load.
	/// </summary>
	[ConfigAttribute(AppType.ClientH)]
	public class CarnivalHeroConfig_1020Category : ThemeConfigCategory
	{
		/// <summary>
		/// Unset until EndInit; the last category of this type to complete EndInit is the one
		/// stored here.
		/// </summary>
		public static CarnivalHeroConfig_1020Category Instance;
		
		public override Type ConfigType
		{
			get
			{
				return typeof (CarnivalHeroConfig_1020);
			}
		}

		public override string ConfigFile
		{
			get
			{
				return "Theme/CarnivalHeroConfig_1020";
			}
		}

		/// <summary>
		/// base.EndInit must finish first; only then is this category stored in Instance for other
		/// code to use.
		/// </summary>
		public override void EndInit()
		{
			base.EndInit();
			Instance = this;
		}
	}

	/// <summary>
	/// Row type for this table. Some members override ThemeConfig, and others (Title, FlipY, Offset
	/// and the bonus pairs) are new on this class.
	/// </summary>
	public class CarnivalHeroConfig_1020 : ThemeConfig
	{
		protected int m_Loops;
		/// <summary>
		/// Getter runs Initialize, then returns the field; the protected setter writes the field
		/// directly, so Initialize can assign through it without re-entering itself.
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
		/// The array returned is the row's own instance; modifying it alters what later callers
		/// read.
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
        /// Every row of this table reports m_HasBonus as true from construction onward, independent
        /// of the column values.
        /// </summary>
        public CarnivalHeroConfig_1020() 
		{
			m_HasBonus = true;
		}

		public override bool Initialize()
		{
			// Guard against repeated loading; m_Initialized is never assigned in this class, so
			// the skip depends on the base class setting it.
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

			// Runs after all 21 assignments, and its return value is passed straight back to the
			// caller.
			return base.Initialize();
		}
	}
}
