/*
 * Loads rows of the theme table at "Theme/HalloweentGiftConfig" and publishes the category through
 * a static Instance once EndInit has run. A row holds eighteen columns: Loops, No, Name, Reset,
 * Cond, Product, Price and Icon, followed by five BonusId/BonusNum pairs. Every getter calls
 * Initialize before returning its backing field. The protected setters write only their fields, so
 * the assignments inside Initialize never loop back into it.
 */
using System;
using ETModel;


namespace ETHotfix
{
	[Config(-1073741568)]
	public class HalloweentGiftConfigCategory: ThemeConfigCategory
	{
		public static HalloweentGiftConfigCategory Instance;
		
		public override Type ConfigType
		{
			get { return typeof(HalloweentGiftConfig); }
		}
		public override string ConfigFile
		{
			get { return "Theme/HalloweentGiftConfig"; }
		}

		public override void EndInit()
		{
			// 在初始化结束时调用
			base.EndInit();
			// Assigned after base.EndInit, so readers of Instance get null until the base step has
			// finished for this category. A second category object would replace the stored
			// reference.
			Instance = this;
		}
	}

	public class HalloweentGiftConfig: ThemeConfig
	{
		
		/// <summary>
		/// Loops, No, Name, Reset, Cond, Product, Price and Icon all override ThemeConfig members.
		/// Code working through the base type therefore reaches these values through the same
		/// Initialize-first getters.
		/// </summary>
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
		/// The five bonus pairs are new members on this class, not overrides. They are visible only
		/// through a HalloweentGiftConfig reference, and each id and count is read as a separate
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
		/// m_HasBonus is fixed in the constructor, before any column is queried. Its value
		/// therefore does not depend on the row data.
		/// </summary>
		public HalloweentGiftConfig()
		{
			m_HasBonus = true;
		}

		/// <summary>
		/// Returns false at once when m_Initialized is already set. Otherwise it queries all
		/// eighteen columns in the order shown, with Product and Icon read as strings and Price as
		/// an int. The return value comes from base.Initialize.
		/// </summary>
		public override bool Initialize()
		{
			if (m_Initialized)
			{
				return false;
			}

			// Each key string must match the table's column name exactly. Renaming a property
			// without updating its key leaves the property unchanged by this assignment.
			Loops = QueryInt("Loops");
			No = QueryInt("No");
			Name = QueryString("Name");
			Reset = QueryInt("Reset");
			Cond = QueryInt("Cond");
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
