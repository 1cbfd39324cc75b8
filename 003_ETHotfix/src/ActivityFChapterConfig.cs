/*
 * Defines the category for Activity/ActivityFChapterConfig and its row type, which carries seven
 * overridden columns and no bonus slots. The category sets Instance at the end of EndInit, and
 * each row loads its columns on the first getter call through Initialize.
 */
using System;
using ETModel;

namespace ETHotfix
{
	[Config(ETModel.ConfigType.Activity)]
	public class ActivityFChapterConfigCategory : ActivityConfigCategory
	{
		public static ActivityFChapterConfigCategory Instance;

		public override Type ConfigType
		{
			get
			{
				return typeof(ActivityFChapterConfig);
			}
		}
		
		public override string ConfigFile
		{
			get
			{
				return "Activity/ActivityFChapterConfig";
			}
		}

		public override void EndInit()
		{
			base.EndInit();
			// Set after the base EndInit; it stays null if EndInit never runs.
			Instance = this;
		}
	}

	/// <summary>
	/// Carries no BonusId or BonusNum members, matching the false bonus flag set in its
	/// constructor.
	/// </summary>
	public class ActivityFChapterConfig: ActivityConfig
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


		public override string Desc
		{
			get
			{
				this.Initialize();
				return m_Desc;
			}
			protected set { m_Desc = value; }
		}
		
		public ActivityFChapterConfig()
        {
            // Set explicitly to false, so the base flag reads false for this row type whatever its
            // default is.
            this.m_HasBonus = false;
        }
		
		
		public override bool Initialize()
        {
            // Returns false without reading anything once m_Initialized is true.
            if (this.m_Initialized)
                return false;

            this.Loops = this.QueryInt("Loops");
            this.No = this.QueryInt("No");
            this.Cond = this.QueryInt("Cond");
            // Seven columns in all: four integers read through QueryInt and three strings through
            // QueryString.
            this.Worth = this.QueryInt("Worth");
                        this.Product = this.QueryString("Product");
                        this.Name = this.QueryString("Name");
                        this.Desc = this.QueryString("Desc");


            return base.Initialize();
        }
	}
}
