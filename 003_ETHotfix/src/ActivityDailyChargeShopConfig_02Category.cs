/*
 * Binds an Activity-tagged config category to ActivityDailyChargeShopConfig_02 rows read from
 * Activity/ActivityDailyChargeShopConfig_02. The category reports the row type and file path
 * through two overridden properties, and after its base EndInit completes it stores itself in the
 * static Instance for global access. A row stays empty until one of its getters runs. Initialize
 * then pulls every column by its string key, assigns it through a protected setter, and returns
 * the base result.
 */
using System;
using ETModel;

namespace ETHotfix
{
	/// <summary>
	/// The attribute gives this category the Activity config type defined in ETModel.
	/// </summary>
	[Config(ETModel.ConfigType.Activity)]
	public class ActivityDailyChargeShopConfig_02Category : ActivityConfigCategory
	{
		/// <summary>
		/// Holds the category that most recently completed EndInit; it is null before that.
		/// </summary>
		public static ActivityDailyChargeShopConfig_02Category Instance;

		public override Type ConfigType
		{
			get
			{
				// The row type reported here has to match the class declared further down in this
				// namespace.
				return typeof(ActivityDailyChargeShopConfig_02);
			}
		}
		
		public override string ConfigFile
		{
			get
			{
				// Each category in this group points at its own file under Activity/.
				return "Activity/ActivityDailyChargeShopConfig_02";
			}
		}

		public override void EndInit()
		{
			base.EndInit();
			// Assigned after the base call, so a caller reading Instance never gets the object
			// before the base EndInit has returned.
			Instance = this;
		}
	}

	/// <summary>
	/// A standalone copy of the shop row layout that derives from ActivityConfig, not from the
	/// other shop row classes. Any column change has to be repeated here.
	/// </summary>
	public class ActivityDailyChargeShopConfig_02: ActivityConfig
	{				
		protected int m_Sort;
		public override int Sort
		{
			get
			{
				// Calling Initialize in the getter makes field reads safe before any explicit
				// load. The first call reads the whole row.
				this.Initialize();
				return m_Sort;
			}
			protected set { m_Sort = value; }
		}		
		protected int m_No;
		public override int No
		{
			get
			{
				this.Initialize();
				return m_No;
			}
			protected set { m_No = value; }
		}		
		protected int m_Cond;
		public override int Cond
		{
			get
			{
				this.Initialize();
				return m_Cond;
			}
			protected set { m_Cond = value; }
		}		
		protected int m_Loops;
		public override int Loops
		{
			get
			{
				this.Initialize();
				return m_Loops;
			}
			protected set { m_Loops = value; }
		}		
		protected int m_Reset;
		public override int Reset
		{
			get
			{
				this.Initialize();
				return m_Reset;
			}
			protected set { m_Reset = value; }
		}		
		protected string m_Product;


		public override string Product
		{
			get
			{
				this.Initialize();
				return m_Product;
			}
			protected set { m_Product = value; }
		}		
		protected int m_CostItem;
		public override int CostItem
		{
			get
			{
				this.Initialize();
				return m_CostItem;
			}
			protected set { m_CostItem = value; }
		}		
		protected int m_Price;
		public override int Price
		{
			get
			{
				this.Initialize();
				return m_Price;
			}
			protected set { m_Price = value; }
		}		
		protected int m_Worth;
		public override int Worth
		{
			get
			{
				this.Initialize();
				return m_Worth;
			}
			protected set { m_Worth = value; }
		}		
		protected string m_Tips;


		public override string Tips
		{
			get
			{
				this.Initialize();
				return m_Tips;
			}
			protected set { m_Tips = value; }
		}		
		protected string m_Name;


		public override string Name
		{
			get
			{
				this.Initialize();
				return m_Name;
			}
			protected set { m_Name = value; }
		}		
		protected string m_Icon;


		public override string Icon
		{
			get
			{
				this.Initialize();
				return m_Icon;
			}
			protected set { m_Icon = value; }
		}		
		protected int m_BonusId1;
		/// <summary>
		/// Bonus ids and counts are kept as separate integers in four numbered slots, not as a
		/// collection.
		/// </summary>
		public int BonusId1
		{
			get
			{
				this.Initialize();
				return m_BonusId1;
			}
			protected set { m_BonusId1 = value; }
		}		
		protected int m_BonusNum1;
		public int BonusNum1
		{
			get
			{
				this.Initialize();
				return m_BonusNum1;
			}
			protected set { m_BonusNum1 = value; }
		}		
		protected int m_BonusId2;
		public int BonusId2
		{
			get
			{
				this.Initialize();
				return m_BonusId2;
			}
			protected set { m_BonusId2 = value; }
		}		
		protected int m_BonusNum2;
		public int BonusNum2
		{
			get
			{
				this.Initialize();
				return m_BonusNum2;
			}
			protected set { m_BonusNum2 = value; }
		}		
		protected int m_BonusId3;
		public int BonusId3
		{
			get
			{
				this.Initialize();
				return m_BonusId3;
			}
			protected set { m_BonusId3 = value; }
		}		
		protected int m_BonusNum3;
		public int BonusNum3
		{
			get
			{
				this.Initialize();
				return m_BonusNum3;
			}
			protected set { m_BonusNum3 = value; }
		}		
		protected int m_BonusId4;
		public int BonusId4
		{
			get
			{
				this.Initialize();
				return m_BonusId4;
			}
			protected set { m_BonusId4 = value; }
		}		
		protected int m_BonusNum4;
		public int BonusNum4
		{
			get
			{
				this.Initialize();
				return m_BonusNum4;
			}
			protected set { m_BonusNum4 = value; }
		}
		
		public ActivityDailyChargeShopConfig_02()
        {
            // The bonus flag is fixed in the constructor, before Initialize could read the row.
            this.m_HasBonus = true;
        }
		
		
		public override bool Initialize()
        {
            // A second call returns false at once, so repeated getter calls cost only this check
            // once the flag is set.
            if (this.m_Initialized)
                return false;

            // Each field comes from the column whose name is the string literal on its line.
            // Renaming a property does not change which column it reads.
            this.Sort = this.QueryInt("Sort");
            this.No = this.QueryInt("No");
            this.Cond = this.QueryInt("Cond");
            this.Loops = this.QueryInt("Loops");
            this.Reset = this.QueryInt("Reset");
                        this.Product = this.QueryString("Product");
            this.CostItem = this.QueryInt("CostItem");
            this.Price = this.QueryInt("Price");
            this.Worth = this.QueryInt("Worth");
                        this.Tips = this.QueryString("Tips");
                        this.Name = this.QueryString("Name");
                        this.Icon = this.QueryString("Icon");
            this.BonusId1 = this.QueryInt("BonusId1");
            this.BonusNum1 = this.QueryInt("BonusNum1");
            this.BonusId2 = this.QueryInt("BonusId2");
            this.BonusNum2 = this.QueryInt("BonusNum2");
            this.BonusId3 = this.QueryInt("BonusId3");
            this.BonusNum3 = this.QueryInt("BonusNum3");
            this.BonusId4 = this.QueryInt("BonusId4");
            this.BonusNum4 = this.QueryInt("BonusNum4");
			
            // The base call comes last, after every field here holds its column value.
            return base.Initialize();
        }
	}
}
