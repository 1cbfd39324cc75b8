/*
 * Holds one row of a theme task table: Group, TaskId, Cond and three bonus id and count pairs.
 * Each getter calls Initialize first, so the first read of any property loads all nine columns
 * through QueryInt. Once m_Initialized is set, later reads return the stored fields without
 * querying again.
 */
using ETModel;


namespace ETHotfix
{
	public class HalloweenDrawTaskConfig : ThemeTaskConfig
	{

		/// <summary>
		/// These fields are filled by Initialize through the protected setters, and they stay 0
		/// until it runs.
		/// </summary>
		protected int m_Group;

		protected int m_TaskId;

		protected int m_Cond;

		protected int m_BonusId1;

		protected int m_BonusNum1;

		protected int m_BonusId2;

		protected int m_BonusNum2;

		protected int m_BonusId3;

		protected int m_BonusNum3;

		// 阵营(字段可选)
		public override int Group {
			get {
				Initialize();
				return m_Group;
			}
			
			protected set { m_Group = value; }
			
		}

		// 任务ID
		public override int TaskId {
			get {
				Initialize();
				return m_TaskId;
			}
			
			protected set { m_TaskId = value; }
			
		}

		// 触发条件
		public override int Cond {
			get {
				Initialize();
				return m_Cond;
			}
			
			protected set { m_Cond = value; }
			
		}

		/// <summary>
		/// This property is not an override, so a ThemeTaskConfig reference cannot read it.
		/// </summary>
		public int BonusId1 {
			get {
				Initialize();
				return m_BonusId1;
			}
			
			protected set { m_BonusId1 = value; }
			
		}

		public int BonusNum1 {
			get {
				Initialize();
				return m_BonusNum1;
			}
			
			protected set { m_BonusNum1 = value; }
			
		}

		public int BonusId2 {
			get {
				Initialize();
				return m_BonusId2;
			}
			
			protected set { m_BonusId2 = value; }
			
		}

		public int BonusNum2 {
			get {
				Initialize();
				return m_BonusNum2;
			}
			
			protected set { m_BonusNum2 = value; }
			
		}

		public int BonusId3 {
			get {
				Initialize();
				return m_BonusId3;
			}
			
			protected set { m_BonusId3 = value; }
			
		}

		public int BonusNum3 {
			get {
				Initialize();
				return m_BonusNum3;
			}
			
			protected set { m_BonusNum3 = value; }
			
		}

		public HalloweenDrawTaskConfig()
		{
			// The inherited m_HasBonus flag is set to true at construction.
			m_HasBonus = true;
		}
		
		public override bool Initialize()
		{
			// An already initialized row returns false and keeps its current field values.
			if (m_Initialized)
			{
				return false;
			}
			
			// The setters only assign, so writing through them here does not re-enter Initialize.
			Group = QueryInt("Group");
			TaskId = QueryInt("TaskId");
			Cond = QueryInt("Cond");
			BonusId1 = QueryInt("BonusId1");
			BonusNum1 = QueryInt("BonusNum1");
			BonusId2 = QueryInt("BonusId2");
			BonusNum2 = QueryInt("BonusNum2");
			BonusId3 = QueryInt("BonusId3");
			BonusNum3 = QueryInt("BonusNum3");

			// The base Initialize runs last, after every column of this row has been stored.
			return base.Initialize();
		}
	}
}
