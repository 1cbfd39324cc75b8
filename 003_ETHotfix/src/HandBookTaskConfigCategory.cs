/*
 * Declares the category that loads HandBookTaskConfig rows and exposes itself as Instance after
 * EndInit, along with the row type. Each row holds a DataId, a task Type with its Cond and Arg,
 * and one bonus given as item type, count and id. Row fields are filled lazily: each getter calls
 * Initialize, which reads all seven values on its first call and returns false on later calls. The
 * constructor marks rows of this type as carrying a bonus.
 */
using ETModel;


namespace ETHotfix
{
	[Config((int)(AppType.ClientH | AppType.GameServer))]
	public partial class HandBookTaskConfigCategory: ACategory<HandBookTaskConfig>
	{
        public override System.Type ConfigType { get { return typeof(HandBookTaskConfig); } }
        public override string ConfigFile { get { return "HandBookTaskConfig"; } }
        /// <summary>
        /// Set in EndInit once the base has finished. Code reading it earlier finds no category.
        /// </summary>
        public static HandBookTaskConfigCategory Instance ;
        public override void EndInit()
        {
            base.EndInit();
            Instance = this;
        }
    }


	public partial class HandBookTaskConfig: IConfig
	{
        /// <summary>
        /// Resolved by Type on first access and cached. A null result is looked up again on every
        /// access.
        /// </summary>
        public TaskPoolConfig Task{ get { return m_Task == null ? m_Task = TaskPoolConfigCategory.Instance.Get(this.Type) : m_Task; } }
        
        private TaskPoolConfig m_Task;
        /// <summary>
        /// 是否已完成
        /// </summary>
        public bool IsComplete(Role role)
        {
            // Complete when the role's progress for this Type and Arg is at least Cond. For
            // example, Cond 10 with progress 12 returns true.
            int progress = role.GetTaskProg(Type, Arg);
            return progress >= Cond;
        }
    }

	public partial class HandBookTaskConfig
	{
			/// <summary>
			/// 图鉴ID
			/// </summary>
			public int DataId
    	{ 
    		get
    		{
    			Initialize();
    			return m_DataId;
    		}
			protected set { this.m_DataId = value; }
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

			/// <summary>
			/// 奖励类型
			/// </summary>
			public ItemType BonusType1
    	{ 
    		get
    		{
    			Initialize();
    			return m_BonusType1;
    		}
			protected set { this.m_BonusType1 = value; }
		} 

			/// <summary>
			/// 数量
			/// </summary>
			public int BonusNum1
    	{ 
    		get
    		{
    			Initialize();
    			return m_BonusNum1;
    		}
			protected set { this.m_BonusNum1 = value; }
		} 

			/// <summary>
			/// 对应类型的 id
			/// </summary>
			public int BonusId1
    	{ 
    		get
    		{
    			Initialize();
    			return m_BonusId1;
    		}
			protected set { this.m_BonusId1 = value; }
		} 
		protected int m_DataId ; 
		protected int m_Type ; 
		protected int m_Cond ; 
		protected int m_Arg ; 
		protected ItemType m_BonusType1 ; 
		protected int m_BonusNum1 ; 
		protected int m_BonusId1 ; 
public HandBookTaskConfig()
{
    m_HasBonus = true;
}
		/// <summary>
		/// Only the setters are used here, because reading a getter before the base call would call
		/// Initialize again.
		/// </summary>
		public override bool Initialize()
		{
            if(m_Initialized)
            {
                return false;
            }
            this.DataId = this.QueryInt("DataId");
            this.Type = this.QueryInt("Type");
            this.Cond = this.QueryInt("Cond");
            this.Arg = this.QueryInt("Arg");
            // BonusType1 is parsed as an ItemType enum value, while the other six fields are read
            // as integers.
            this.BonusType1 = this.QueryEnum<ItemType>("BonusType1");
            this.BonusNum1 = this.QueryInt("BonusNum1");
            this.BonusId1 = this.QueryInt("BonusId1");
			return base.Initialize();
		}
	}
}
