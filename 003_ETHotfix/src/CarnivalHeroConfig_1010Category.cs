/*
 * Describes a second ClientH theme table with the same shape: a category that points at its row
 * type and data path, and a row type whose 21 column-backed properties load on first access. Any
 * getter call triggers Initialize, which reads every column by name in one pass, so touching Price
 * also fills Title, Offset and the bonus slots. The category becomes reachable through the static
 * Instance field only after its base init completes.
 */
using System;
using ETModel;

namespace ETHotfix
{
	/// <summary>
	/// Registers this category for AppType.ClientH; ConfigType and ConfigFile tell the base
	/// category what to instantiate and which data to read.
	/// </summary>
	[ConfigAttribute(AppType.ClientH)]
	public class CarnivalHeroConfig_1010Category : ThemeConfigCategory
	{
		/// <summary>
		/// Remains null before EndInit; creating and initializing another category of this type
		/// replaces the reference.
		/// </summary>
		public static CarnivalHeroConfig_1010Category Instance;
		
		public override Type ConfigType
		{
			get
			{
				return typeof (CarnivalHeroConfig_1010);
			}
		}

		public override string ConfigFile
		{
			get
			{
				return "Theme/CarnivalHeroConfig_1010";
			}
		}

		/// <summary>
		/// Publishing Instance after base.EndInit means the table is complete from the base class's
		/// point of view before anyone can fetch it here.
		/// </summary>
		public override void EndInit()
		{
			base.EndInit();
			Instance = this;
		}
	}

	/// <summary>
	/// A single record. The members marked override come from ThemeConfig; Title, FlipY, Offset and
	/// BonusId1..5/BonusNum1..5 are added here.
	/// </summary>
	public class CarnivalHeroConfig_1010 : ThemeConfig
	{
		protected int m_Loops;
		/// <summary>
		/// Each getter calls Initialize before returning its field; setters stay free of that call,
		/// which lets Initialize write through them safely in one pass.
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
		/// The getter hands back the stored array reference, not a copy, so element changes made by
		/// a caller persist in the row.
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

		/// <summary>
		/// BonusIdN goes with BonusNumN for N from 1 to 5, giving each row exactly five bonus
		/// slots.
		/// </summary>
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
        public CarnivalHeroConfig_1010() 
		{
			m_HasBonus = true;
		}

		public override bool Initialize()
		{
			// Returns false at once if m_Initialized is already true; this class only reads that
			// flag and relies on the base class to set it.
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

			// Called only after every column has been copied, so base logic sees the row fully
			// populated and its return value becomes this method's result.
			return base.Initialize();
		}
	}
}
