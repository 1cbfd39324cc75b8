/*
 * Lazily loaded Theme/ThemeHeroPlayConfig row with No, Cond and a single BonusId1/BonusNum1 pair.
 * Any getter triggers Initialize, which fills all four fields while m_Initialized is still false
 * and then returns base.Initialize().
 */
using ETModel;
namespace ETHotfix
{
	public class ThemeHeroPlayConfig : ThemeConfig
	{
		protected int m_No;
		public override int No
		{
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

		protected int m_Cond;
		public override int Cond
		{
			get 
			{ 
				Initialize();
				return m_Cond; 
			}
			protected set
			{
				m_Cond = value;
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

		public ThemeHeroPlayConfig()
		{
			m_HasBonus = true;
		}

		public override bool Initialize()
		{
			// Only setters appear below, because a getter would re-enter this method before the
			// flag is set.
			if (m_Initialized) return false;
		
			No = QueryInt("No");
			Cond = QueryInt("Cond");
			BonusId1 = QueryInt("BonusId1");
			BonusNum1 = QueryInt("BonusNum1");

			return base.Initialize();
		}
	}
}
