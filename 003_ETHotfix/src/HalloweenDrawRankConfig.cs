/*
 * Holds one row of a rank-bonus table: a Group, a Max and Min rank bound, and five bonus id and
 * count pairs. Every getter calls Initialize before it returns its field, so the first read of any
 * property loads all thirteen columns at once through QueryInt. Once m_Initialized is true,
 * Initialize returns at once and the getters only return the stored fields. The protected setters
 * only assign, so Initialize can write through them without calling itself again.
 */
using ETModel;


namespace ETHotfix
{
	public class HalloweenDrawRankConfig : RankBonusConfig
	{

		/// <summary>
		/// Only Initialize fills these backing fields in this class, so until it runs they hold the
		/// int default of 0.
		/// </summary>
		protected int m_Group;

		protected int m_Max;

		protected int m_Min;

		protected int m_BonusId1;

		protected int m_BonusNum1;

		protected int m_BonusId2;

		protected int m_BonusNum2;

		protected int m_BonusId3;

		protected int m_BonusNum3;

		protected int m_BonusId4;

		protected int m_BonusNum4;

		protected int m_BonusId5;

		protected int m_BonusNum5;

		// 阵营(字段可选)
		public override int Group {
			get {
				Initialize();
				return m_Group;
			}
			
			protected set { m_Group = value; }
			
		}

		// 最高排名
		public override int Max {
			get {
				Initialize();
				return m_Max;
			}
			
			protected set { m_Max = value; }
			
		}

		// 最低排名
		public override int Min {
			get {
				Initialize();
				return m_Min;
			}
			
			protected set { m_Min = value; }
			
		}

		/// <summary>
		/// This is declared without override, so code that holds a RankBonusConfig reference does
		/// not reach this getter.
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

		public int BonusId5 {
			get {
				Initialize();
				return m_BonusId5;
			}
			
			protected set { m_BonusId5 = value; }
			
		}

		public int BonusNum5 {
			get {
				Initialize();
				return m_BonusNum5;
			}
			
			protected set { m_BonusNum5 = value; }
			
		}

		public HalloweenDrawRankConfig()
		{
			// The constructor sets the inherited m_HasBonus flag to true before any column is
			// read.
			m_HasBonus = true;
		}
		
		public override bool Initialize()
		{
			// A repeat call returns false without querying, which keeps the Initialize call in
			// every getter cheap once m_Initialized is set.
			if (m_Initialized)
			{
				return false;
			}
			
			// Columns are looked up by exact name, so these strings must match the column headers
			// in the table file.
			Group = QueryInt("Group");
			Max = QueryInt("Max");
			Min = QueryInt("Min");
			BonusId1 = QueryInt("BonusId1");
			BonusNum1 = QueryInt("BonusNum1");
			BonusId2 = QueryInt("BonusId2");
			BonusNum2 = QueryInt("BonusNum2");
			BonusId3 = QueryInt("BonusId3");
			BonusNum3 = QueryInt("BonusNum3");
			BonusId4 = QueryInt("BonusId4");
			BonusNum4 = QueryInt("BonusNum4");
			BonusId5 = QueryInt("BonusId5");
			BonusNum5 = QueryInt("BonusNum5");

			// On a first load, this override returns whatever the base Initialize returns.
			return base.Initialize();
		}
	}
}
