/*
 * Defines the category and row type for Activity/ActivityDailyConfig. The category names
 * ActivityDailyConfig as its row type and publishes itself through Instance once EndInit has run.
 * A row overrides eleven ActivityConfig columns, including UnlockType and UnlockValue, and adds
 * UnitUpPackType plus three bonus pairs. All of them are filled on the first property read through
 * Initialize.
 */
using System;
using ETModel;

namespace ETHotfix
{
	[Config(ETModel.ConfigType.Activity)]
	public class ActivityDailyConfigCategory : ActivityConfigCategory
	{
		/// <summary>
		/// Static, so one category object is shared by all callers; it is null until EndInit sets
		/// it.
		/// </summary>
		public static ActivityDailyConfigCategory Instance;

		public override Type ConfigType
		{
			get
			{
				return typeof(ActivityDailyConfig);
			}
		}
		
		public override string ConfigFile
		{
			get
			{
				return "Activity/ActivityDailyConfig";
			}
		}

		public override void EndInit()
		{
			base.EndInit();
			// Runs after the base EndInit, so any work the base does comes before the instance is
			// published.
			Instance = this;
		}
	}

	/// <summary>
	/// Unlike the shop rows, this type has no CostItem, Loops or Reset overrides, so those members
	/// keep whatever ActivityConfig defines for them.
	/// </summary>
	public class ActivityDailyConfig: ActivityConfig
	{				
		protected int m_Sort;
		public override int Sort
		{
			get
			{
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
		protected int m_UnlockType;
		/// <summary>
		/// UnlockType and UnlockValue are read as two independent integers; nothing here checks one
		/// against the other.
		/// </summary>
		public override int UnlockType
		{
			get
			{
				this.Initialize();
				return m_UnlockType;
			}
			protected set { m_UnlockType = value; }
		}		
		protected int m_UnlockValue;
		public override int UnlockValue
		{
			get
			{
				this.Initialize();
				return m_UnlockValue;
			}
			protected set { m_UnlockValue = value; }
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
		protected int m_UnitUpPackType;
		/// <summary>
		/// UnitUpPackType is a new member, so code holding an ActivityConfig reference must cast to
		/// this type to read it.
		/// </summary>
		public int UnitUpPackType
		{
			get
			{
				this.Initialize();
				return m_UnitUpPackType;
			}
			protected set { m_UnitUpPackType = value; }
		}		
		protected int m_BonusId1;
		/// <summary>
		/// Three bonus slots, with id and count paired by number.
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
		
		public ActivityDailyConfig()
        {
            // Sets the bonus flag to true before any data is loaded.
            this.m_HasBonus = true;
        }
		
		
		public override bool Initialize()
        {
            // Skips the whole load, returning false, once m_Initialized is true.
            if (this.m_Initialized)
                return false;

            this.Sort = this.QueryInt("Sort");
            this.No = this.QueryInt("No");
            this.Cond = this.QueryInt("Cond");
            this.UnlockType = this.QueryInt("UnlockType");
            this.UnlockValue = this.QueryInt("UnlockValue");
                        this.Product = this.QueryString("Product");
            this.Price = this.QueryInt("Price");
            this.Worth = this.QueryInt("Worth");
                        this.Tips = this.QueryString("Tips");
                        this.Name = this.QueryString("Name");
                        this.Icon = this.QueryString("Icon");
            // Each column is looked up by the literal string key on its line. Renaming a property
            // does not change the column it reads.
            this.UnitUpPackType = this.QueryInt("UnitUpPackType");
            this.BonusId1 = this.QueryInt("BonusId1");
            this.BonusNum1 = this.QueryInt("BonusNum1");
            this.BonusId2 = this.QueryInt("BonusId2");
            this.BonusNum2 = this.QueryInt("BonusNum2");
            this.BonusId3 = this.QueryInt("BonusId3");
            this.BonusNum3 = this.QueryInt("BonusNum3");

            // Hands control to the base only after all eighteen fields are set.
            return base.Initialize();
        }
	}
}
