/*
 * Defines the category and row type for Activity/ActivityDailySignConfig. The category publishes
 * itself as Instance after EndInit, and each row lazily loads Loops, No, Cond and a single bonus
 * pair on its first property read.
 */
using System;
using ETModel;

namespace ETHotfix
{
	[Config(ETModel.ConfigType.Activity)]
	public class ActivityDailySignConfigCategory : ActivityConfigCategory
	{
		public static ActivityDailySignConfigCategory Instance;

		public override Type ConfigType
		{
			get
			{
				return typeof(ActivityDailySignConfig);
			}
		}
		
		public override string ConfigFile
		{
			get
			{
				return "Activity/ActivityDailySignConfig";
			}
		}

		public override void EndInit()
		{
			base.EndInit();
			// Assigned after base.EndInit and overwritten by any later instance that finishes
			// EndInit.
			Instance = this;
		}
	}

	public class ActivityDailySignConfig: ActivityConfig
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
		/// <summary>
		/// This table has only one bonus slot, with its id and count kept together.
		/// </summary>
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
		
		public ActivityDailySignConfig()
        {
            this.m_HasBonus = true;
        }
		
		
		public override bool Initialize()
        {
            // Later calls return false once m_Initialized is set, leaving the five fields
            // untouched.
            if (this.m_Initialized)
                return false;

            this.Loops = this.QueryInt("Loops");
            this.No = this.QueryInt("No");
            this.Cond = this.QueryInt("Cond");
            this.BonusId1 = this.QueryInt("BonusId1");
            this.BonusNum1 = this.QueryInt("BonusNum1");

            // The base result is returned after the five columns are read.
            return base.Initialize();
        }
	}
}
