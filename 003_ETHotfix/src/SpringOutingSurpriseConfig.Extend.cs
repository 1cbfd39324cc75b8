/*
 * A theme row for the spring outing surprise table. It overrides ThemeConfig's Loops, No and Name
 * and adds quality, game system, rate and one bonus slot. Getters call Initialize first, which
 * fills every field from the row and does nothing further once m_Initialized is set.
 */
using ETModel;

namespace ETHotfix
{
    public class SpringOutingSurpriseConfig : ThemeConfig
    {
		protected int m_Loops;
		protected int m_No;
		protected int m_Quality;
		/// <summary>
		/// SpringOutingSurpriseConfigCategory indexes rows by this key.
		/// </summary>
		protected int m_GameSys;
		protected int m_Rate;
		protected string m_Name;
		protected int m_BonusId1;
		protected int m_BonusNum1;

		public override int Loops
		{
			get { Initialize(); return m_Loops; }
			protected set { m_Loops = value; }
		}
		public override int No
		{
			get { Initialize(); return m_No; }
			protected set { m_No = value; }
		}
		public int Quality
		{
			get { Initialize(); return m_Quality; }
			protected set { m_Quality = value; }
		}
		public int GameSys
		{
			get { Initialize(); return m_GameSys; }
			protected set { m_GameSys = value; }
		}
		public int Rate
		{
			get { Initialize(); return m_Rate; }
			protected set { m_Rate = value; }
		}
		public override string Name
		{
			get { Initialize(); return m_Name; }
			protected set { m_Name = value; }
		}
		public int BonusId1
		{
			get { Initialize(); return m_BonusId1; }
			protected set { m_BonusId1 = value; }
		}
		public int BonusNum1
		{
			get { Initialize(); return m_BonusNum1; }
			protected set { m_BonusNum1 = value; }
		}

		public SpringOutingSurpriseConfig()
		{
			// Set true to match the BonusId1 and BonusNum1 columns.
			m_HasBonus = true;
		}

		public override bool Initialize()
		{
			if (m_Initialized)
			{
				return false;
			}
			Loops = QueryInt("Loops");
			No = QueryInt("No");
			Quality = QueryInt("Quality");
			GameSys = QueryInt("GameSys");
			Rate = QueryInt("Rate");
			Name = QueryString("Name");
			BonusId1 = QueryInt("BonusId1");
			BonusNum1 = QueryInt("BonusNum1");
			return base.Initialize();
		}
    }
}
