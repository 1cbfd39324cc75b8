/*
 * Holds one row of a second puzzle task table with the same eleven columns: sequence number,
 * TaskId, Cond, TaskArg, Reset and three bonus id and count pairs. The first getter call triggers
 * Initialize, which reads every column through QueryInt. After m_Initialized is set, the getters
 * return their fields without querying again.
 */
using ETModel;


namespace ETHotfix
{
	public class HalloweenPuzzleTaskConfig_3180 : ThemeTaskConfig
	{

		/// <summary>
		/// These fields keep the int default of 0 until Initialize assigns them.
		/// </summary>
		protected int m_No;

		protected int m_TaskId;

		protected int m_Cond;

		protected int m_TaskArg;

		protected int m_Reset;

		protected int m_BonusId1;

		protected int m_BonusNum1;

		protected int m_BonusId2;

		protected int m_BonusNum2;

		protected int m_BonusId3;

		protected int m_BonusNum3;

		// 序号
		public override int No {
			get {
				Initialize();
				return m_No;
			}
			
			protected set { m_No = value; }
			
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

		// 任务参数
		public override int TaskArg {
			get {
				Initialize();
				return m_TaskArg;
			}
			
			protected set { m_TaskArg = value; }
			
		}

		// 刷新方式
		public override int Reset {
			get {
				Initialize();
				return m_Reset;
			}
			
			protected set { m_Reset = value; }
			
		}

		/// <summary>
		/// Not an override, so the bonus columns can be read only through a
		/// HalloweenPuzzleTaskConfig_3180 reference.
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

		public HalloweenPuzzleTaskConfig_3180()
		{
			// m_HasBonus is set to true before any column is loaded.
			m_HasBonus = true;
		}
		
		public override bool Initialize()
		{
			// When m_Initialized is already true, the method returns false and leaves every field
			// as it is.
			if (m_Initialized)
			{
				return false;
			}
			
			// Column names must match the table headers exactly. For example, "TaskArg" fills
			// TaskArg and "Reset" fills Reset.
			No = QueryInt("No");
			TaskId = QueryInt("TaskId");
			Cond = QueryInt("Cond");
			TaskArg = QueryInt("TaskArg");
			Reset = QueryInt("Reset");
			BonusId1 = QueryInt("BonusId1");
			BonusNum1 = QueryInt("BonusNum1");
			BonusId2 = QueryInt("BonusId2");
			BonusNum2 = QueryInt("BonusNum2");
			BonusId3 = QueryInt("BonusId3");
			BonusNum3 = QueryInt("BonusNum3");

			// The base Initialize is called last, once all columns of this row are stored.
			return base.Initialize();
		}
	}
}
