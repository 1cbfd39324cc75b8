/*
 * Pairs a config category with the row type it loads from
 * Activity/ActivityDailyChargeShopConfig_01. The category is tagged with the Activity config type,
 * names its row class through ConfigType and its file through ConfigFile, and publishes itself in
 * the static Instance when EndInit finishes. Each row fills its fields lazily: any getter calls
 * Initialize, which reads every column by name once and then defers to the base.
 */
using System;
using ETModel;

namespace ETHotfix
{
	/// <summary>
	/// The Config attribute from ETModel tags this category with ConfigType.Activity.
	/// </summary>
	[Config(ETModel.ConfigType.Activity)]
	public class ActivityDailyChargeShopConfig_01Category : ActivityConfigCategory
	{
		/// <summary>
		/// Static and null until EndInit runs. If several instances complete EndInit, the last one
		/// to finish is the one kept.
		/// </summary>
		public static ActivityDailyChargeShopConfig_01Category Instance;

		public override Type ConfigType
		{
			get
			{
				// Must name the row class declared below, because this is the type the category
				// reports for the rows of its file.
				return typeof(ActivityDailyChargeShopConfig_01);
			}
		}
		
		public override string ConfigFile
		{
			get
			{
				// A relative path with no extension. Changing it points the category at a
				// different table.
				return "Activity/ActivityDailyChargeShopConfig_01";
			}
		}

		public override void EndInit()
		{
			// Base setup finishes first, so Instance is not exposed until the base EndInit has
			// returned.
			base.EndInit();
			Instance = this;
		}
	}

	/// <summary>
	/// Declares the same columns as ActivityDailyChargeShopConfig but derives from ActivityConfig
	/// directly. A column added to one class is therefore not inherited by the other.
	/// </summary>
	public class ActivityDailyChargeShopConfig_01: ActivityConfig
	{				
		protected int m_Sort;
		public override int Sort
		{
			get
			{
				// Reading any column triggers the one-time load of all twenty.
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
		/// Four bonus slots, each id matched with the count of the same number. They are new
		/// members, not overrides.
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
		
		public ActivityDailyChargeShopConfig_01()
        {
            // Set in the constructor, so the flag is already true before the first lazy load.
            this.m_HasBonus = true;
        }
		
		
		public override bool Initialize()
        {
            // Once m_Initialized is true, later calls skip the queries and report false.
            if (this.m_Initialized)
                return false;

            // The setters only store values, so assigning here cannot loop back into Initialize.
            // Reading a property here would loop back.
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
			
            // Returns whatever the base reports once all twenty columns are in place.
            return base.Initialize();
        }
	}
}
