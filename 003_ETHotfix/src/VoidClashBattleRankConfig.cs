/*
 * Describes one rank bracket with the same ten columns, read in the same order, as
 * VoidClashBattleMainRankConfig: Group, Max, Min, three bonus id/count pairs and MRankScore. Every
 * getter calls Initialize before returning its field, so the first property read of any kind loads
 * the whole row.
 */
namespace ETHotfix
{
	public class VoidClashBattleRankConfig : RankBonusConfig
	{
		protected int m_Group;
		protected int m_Max;
		protected int m_Min;
		protected int m_BonusId1;
		protected int m_BonusNum1;
		protected int m_BonusId2;
		protected int m_BonusNum2;
		protected int m_BonusId3;
		protected int m_BonusNum3;
		protected int m_MRankScore;
		/// <summary>
		/// Group, Max and Min override RankBonusConfig members, so lookups made through the base
		/// type still go through this lazy load.
		/// </summary>
		public override int Group
		{
			get
			{
				Initialize();
				return m_Group;
			}
			protected set { m_Group = value; }
		}
		public override int Max
		{
			get
			{
				Initialize();
				return m_Max;
			}
			protected set { m_Max = value; }
		}
		public override int Min
		{
			get
			{
				Initialize();
				return m_Min;
			}
			protected set { m_Min = value; }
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
		public VoidClashBattleRankConfig()
		{
			m_HasBonus = true;
		}
		/// <summary>
		/// A second call finds m_Initialized set and returns false, leaving the fields as first
		/// read; the first call returns whatever base.Initialize returns.
		/// </summary>
		public override bool Initialize()
		{
			if (m_Initialized)
			{
				return false;
			}
			
			// These assignments go through protected setters, which store the value without
			// calling Initialize.
			Group = QueryInt("Group");
			Max = QueryInt("Max");
			Min = QueryInt("Min");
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
