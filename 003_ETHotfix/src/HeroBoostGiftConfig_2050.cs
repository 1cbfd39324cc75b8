/*
 * Loads rows of the theme table at "Theme/HeroBoostGiftConfig_2050" and publishes the category
 * through a static Instance when EndInit finishes. A row holds nineteen columns: Loops, No, Name,
 * Cond, UnlockType, UnlockValue, Product, Price and Icon, then five BonusId/BonusNum pairs. Every
 * getter calls Initialize before it returns its field. The protected setters write only the field,
 * so Initialize can fill the row through them without recursion.
 */
using System;
using ETModel;


namespace ETHotfix
{
	[Config(-1073741568)]
	public class HeroBoostGiftConfig_2050Category: ThemeConfigCategory
	{
		public static HeroBoostGiftConfig_2050Category Instance;
		
		public override Type ConfigType
		{
			get { return typeof(HeroBoostGiftConfig_2050); }
		}
		public override string ConfigFile
		{
			get { return "Theme/HeroBoostGiftConfig_2050"; }
		}

		public override void EndInit()
		{
			// 在初始化结束时调用
			base.EndInit();
			// Instance is set only after base.EndInit has returned, so earlier readers see null.
			// Another category object running this line would replace the reference.
			Instance = this;
		}
	}

	public class HeroBoostGiftConfig_2050: ThemeConfig
	{
		
		protected int m_Loops;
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
		
		
		/// <summary>
		/// UnlockType and UnlockValue override ThemeConfig members, just like Loops through Icon.
		/// Code that holds only the base type can read them, and each read goes through Initialize.
		/// </summary>
		protected int m_UnlockType;
		public override int UnlockType
		{
			get
			{
				Initialize();
				return m_UnlockType;
			}

			protected set
			{
				// The this. qualifier has no effect. This setter writes the same field, in the
				// same way, as the unqualified setters in this class.
				this.m_UnlockType = value;
			}

		}
		
		
		protected int m_UnlockValue;
		public override int UnlockValue
		{
			get
			{
				Initialize();
				return m_UnlockValue;
			}

			protected set
			{
				m_UnlockValue = value;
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
		/// The five bonus pairs are declared on this class rather than overridden, so reading them
		/// requires a HeroBoostGiftConfig_2050 reference. Each id and count is queried as its own
		/// column.
		/// </summary>
		protected int m_BonusId1;
		public  int BonusId1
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
		public  int BonusNum1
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
		public  int BonusId2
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
		public  int BonusNum2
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
		public  int BonusId3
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
		public  int BonusNum3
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
		public  int BonusId4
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
		public  int BonusNum4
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
		public  int BonusId5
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
		public  int BonusNum5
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
		/// m_HasBonus is set in the constructor, before any row data is read, so its value does not
		/// depend on the table contents.
		/// </summary>
		public HeroBoostGiftConfig_2050()
		{
			m_HasBonus = true;
		}

		/// <summary>
		/// Returns false without querying when m_Initialized is already set. Otherwise it reads the
		/// nineteen columns in order and passes through base.Initialize's result.
		/// </summary>
		public override bool Initialize()
		{
			if (m_Initialized)
			{
				return false;
			}

			Loops = QueryInt("Loops");
			No = QueryInt("No");
			Name = QueryString("Name");
			Cond = QueryInt("Cond");
			// The this. prefix calls the same protected setter as a plain assignment would.
			this.UnlockType = QueryInt("UnlockType");
			UnlockValue = QueryInt("UnlockValue");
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
			
			return base.Initialize();
		}
	}
}
