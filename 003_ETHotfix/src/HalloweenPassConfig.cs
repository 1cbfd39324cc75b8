/*
 * Holds one row of a theme pass table: a cycle, a level number, a condition and four bonus id and
 * count pairs. Each getter calls Initialize before it returns a value, so the first read loads all
 * eleven columns through QueryInt. After m_Initialized is true, reads return the stored fields
 * without further queries.
 */
using ETModel;


namespace ETHotfix
{
	public class HalloweenPassConfig : ThemeConfig
	{

		/// <summary>
		/// These fields stay 0 until Initialize writes them through the setters.
		/// </summary>
		protected int m_Loops;

		protected int m_No;

		protected int m_Cond;

		protected int m_BonusId1;

		protected int m_BonusNum1;

		protected int m_BonusId2;

		protected int m_BonusNum2;

		protected int m_BonusId3;

		protected int m_BonusNum3;

		protected int m_BonusId4;

		protected int m_BonusNum4;

		// 周期
		public override int Loops {
			get {
				Initialize();
				return m_Loops;
			}
			
			protected set { m_Loops = value; }
			
		}

		// 等级
		public override int No {
			get {
				Initialize();
				return m_No;
			}
			
			protected set { m_No = value; }
			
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
		/// Because this is not an override, code that holds a ThemeConfig sees only Loops, No and
		/// Cond from this row.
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

		public int BonusId4 {
			get {
				Initialize();
				return m_BonusId4;
			}
			
			protected set { m_BonusId4 = value; }
			
		}

		public int BonusNum4 {
			get {
				Initialize();
				return m_BonusNum4;
			}
			
			protected set { m_BonusNum4 = value; }
			
		}

		public HalloweenPassConfig()
		{
			// The constructor marks the row as carrying a bonus by setting the inherited
			// m_HasBonus to true.
			m_HasBonus = true;
		}
		
		public override bool Initialize()
		{
			// If the row is already initialized, the method returns false and makes no query.
			if (m_Initialized)
			{
				return false;
			}
			
			// The setters only assign, so writing through them here does not call Initialize
			// again.
			Loops = QueryInt("Loops");
			No = QueryInt("No");
			Cond = QueryInt("Cond");
			BonusId1 = QueryInt("BonusId1");
			BonusNum1 = QueryInt("BonusNum1");
			BonusId2 = QueryInt("BonusId2");
			BonusNum2 = QueryInt("BonusNum2");
			BonusId3 = QueryInt("BonusId3");
			BonusNum3 = QueryInt("BonusNum3");
			BonusId4 = QueryInt("BonusId4");
			BonusNum4 = QueryInt("BonusNum4");

			// The base Initialize is called once all eleven columns are in place.
			return base.Initialize();
		}
	}
}
