/*
 * Describes one row with a NeedScore value, three bonus id/count pairs and MRankScore. Each getter
 * calls Initialize first, so the fields are filled from the row the first time any property is
 * read. Initialize reads every column once and then hands off to base.Initialize.
 */
namespace ETHotfix
{
	public class VoidClashBattleDanConfig : ETModel.IConfig
	{
		protected int m_NeedScore;
		protected int m_BonusId1;
		protected int m_BonusNum1;
		protected int m_BonusId2;
		protected int m_BonusNum2;
		protected int m_BonusId3;
		protected int m_BonusNum3;
		protected int m_MRankScore;
		public int NeedScore
		{
			get
			{
				Initialize();
				return m_NeedScore;
			}
			protected set { m_NeedScore = value; }
		}
		public int BonusId1
		{
			get
			{
				Initialize();
				return m_BonusId1;
			}
			protected set { m_BonusId1 = value; }
		}
		public int BonusNum1
		{
			get
			{
				Initialize();
				return m_BonusNum1;
			}
			protected set { m_BonusNum1 = value; }
		}
		public int BonusId2
		{
			get
			{
				Initialize();
				return m_BonusId2;
			}
			protected set { m_BonusId2 = value; }
		}
		public int BonusNum2
		{
			get
			{
				Initialize();
				return m_BonusNum2;
			}
			protected set { m_BonusNum2 = value; }
		}
		public int BonusId3
		{
			get
			{
				Initialize();
				return m_BonusId3;
			}
			protected set { m_BonusId3 = value; }
		}
		public int BonusNum3
		{
			get
			{
				Initialize();
				return m_BonusNum3;
			}
			protected set { m_BonusNum3 = value; }
		}
		public int MRankScore
		{
			get
			{
				Initialize();
				return m_MRankScore;
			}
			protected set { m_MRankScore = value; }
		}
		/// <summary>
		/// Unlike VoidClashBattleConfig, which clears m_HasBonus, this row sets it true.
		/// </summary>
		public VoidClashBattleDanConfig()
		{
			m_HasBonus = true;
		}
		/// <summary>
		/// Returns false when m_Initialized is already set, so a repeat call neither re-reads nor
		/// re-runs base.Initialize; otherwise the result comes from base.Initialize.
		/// </summary>
		public override bool Initialize()
		{
			if (m_Initialized)
			{
				return false;
			}
			
			// The protected setters write the fields directly and never call Initialize, so these
			// assignments do not recurse.
			NeedScore = QueryInt("NeedScore");
			BonusId1 = QueryInt("BonusId1");
			BonusNum1 = QueryInt("BonusNum1");
			BonusId2 = QueryInt("BonusId2");
			BonusNum2 = QueryInt("BonusNum2");
			BonusId3 = QueryInt("BonusId3");
			BonusNum3 = QueryInt("BonusNum3");
			MRankScore = QueryInt("MRankScore");
			return base.Initialize();
		}
	}
}
