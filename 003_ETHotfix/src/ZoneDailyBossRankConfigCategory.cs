/*
 * Pairs a daily boss ranking reward table with its row type. ZoneDailyBossRankConfigCategory reads
 * "ZoneDailyBossRankConfig" and becomes the static Instance after base.EndInit. Each
 * ZoneDailyBossRankConfig row overrides Max and Min and adds three BonusId/BonusNum pairs. All
 * eight columns are read on the first getter call.
 */
using ETModel;
using System;

namespace ETHotfix
{
	/// <summary>
	/// This carries the same numeric attribute argument as YummySynthesisRankConfigCategory, unlike
	/// the bare [Config] elsewhere.
	/// </summary>
	[Config(1073742080)]
	public class ZoneDailyBossRankConfigCategory : RankBonusConfigCategory
	{
		public static ZoneDailyBossRankConfigCategory Instance;
		
		public override Type ConfigType { get { return typeof(ZoneDailyBossRankConfig); }}

        public override string ConfigFile { get { return "ZoneDailyBossRankConfig"; }}
		
		/// <summary>
		/// Instance is assigned only after base.EndInit returns, and a later category instance
		/// overwrites it.
		/// </summary>
		public override void EndInit()
        {
	        base.EndInit();
            Instance = this;
        }
	}

	public class ZoneDailyBossRankConfig : RankBonusConfig 
	{
		protected int m_Max;

		protected int m_Min;

		protected int m_BonusId1;

		protected int m_BonusNum1;

		protected int m_BonusId2;

		protected int m_BonusNum2;

		protected int m_BonusId3;

		protected int m_BonusNum3;

        public override int Max { get { Initialize(); return m_Max; } protected set { this.m_Max = value; }}

        public override int Min { get { Initialize(); return m_Min; } protected set { this.m_Min = value; }}

        public int BonusId1 { get { Initialize(); return m_BonusId1; } protected set { this.m_BonusId1 = value; }}

        public int BonusNum1 { get { Initialize(); return m_BonusNum1; } protected set { this.m_BonusNum1 = value; }}

        public int BonusId2 { get { Initialize(); return m_BonusId2; } protected set { this.m_BonusId2 = value; }}

        public int BonusNum2 { get { Initialize(); return m_BonusNum2; } protected set { this.m_BonusNum2 = value; }}

        public int BonusId3 { get { Initialize(); return m_BonusId3; } protected set { this.m_BonusId3 = value; }}

        public int BonusNum3 { get { Initialize(); return m_BonusNum3; } protected set { this.m_BonusNum3 = value; }}


        public ZoneDailyBossRankConfig(){
            m_HasBonus = true;
        }

        /// <summary>
        /// The assignments use setters that skip Initialize, which avoids recursion. Example: a row
        /// with Min 4 and Max 10 yields those values on first read, after all eight QueryInt calls
        /// have run.
        /// </summary>
        public override bool Initialize() {
            if (m_Initialized) {
                return false;
            }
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
