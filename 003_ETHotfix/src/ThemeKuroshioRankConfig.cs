/*
 * A row of Theme/ThemeKuroshioRankConfig, derived from RankBonusConfig, with Group, Max, Min and
 * four BonusId/BonusNum pairs. Values load lazily: each getter calls Initialize, which reads all
 * eleven columns with QueryInt and then returns base.Initialize().
 */
using ETModel;
namespace ETHotfix
{
	public class ThemeKuroshioRankConfig : RankBonusConfig
	{
		protected int m_Group;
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

		/// <summary>
		/// Max is queried before Min, and both are stored as read; this class does not compare or
		/// reorder them.
		/// </summary>
		protected int m_Max;
		public override int Max
		{
			get 
			{ 
				Initialize();
				return m_Max; 
			}
			protected set
			{
				m_Max = value;
			}
		}

		protected int m_Min;
		public override int Min
		{
			get 
			{ 
				Initialize();
				return m_Min; 
			}
			protected set
			{
				m_Min = value;
			}
		}

		protected int m_BonusId1;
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

		protected int m_BonusNum1;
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

		protected int m_BonusId2;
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

		protected int m_BonusNum2;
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

		protected int m_BonusId3;
		public int BonusId3
		{
			get 
			{ 
				Initialize();
				return m_BonusId3; 
			}
			protected set
			{
				m_BonusId3 = value;
			}
		}

		protected int m_BonusNum3;
		public int BonusNum3
		{
			get 
			{ 
				Initialize();
				return m_BonusNum3; 
			}
			protected set
			{
				m_BonusNum3 = value;
			}
		}

		protected int m_BonusId4;
		public int BonusId4
		{
			get 
			{ 
				Initialize();
				return m_BonusId4; 
			}
			protected set
			{
				m_BonusId4 = value;
			}
		}

		/// <summary>
		/// The fourth pair is the last, so this table has one pair fewer than the grade tables,
		/// which read five.
		/// </summary>
		protected int m_BonusNum4;
		public int BonusNum4
		{
			get 
			{ 
				Initialize();
				return m_BonusNum4; 
			}
			protected set
			{
				m_BonusNum4 = value;
			}
		}

		public ThemeKuroshioRankConfig()
		{
			// Fixed at construction, so the inherited flag is true even for a row whose columns
			// have not been read yet.
			m_HasBonus = true;
		}

		public override bool Initialize()
		{
			if (m_Initialized) return false;
		
			// Using setters rather than getters keeps this from recursing, since each getter would
			// call Initialize again while the flag is unset.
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

			return base.Initialize();
		}
	}
}
