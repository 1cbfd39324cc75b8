/*
 * Loads a task table from Activity/ActivityDailyChargeTaskConfig through a category built on
 * ActivityTaskConfigCategory, whose rows are ActivityDailyChargeTaskConfig. The category exposes
 * itself through Instance after EndInit. Each row loads its four task columns and five bonus pairs
 * the first time any property is read, through Initialize.
 */
using System;
using ETModel;

namespace ETHotfix
{
	[Config(ETModel.ConfigType.Activity)]
	public class ActivityDailyChargeTaskConfigCategory : ActivityTaskConfigCategory
	{
		/// <summary>
		/// Null until EndInit has run on an instance.
		/// </summary>
		public static ActivityDailyChargeTaskConfigCategory Instance;

		public override Type ConfigType
		{
			get
			{
				return typeof(ActivityDailyChargeTaskConfig);
			}
		}
		
		public override string ConfigFile
		{
			get
			{
				return "Activity/ActivityDailyChargeTaskConfig";
			}
		}

		public override void EndInit()
		{
			base.EndInit();
			// Assigned only after the base EndInit has returned.
			Instance = this;
		}
	}

	/// <summary>
	/// Overrides No, TaskId, Cond and Desc from ActivityTaskConfig and adds bonus slots 1 to 5 as
	/// its own members.
	/// </summary>
	public class ActivityDailyChargeTaskConfig: ActivityTaskConfig
	{				
		protected int m_No;
		public override int No
		{
			get
			{
				// The getter forces the lazy load, so the first read of any column reads all
				// fourteen.
				this.Initialize();
				return m_No;
			}
			protected set { m_No = value; }
		}		
		protected int m_TaskId;
		public override int TaskId
		{
			get
			{
				this.Initialize();
				return m_TaskId;
			}
			protected set { m_TaskId = value; }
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
		protected int m_BonusId1;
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
		protected int m_BonusId5;
		/// <summary>
		/// Slot 5 pairs with BonusNum5 in the same way as the four slots before it.
		/// </summary>
		public int BonusId5
		{
			get
			{
				this.Initialize();
				return m_BonusId5;
			}
			protected set { m_BonusId5 = value; }
		}		
		protected int m_BonusNum5;
		public int BonusNum5
		{
			get
			{
				this.Initialize();
				return m_BonusNum5;
			}
			protected set { m_BonusNum5 = value; }
		}
		
		public ActivityDailyChargeTaskConfig()
        {
            // The bonus flag is set to true for these task rows as well.
            this.m_HasBonus = true;
        }
		
		
		public override bool Initialize()
        {
            // Returns false without re-reading once the row is marked initialized.
            if (this.m_Initialized)
                return false;

            this.No = this.QueryInt("No");
            this.TaskId = this.QueryInt("TaskId");
            this.Cond = this.QueryInt("Cond");
                        // Desc is the only text column; the other thirteen come from QueryInt.
                        this.Desc = this.QueryString("Desc");
            this.BonusId1 = this.QueryInt("BonusId1");
            this.BonusNum1 = this.QueryInt("BonusNum1");
            this.BonusId2 = this.QueryInt("BonusId2");
            this.BonusNum2 = this.QueryInt("BonusNum2");
            this.BonusId3 = this.QueryInt("BonusId3");
            this.BonusNum3 = this.QueryInt("BonusNum3");
            this.BonusId4 = this.QueryInt("BonusId4");
            this.BonusNum4 = this.QueryInt("BonusNum4");
            this.BonusId5 = this.QueryInt("BonusId5");
            this.BonusNum5 = this.QueryInt("BonusNum5");
			
            // The base result is returned after all fourteen columns are assigned.
            return base.Initialize();
        }
	}
}
