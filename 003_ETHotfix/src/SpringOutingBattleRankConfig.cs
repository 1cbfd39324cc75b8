/*
 * Defines the outing battle rank reward table. SpringOutingBattleRankConfigCategory, on
 * RankGroupBonusConfigCategory, binds SpringOutingBattleRankConfig to
 * "Theme/SpringOutingBattleRankConfig" and sets Instance after EndInit. Each row fills itself on
 * its first getter call: Initialize reads Group, Max, Min and three BonusId/BonusNum pairs as
 * ints, then calls base.Initialize.
 */
using ETModel;

namespace ETHotfix
{
	/// <summary>
	/// Same positive flag value as the lamp rank category, 1073742080, without bit 31.
	/// </summary>
	[Config((int) ((1 << 30) | (1 << 8)))]
	public class SpringOutingBattleRankConfigCategory : RankGroupBonusConfigCategory
	{
		/// <summary>
		/// Null before EndInit; the last category to finish EndInit is the one stored.
		/// </summary>
		public static SpringOutingBattleRankConfigCategory Instance;

		public override System.Type ConfigType
		{
			get { return typeof(SpringOutingBattleRankConfig); }
		}

		public override string ConfigFile
		{
			get { return "Theme/SpringOutingBattleRankConfig"; }
		}

		public override void EndInit()
		{
			base.EndInit();
			Instance = this;
		}
	}
	
	/// <summary>
	/// Same shape as the lamp rank row, but with three bonus pairs instead of five.
	/// </summary>
	public class SpringOutingBattleRankConfig: RankBonusConfig
    {
		protected int m_Group;
		public override int Group
        {
			get { Initialize(); return  m_Group; }
			protected set { m_Group = value; }
		}
		
		protected int m_Max;
		public override int Max
        {
			get { Initialize(); return  m_Max; }
			protected set { m_Max = value; }
		}
		
		protected int m_Min;
		public override int Min
        {
			get { Initialize(); return  m_Min; }
			protected set { m_Min = value; }
		}
		
		protected int m_BonusId1;
		public int BonusId1
        {
			get { Initialize(); return  m_BonusId1; }
			protected set { m_BonusId1 = value; }
		}
		
		protected int m_BonusNum1;
		public int BonusNum1
        {
			get { Initialize(); return  m_BonusNum1; }
			protected set { m_BonusNum1 = value; }
		}
		
		protected int m_BonusId2;
		public int BonusId2
        {
			get { Initialize(); return  m_BonusId2; }
			protected set { m_BonusId2 = value; }
		}
		
		protected int m_BonusNum2;
		public int BonusNum2
        {
			get { Initialize(); return  m_BonusNum2; }
			protected set { m_BonusNum2 = value; }
		}
		
		protected int m_BonusId3;
		public int BonusId3
        {
			get { Initialize(); return  m_BonusId3; }
			protected set { m_BonusId3 = value; }
		}
		
		protected int m_BonusNum3;
		public int BonusNum3
        {
			get { Initialize(); return  m_BonusNum3; }
			protected set { m_BonusNum3 = value; }
		}
		


        /// <summary>
        /// Sets m_HasBonus to true; columns load later.
        /// </summary>
        public SpringOutingBattleRankConfig()
        {
            m_HasBonus = true;
        }
		
		/// <summary>
		/// Repeat calls return false; the first reads nine columns and returns base.Initialize's
		/// result.
		/// </summary>
		public override bool Initialize()
        {
			if (m_Initialized)
            {
                return false;
            }
			this.Group = QueryInt("Group");
			this.Max = QueryInt("Max");
			this.Min = QueryInt("Min");
			this.BonusId1 = QueryInt("BonusId1");
			this.BonusNum1 = QueryInt("BonusNum1");
			this.BonusId2 = QueryInt("BonusId2");
			this.BonusNum2 = QueryInt("BonusNum2");
			this.BonusId3 = QueryInt("BonusId3");
			this.BonusNum3 = QueryInt("BonusNum3");
			return base.Initialize();
		}		
	}
}
