/*
 * Declares the category that loads HandBookTaskConfig2 rows and publishes itself as the static
 * Instance in EndInit, along with the row type. A row's fields are read lazily: every getter calls
 * Initialize, which fills all four fields from the row's query values on its first call and
 * returns early after that. A row resolves its task pool entry by Type, and IsComplete checks a
 * role's progress against Cond.
 */
using ETModel;


namespace ETHotfix
{
	[Config((int)(AppType.ClientH | AppType.GameServer))]
	public partial class HandBookTaskConfig2Category: ACategory<HandBookTaskConfig2>
	{
        public override System.Type ConfigType { get { return typeof(HandBookTaskConfig2); } }
        public override string ConfigFile { get { return "HandBookTaskConfig2"; } }
        /// <summary>
        /// Assigned in EndInit after the base finishes, so reading it before loading completes
        /// gives no category.
        /// </summary>
        public static HandBookTaskConfig2Category Instance ;
        public override void EndInit()
        {
            base.EndInit();
            Instance = this;
        }
    }


	public partial class HandBookTaskConfig2: IConfig
	{
        /// <summary>
        /// The lookup by Type is cached in m_Task, but a null result is not cached and is looked up
        /// again on each access.
        /// </summary>
        public TaskPoolConfig Task { get { return m_Task == null ? m_Task = TaskPoolConfigCategory.Instance.Get(this.Type) : m_Task; } }

        private TaskPoolConfig m_Task;
        /// <summary>
        /// 是否已完成
        /// </summary>
        public bool IsComplete(Role role)
        {
            // The task is done once progress reaches Cond. For example, progress 5 with Cond 5
            // returns true, and progress 4 returns false.
            int progress = role.GetTaskProg(Type, Arg);
            return progress >= Cond;
        }
    }

	public partial class HandBookTaskConfig2
	{
			/// <summary>
			/// 子栏ID
			/// </summary>
			public int Group
    	{ 
    		get
    		{
    			Initialize();
    			return m_Group;
    		}
			protected set { this.m_Group = value; }
		} 

			/// <summary>
			/// 领任务奖励的任务ID 含义在"任务类型定义.xlsx"
			/// </summary>
			public int Type
    	{ 
    		get
    		{
    			Initialize();
    			return m_Type;
    		}
			protected set { this.m_Type = value; }
		} 

			/// <summary>
			/// 任务条件
			/// </summary>
			public int Cond
    	{ 
    		get
    		{
    			Initialize();
    			return m_Cond;
    		}
			protected set { this.m_Cond = value; }
		} 

			/// <summary>
			/// 任务参数
			/// </summary>
			public int Arg
    	{ 
    		get
    		{
    			Initialize();
    			return m_Arg;
    		}
			protected set { this.m_Arg = value; }
		} 
		protected int m_Group ; 
		protected int m_Type ; 
		protected int m_Cond ; 
		protected int m_Arg ; 
public HandBookTaskConfig2()
{
    m_HasBonus = false;
}
		/// <summary>
		/// Returns false on later calls without reading again. The first call sets the fields
		/// through the setters, which do not call Initialize, and then returns the base result.
		/// </summary>
		public override bool Initialize()
		{
            if(m_Initialized)
            {
                return false;
            }
            this.Group = this.QueryInt("Group");
            this.Type = this.QueryInt("Type");
            this.Cond = this.QueryInt("Cond");
            this.Arg = this.QueryInt("Arg");
			return base.Initialize();
		}
	}
}
