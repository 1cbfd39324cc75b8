/*
 * Holds one row of a theme puzzle table: a sequence number and a single bonus id and count. The
 * first getter call runs Initialize, which reads the three columns through QueryInt. After
 * m_Initialized is set, the getters return the stored values.
 */
using ETModel;


namespace ETHotfix
{
	public class HalloweenPuzzleConfig : ThemeConfig
	{

		protected int m_No;

		protected int m_BonusId1;

		protected int m_BonusNum1;

		// 序号
		public override int No {
			get {
				Initialize();
				return m_No;
			}
			
			protected set { m_No = value; }
			
		}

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

		public HalloweenPuzzleConfig()
		{
			m_HasBonus = true;
		}
		
		public override bool Initialize()
		{
			if (m_Initialized)
			{
				return false;
			}
			
			No = QueryInt("No");
			BonusId1 = QueryInt("BonusId1");
			BonusNum1 = QueryInt("BonusNum1");

			return base.Initialize();
		}
	}
}
