/*
 * Describes a puzzle row with No and one reward pair, BonusId1 and BonusNum1. The first getter
 * call runs Initialize, which returns false if m_Initialized is set and otherwise reads the three
 * columns and returns base.Initialize. The constructor sets m_HasBonus to true.
 */
using ETModel;

namespace ETHotfix
{
	public class RallyPuzzleConfig : ThemeConfig 
	{
		protected int m_No;
		protected int m_BonusId1;
		protected int m_BonusNum1;
		public override int No{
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
		public int BonusId1{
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
		public int BonusNum1{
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

		public RallyPuzzleConfig()
		{
			m_HasBonus = true;
		}

		public override bool Initialize()
		{
			if(m_Initialized)
				return false;
			No = QueryInt("No");
			BonusId1 = QueryInt("BonusId1");
			BonusNum1 = QueryInt("BonusNum1");
			return base.Initialize();
		}
	}

}
