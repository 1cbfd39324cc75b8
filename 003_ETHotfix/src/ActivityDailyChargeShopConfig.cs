/*
 * Holds one row of an activity table: twelve columns that override ActivityConfig members, plus
 * four bonus id/count pairs. Every getter calls Initialize first, so the row fills itself the
 * first time any property is read. Initialize reads each column by name through QueryInt or
 * QueryString and then hands off to base.Initialize. The setters are protected, so values change
 * only through that load path or a subclass.
 */
using ETModel;

namespace ETHotfix
{
	public class ActivityDailyChargeShopConfig: ActivityConfig
	{				
		/// <summary>
		/// Backing fields are protected and, in this class, written only by the property setters.
		/// Reading a field directly skips the lazy Initialize call and can return the default 0 or
		/// null.
		/// </summary>
		protected int m_Sort;
		public override int Sort
		{
			get
			{
				// Each getter loads the row before returning its field, so the first read of any
				// one column fills all of them.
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
		/// The bonus columns are declared here rather than overriding ActivityConfig, so they are
		/// reachable only through this type. Slots run from 1 to 4, and each id pairs with the
		/// count of the same number.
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
		
		public ActivityDailyChargeShopConfig()
        {
            // Marks the row as carrying bonus columns. The flag is a base-class field and is set
            // before any lazy load can run.
            this.m_HasBonus = true;
        }
		
		
		public override bool Initialize()
        {
            // Guards against repeat loads: once m_Initialized is true, the call returns false and
            // leaves the fields as they are. Nothing in this class sets the flag itself.
            if (this.m_Initialized)
                return false;

            // These assignments go through the protected setters, which only store the value and
            // never call Initialize, so they cannot re-enter this method. Reading a property here
            // would call back into Initialize.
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

            // The base runs only after every column is stored, and its result becomes this
            // method's return value.
            return base.Initialize();
        }
	}
}
