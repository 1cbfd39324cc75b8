/*
 * Turns a task table into ActivityTaskConfig rows, and the category publishes itself through the
 * static Instance once EndInit has run. A row fills itself on its first getter call by running
 * Initialize. Initialize reads the group, number, task id, task progress value, level condition
 * and two bonus pairs by column name, then returns ActivityTaskConfig's own Initialize result.
 */
namespace ETHotfix
{
	/// <summary>
	/// 剩余活动-好友在线奖励(任务) 配置
	/// </summary>
	[ETModel.Config(ETModel.ConfigType.FilterOut)]
	public class ActivityRemnantExploreTaskConfigCategory : ActivityTaskConfigCategory
	{
		/// <summary>
		/// Null until EndInit has run on a category object.
		/// </summary>
		public static ActivityRemnantExploreTaskConfigCategory Instance;
		
		public override System.Type ConfigType
		{
			get { return typeof(ActivityRemnantExploreTaskConfig); }
		}
		
		public override string ConfigFile
		{
			get { return "Activity/ActivityRemnantExploreTaskConfig"; }
		}
		
		public override void EndInit()
		{
			base.EndInit();
			Instance = this;
		}
	}
	
	public class ActivityRemnantExploreTaskConfig : ActivityTaskConfig
	{
		protected int m_Group;                  //任务组

		protected int m_No;                     //编号

		protected int m_TaskId;                 //任务ID

		protected int m_TaskArg;                //任务进度值

		protected int m_Cond;                   //等级条件

		protected int m_BonusId1;               //奖励ID 0

		protected int m_BonusNum1;              //奖励数量 0

		protected int m_BonusId2;               //奖励ID 1

		protected int m_BonusNum2;              //奖励数量 1


		public override int Group
		{
			get
			{
				Initialize();
				return m_Group;
			}
			
			protected set
			{
				m_Group = value;
			}
		}
		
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
		
		public override int TaskId
		{
			get
			{
				Initialize();
				return m_TaskId;
			}
			
			protected set
			{
				m_TaskId = value;
			}
		}
		
		public override int TaskArg
		{
			get
			{
				Initialize();
				return m_TaskArg;
			}
			
			protected set
			{
				m_TaskArg = value;
			}
		}
		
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
		/// Group, No, TaskId, TaskArg and Cond override ActivityTaskConfig members. The two bonus
		/// pairs exist only on this class, so an ActivityTaskConfig reference needs a cast to reach
		/// them.
		/// </summary>
		public int BonusId1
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
		
		public int BonusNum1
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
		
		public int BonusId2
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
		
		public int BonusNum2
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


		public ActivityRemnantExploreTaskConfig() : base()
		{
			// True for this row type, which carries two bonus id and count pairs.
			m_HasBonus = true;
		}

		/// <summary>
		/// Returns false with no reads once m_Initialized is set. Otherwise it stores nine columns
		/// through the setters, which avoid re-entering Initialize, and hands back the base result.
		/// </summary>
		public override bool Initialize()
		{
			if (m_Initialized)
			{
				return false;
			}

			Group = QueryInt("Group");
			No = QueryInt("No");
			TaskId = QueryInt("TaskId");
			TaskArg = QueryInt("TaskArg");
			Cond = QueryInt("Cond");
			BonusId1 = QueryInt("BonusId1");
			BonusNum1 = QueryInt("BonusNum1");
			BonusId2 = QueryInt("BonusId2");
			BonusNum2 = QueryInt("BonusNum2");
			
			return base.Initialize();
		}
	}
}
