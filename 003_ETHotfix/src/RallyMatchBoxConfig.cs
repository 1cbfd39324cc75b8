/*
 * Describes a box row with No, Loops, Star and two reward pairs. Any getter calls Initialize,
 * which returns false if m_Initialized is set; otherwise it copies the seven named columns through
 * setters that skip Initialize and then returns base.Initialize. The constructor sets m_HasBonus
 * to true.
 */
using ETModel;

namespace ETHotfix
{
	public class RallyMatchBoxConfig : ThemeConfig 
	{
		protected int m_No;
		protected int m_Loops;
		protected int m_Star;
		protected int m_BonusId1;
		protected int m_BonusNum1;
		protected int m_BonusId2;
		protected int m_BonusNum2;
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
		public override int Loops{
			get
			{
				Initialize();
				return m_Loops;
			}
			protected set
			{
				m_Loops = value;
			}
		}
		/// <summary>
		/// Star and the two BonusIdN/BonusNumN pairs are declared here rather than overridden, so
		/// they are reachable only through a RallyMatchBoxConfig reference.
		/// </summary>
		public int Star{
			get
			{
				Initialize();
				return m_Star;
			}
			protected set
			{
				m_Star = value;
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
		public int BonusId2{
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
		public int BonusNum2{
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

		public RallyMatchBoxConfig()
		{
			m_HasBonus = true;
		}

		public override bool Initialize()
		{
			if(m_Initialized)
				return false;
			No = QueryInt("No");
			Loops = QueryInt("Loops");
			Star = QueryInt("Star");
			BonusId1 = QueryInt("BonusId1");
			BonusNum1 = QueryInt("BonusNum1");
			BonusId2 = QueryInt("BonusId2");
			BonusNum2 = QueryInt("BonusNum2");
			return base.Initialize();
		}
	}

}
