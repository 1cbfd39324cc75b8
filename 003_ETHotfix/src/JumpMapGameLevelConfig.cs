/*
 * Holds one level row of the jump map game: a Group, a Score and three pairs of BonusId and
 * BonusNum columns. Initialize reads all of them lazily on the first property access.
 */
using ETModel;

namespace ETHotfix
{
	public class JumpMapGameLevelConfig : IConfig
	{
		protected int m_Group;

		public int Group
		{
			get { Initialize(); return m_Group; }
			protected set { m_Group = value; } 
		}

		protected int m_Score;

		public int Score
		{
			get { Initialize(); return m_Score; }
			protected set { m_Score = value; } 
		}

		protected int m_BonusId1;

		public int BonusId1
		{
			get { Initialize(); return m_BonusId1; }
			protected set { m_BonusId1 = value; } 
		}

		protected int m_BonusNum1;

		public int BonusNum1
		{
			get { Initialize(); return m_BonusNum1; }
			protected set { m_BonusNum1 = value; } 
		}

		protected int m_BonusId2;

		public int BonusId2
		{
			get { Initialize(); return m_BonusId2; }
			protected set { m_BonusId2 = value; } 
		}

		protected int m_BonusNum2;

		public int BonusNum2
		{
			get { Initialize(); return m_BonusNum2; }
			protected set { m_BonusNum2 = value; } 
		}

		protected int m_BonusId3;

		public int BonusId3
		{
			get { Initialize(); return m_BonusId3; }
			protected set { m_BonusId3 = value; } 
		}

		protected int m_BonusNum3;

		public int BonusNum3
		{
			get { Initialize(); return m_BonusNum3; }
			protected set { m_BonusNum3 = value; } 
		}

		/// <summary>
		/// Unlike the item tables, these rows set the inherited m_HasBonus flag to true.
		/// </summary>
		public JumpMapGameLevelConfig()
		{
			m_HasBonus = true;
		}

		/// <summary>
		/// Returns false without reading when the row is already initialized. Otherwise it fills
		/// all eight fields from their columns and returns the result of base.Initialize.
		/// </summary>
		public override bool Initialize()
		{
			if (m_Initialized)
				return false;

			Group = QueryInt("Group");
			Score = QueryInt("Score");
			BonusId1 = QueryInt("BonusId1");
			BonusNum1 = QueryInt("BonusNum1");
			BonusId2 = QueryInt("BonusId2");
			BonusNum2 = QueryInt("BonusNum2");
			BonusId3 = QueryInt("BonusId3");
			BonusNum3 = QueryInt("BonusNum3");
			return base.Initialize();
		}
	}
}
