/*
 * Registers the category for Activity/ActivityDressShopConfig and defines its row type. After
 * EndInit the category is reachable through Instance. A row overrides Loops, No, Cond, Product,
 * Worth, Name, Desc and Icon and adds three bonus pairs. All of them are loaded together by
 * Initialize the first time any property getter runs.
 */
using System;
using ETModel;

namespace ETHotfix
{
	[Config(ETModel.ConfigType.Activity)]
	public class ActivityDressShopConfigCategory : ActivityConfigCategory
	{
		public static ActivityDressShopConfigCategory Instance;

		public override Type ConfigType
		{
			get
			{
				// This is the row type the category reports, and it must stay in step with the
				// class declared below.
				return typeof(ActivityDressShopConfig);
			}
		}
		
		public override string ConfigFile
		{
			get
			{
				return "Activity/ActivityDressShopConfig";
			}
		}

		public override void EndInit()
		{
			base.EndInit();
			// Published only after the base EndInit returns; a later instance replaces it.
			Instance = this;
		}
	}

	/// <summary>
	/// Has no Price or CostItem override, so those members fall back to whatever ActivityConfig
	/// defines.
	/// </summary>
	public class ActivityDressShopConfig: ActivityConfig
	{				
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
		protected string m_Desc;


		/// <summary>
		/// Desc is a text column read with QueryString, like Product, Name and Icon.
		/// </summary>
		public override string Desc
		{
			get
			{
				this.Initialize();
				return m_Desc;
			}
			protected set { m_Desc = value; }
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
		/// Three bonus slots, each id paired with the count of the same number.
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
		
		public ActivityDressShopConfig()
        {
            // The row is flagged as carrying bonuses from construction on.
            this.m_HasBonus = true;
        }
		
		
		public override bool Initialize()
        {
            // Returns false and does no queries once the row is already initialized.
            if (this.m_Initialized)
                return false;

            // Each field is filled from the column named by the string literal on its line,
            // starting with Loops.
            this.Loops = this.QueryInt("Loops");
            this.No = this.QueryInt("No");
            this.Cond = this.QueryInt("Cond");
                        this.Product = this.QueryString("Product");
            this.Worth = this.QueryInt("Worth");
                        this.Name = this.QueryString("Name");
                        this.Desc = this.QueryString("Desc");
                        this.Icon = this.QueryString("Icon");
            this.BonusId1 = this.QueryInt("BonusId1");
            this.BonusNum1 = this.QueryInt("BonusNum1");
            this.BonusId2 = this.QueryInt("BonusId2");
            this.BonusNum2 = this.QueryInt("BonusNum2");
            this.BonusId3 = this.QueryInt("BonusId3");
            this.BonusNum3 = this.QueryInt("BonusNum3");

            // The base is called last, after all fourteen fields are set.
            return base.Initialize();
        }
	}
}
