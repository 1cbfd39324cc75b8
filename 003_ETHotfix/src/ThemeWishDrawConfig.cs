/*
 * Defines the category for the Theme/ThemeWishDrawConfig resource and its row type. The row type's
 * 16 columns are loaded lazily. The category returns its row type and file path, then publishes
 * itself as the static Instance once base.EndInit completes. Each row calls Initialize from every
 * getter. The first call reads the eight overridden columns, including Reset, and four bonus id
 * and count pairs through QueryInt or QueryString, stores them through protected setters, and
 * returns the base result.
 */
using ETModel;
using System;


namespace ETHotfix
{
	/// <summary>
	/// This argument is identical on every category in these files.
	/// </summary>
	[Config(-1073741568)]
	public class ThemeWishDrawConfigCategory : ThemeConfigCategory
	{
		/// <summary>
		/// Assigned only by EndInit, so it is null until some instance finishes EndInit, and a
		/// later EndInit replaces it.
		/// </summary>
		public static ThemeWishDrawConfigCategory Instance;

		public override Type ConfigType
		{
			get
			{
				return typeof (ThemeWishDrawConfig);
			}
		}

		public override string ConfigFile
		{
			get
			{
				return "Theme/ThemeWishDrawConfig";
			}
		}

		public override void EndInit()
		{
			// The base step completes before Instance is set. An exception there leaves Instance
			// at its earlier value.
			base.EndInit();
			Instance = this;
		}
	}

	public class ThemeWishDrawConfig: ThemeConfig
	{
		/// <summary>
		/// These fields hold C# defaults (0 or null) until Initialize has run.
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

		/// <summary>
		/// Reset overrides a ThemeConfig member like the properties above it, so code holding only
		/// a ThemeConfig reference can read it. The bonus properties below cannot be reached that
		/// way.
		/// </summary>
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
		/// Declared on this class only. The Id with index N is read alongside the Num with the same
		/// index, from 1 to 4.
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

		public ThemeWishDrawConfig()
		{
			   // This sets the inherited flag when the object is constructed, before any column is
			   // read.
			   m_HasBonus = true;
		}

		public override bool Initialize()
		{
			// Because Initialize assigns only through setters, it never re-enters itself. Adding a
			// getter call here before the base marks the row initialized would recurse.
			if (m_Initialized)
			{
				return false;
			}
			this.Loops = QueryInt("Loops");
			this.No = QueryInt("No");
			this.Name = QueryString("Name");
			// The string keys are not linked to the property names. Renaming a property keeps
			// reading the column named here.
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
			return base.Initialize();
		}
	}
}
