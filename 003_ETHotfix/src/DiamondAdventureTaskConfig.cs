/*
 * Holds one row of the diamond adventure task table: a task level, a task type, the value the task
 * requires, and up to three rewards. Each reward is a type, a number and an id. Every getter calls
 * Initialize first, so all twelve fields load together on the first read of any property. The
 * m_Initialized check keeps later calls from reading again. The constructor flags the row as
 * having bonus columns.
 */
using ETModel;

namespace ETHotfix
{
	/// <summary>
	/// 钻石冒险任务表
	/// </summary>
	public class DiamondAdventureTaskConfig : IConfig
	{
		/// <summary>任务等级</summary>
		protected int m_Level;
		
		/// <summary>任务类型（1：体力）</summary>
		protected int m_TaskType;
		
		/// <summary>任务需求值</summary>
		protected int m_NeedValue;
		
		/// <summary>奖励1类型</summary>
		protected ItemType m_BonusType1;
		
		/// <summary>奖励1数量</summary>
		protected int m_BonusNum1;
		
		/// <summary>奖励1ID</summary>
		protected int m_BonusId1;
		
		/// <summary>奖励2类型</summary>
		protected ItemType m_BonusType2;
		
		/// <summary>奖励2数量</summary>
		protected int m_BonusNum2;
		
		/// <summary>奖励2ID</summary>
		protected int m_BonusId2;
		
		/// <summary>奖励3类型</summary>
		protected ItemType m_BonusType3;
		
		/// <summary>奖励3数量</summary>
		protected int m_BonusNum3;
		
		/// <summary>奖励3ID</summary>
		protected int m_BonusId3;
		
				
		/// <summary>任务等级</summary>
		public int Level
		{
			// Lazy read shared by all properties here. Loading happens inside Initialize, not in
			// the constructor.
			get
			{
				Initialize();
				return m_Level;
			}
			protected set => m_Level = value;
		}

				
        /// <summary>任务类型（1：体力）</summary>
		public int TaskType
		{
			get
			{
				Initialize();
				return m_TaskType;
			}
			protected set => m_TaskType = value;
		}

				
        /// <summary>任务需求值</summary>
		public int NeedValue
		{
			get
			{
				Initialize();
				return m_NeedValue;
			}
			protected set => m_NeedValue = value;
		}

				
        /// <summary>奖励1类型</summary>
		public ItemType BonusType1
		{
			get
			{
				Initialize();
				return m_BonusType1;
			}
			protected set => m_BonusType1 = value;
		}

				
        /// <summary>奖励1数量</summary>
		public int BonusNum1
		{
			get
			{
				Initialize();
				return m_BonusNum1;
			}
			protected set => m_BonusNum1 = value;
		}

				
        /// <summary>奖励1ID</summary>
		public int BonusId1
		{
			get
			{
				Initialize();
				return m_BonusId1;
			}
			protected set => m_BonusId1 = value;
		}

				
        /// <summary>奖励2类型</summary>
		public ItemType BonusType2
		{
			get
			{
				Initialize();
				return m_BonusType2;
			}
			protected set => m_BonusType2 = value;
		}

				
        /// <summary>奖励2数量</summary>
		public int BonusNum2
		{
			get
			{
				Initialize();
				return m_BonusNum2;
			}
			protected set => m_BonusNum2 = value;
		}

				
        /// <summary>奖励2ID</summary>
		public int BonusId2
		{
			get
			{
				Initialize();
				return m_BonusId2;
			}
			protected set => m_BonusId2 = value;
		}

				
        /// <summary>奖励3类型</summary>
		public ItemType BonusType3
		{
			get
			{
				Initialize();
				return m_BonusType3;
			}
			protected set => m_BonusType3 = value;
		}

				
        /// <summary>奖励3数量</summary>
		public int BonusNum3
		{
			get
			{
				Initialize();
				return m_BonusNum3;
			}
			protected set => m_BonusNum3 = value;
		}

				
        /// <summary>奖励3ID</summary>
		public int BonusId3
		{
			get
			{
				Initialize();
				return m_BonusId3;
			}
			protected set => m_BonusId3 = value;
		}
		
		/// <summary>
		/// m_HasBonus is set before any Initialize call, so it holds from construction on.
		/// </summary>
		public DiamondAdventureTaskConfig()
		{
			m_HasBonus = true;
		}

		/// <summary>
		/// Returns false when the row is already initialized. Otherwise it fills every field and
		/// returns the base result.
		/// </summary>
		public override bool Initialize()
		{
			if (m_Initialized)
			{
				return false;
			}
			// Writes go through the protected setters, because calling the getters here would
			// re-enter Initialize.
			Level = QueryInt("Level");
			TaskType = QueryInt("TaskType");
			NeedValue = QueryInt("NeedValue");
			// Each reward is read as a type, number and id triple, in column order 1, 2, 3.
			BonusType1 = QueryEnum<ItemType>("BonusType1");
			BonusNum1 = QueryInt("BonusNum1");
			BonusId1 = QueryInt("BonusId1");
			BonusType2 = QueryEnum<ItemType>("BonusType2");
			BonusNum2 = QueryInt("BonusNum2");
			BonusId2 = QueryInt("BonusId2");
			BonusType3 = QueryEnum<ItemType>("BonusType3");
			BonusNum3 = QueryInt("BonusNum3");
			BonusId3 = QueryInt("BonusId3");
			return base.Initialize();
		}
	}
}
