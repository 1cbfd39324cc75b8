/*
 * Describes play task rows. A PlayTaskConfig row points to a PlayTaskPoolConfig entry through
 * TaskId, and every read of Task resolves it through PlayTaskPoolConfigCategory.Instance.
 * PlayTaskPoolConfig loads its fields lazily: each getter calls Initialize, which queries the
 * row's columns on the first call and returns false on later calls. OnInitialized fills in a
 * default description key when Desc comes back empty.
 */
using ETModel;

namespace ETHotfix
{
	public class PlayTaskConfig : IConfig
	{
		public virtual int Level { get; protected set; }
		public virtual int Group { get; protected set; }
		public virtual int TypeSort { get; protected set; }
		public virtual int MainType { get; protected set; }
		public virtual int TaskId { get; protected set; }
		public virtual long Cond { get; protected set; }
		public virtual int TaskArg { get; protected set; }
		public virtual bool Disable { get; protected set; }

		/// <summary>
		/// The result is not cached, so each read does a category lookup.
		/// PlayTaskPoolConfigCategory.Instance must already be set.
		/// </summary>
		public PlayTaskPoolConfig Task { get { return PlayTaskPoolConfigCategory.Instance.Get(TaskId); } }

		protected override void OnInitialized()
		{
			base.OnInitialized();
 
		}
	}	
	
	public class PlayTaskPoolConfig : IConfig
	{
		public const int Daily_GJ_Pass_1 = 10001;
		public const int Daily_GJ_Pass_2 = 10002;
		public const int Daily_GJ_Pass_3 = 10003;
		public const int Daily_GJ_Pass_4 = 10004;
		public const int GJ_Pass_1 = 20001;
		public const int GJ_Pass_2 = 20002;
		public const int GJ_Pass_3 = 20003;
		public const int GJ_Pass_4 = 20004;
		public const int GJ_Reset = 20005;	
		public const int GJ_Power = 20006;			
		
		/// <summary>
		/// Every named constant here is above 10000, so each of them counts as specific.
		/// </summary>
		public bool IsSpecific => Id > 10000;

		protected int m_UnlockId;
		protected JumpType m_JumpType;
		protected string m_Desc;
		protected TaskDescType m_TaskDescType;
		protected bool m_Disable;
 
		protected override void OnInitialized()
		{
			base.OnInitialized();
			// Reading Desc here calls Initialize again. A null or empty column gets a key built
			// from Id: for example, Id 20005 becomes Task_Desc_20005.
			if (string.IsNullOrEmpty(Desc))
			{
				Desc = $"Task_Desc_{Id}";
			}
		}
		
		public int UnlockId
		{
			get
			{
				Initialize();
				return m_UnlockId;
			}
			protected set
			{
				m_UnlockId = value;
			}
		}
		public JumpType JumpType
		{
			get
			{
				Initialize();
				return m_JumpType;
			}
			protected set
			{
				m_JumpType = value;
			}
		}
		public string Desc
		{
			get
			{
				Initialize();
				return m_Desc;
			}
			protected set
			{
				m_Desc = value;
			}
		}
		public TaskDescType TaskDescType
		{
			get
			{
				Initialize();
				return m_TaskDescType;
			}
			protected set
			{
				m_TaskDescType = value;
			}
		}
		public bool Disable
		{
			get
			{
				Initialize();
				return m_Disable;
			}
			protected set
			{
				m_Disable = value;
			}
		}
		public PlayTaskPoolConfig()
		{
			m_HasBonus = false;
		}
		public override bool Initialize()
		{
			// Fields are queried only on the first call, which keeps the lazy getters cheap after
			// that.
			if (m_Initialized)
			{
				return false;
			}
			UnlockId = QueryInt("UnlockId");
			JumpType = QueryEnum<JumpType>("JumpType");
			Desc = QueryString("Desc");
			TaskDescType = QueryEnum<TaskDescType>("TaskDescType");
			Disable = QueryBoolean("Disable");
			return base.Initialize();
		}
	}
}
