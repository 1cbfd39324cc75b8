/*
 * Pairs a ranking reward table with its row type. YummySynthesisRankConfigCategory derives from
 * RankGroupBonusConfigCategory, names "Theme/YummySynthesisRankConfig" as its source, and stores
 * itself in the static Instance after base.EndInit. Each YummySynthesisRankConfig row overrides
 * the Group, Max and Min properties of RankBonusConfig and adds five BonusId/BonusNum pairs. All
 * thirteen values are read together the first time any getter runs Initialize.
 */
using ETModel;

namespace ETHotfix
{
	/// <summary>
	/// Unlike the bare [Config] on most categories here, this attribute carries a numeric argument,
	/// the same one used on ZoneDailyBossRankConfigCategory.
	/// </summary>
	[Config(1073742080)]
	public class YummySynthesisRankConfigCategory : RankGroupBonusConfigCategory
	{
		public static YummySynthesisRankConfigCategory Instance;
		
		public override System.Type ConfigType { get { return typeof(YummySynthesisRankConfig); }}

        public override string ConfigFile { get { return "Theme/YummySynthesisRankConfig"; }}
		
		/// <summary>
		/// Instance is set only after base.EndInit completes. If base.EndInit throws, any earlier
		/// Instance stays in place.
		/// </summary>
		public override void EndInit()
        {
	        base.EndInit();
            Instance = this;
        }
	}

	/// <summary>
	/// The five bonus pairs are matched by suffix: BonusIdN goes with BonusNumN, for N from 1 to 5.
	/// </summary>
	public class YummySynthesisRankConfig : RankBonusConfig 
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

		protected int m_BonusId4;

		protected int m_BonusNum4;

		protected int m_BonusId5;

		protected int m_BonusNum5;

        /// <summary>
        /// Each getter calls Initialize before returning its field. The first read of any property,
        /// even BonusNum5, loads all columns of the row.
        /// </summary>
        public override int Group { get { Initialize(); return m_Group; } protected set { this.m_Group = value; }}

        public override int Max { get { Initialize(); return m_Max; } protected set { this.m_Max = value; }}

        public override int Min { get { Initialize(); return m_Min; } protected set { this.m_Min = value; }}

        public int BonusId1 { get { Initialize(); return m_BonusId1; } protected set { this.m_BonusId1 = value; }}

        public int BonusNum1 { get { Initialize(); return m_BonusNum1; } protected set { this.m_BonusNum1 = value; }}

        public int BonusId2 { get { Initialize(); return m_BonusId2; } protected set { this.m_BonusId2 = value; }}

        public int BonusNum2 { get { Initialize(); return m_BonusNum2; } protected set { this.m_BonusNum2 = value; }}

        public int BonusId3 { get { Initialize(); return m_BonusId3; } protected set { this.m_BonusId3 = value; }}

        public int BonusNum3 { get { Initialize(); return m_BonusNum3; } protected set { this.m_BonusNum3 = value; }}

        public int BonusId4 { get { Initialize(); return m_BonusId4; } protected set { this.m_BonusId4 = value; }}

        public int BonusNum4 { get { Initialize(); return m_BonusNum4; } protected set { this.m_BonusNum4 = value; }}

        public int BonusId5 { get { Initialize(); return m_BonusId5; } protected set { this.m_BonusId5 = value; }}

        public int BonusNum5 { get { Initialize(); return m_BonusNum5; } protected set { this.m_BonusNum5 = value; }}


        public YummySynthesisRankConfig(){
            m_HasBonus = true;
        }

        /// <summary>
        /// Assignments use the protected setters, which do not call Initialize, so this method is
        /// not re-entered. The early return depends on m_Initialized, which nothing here sets.
        /// Example: if the Max column holds 10 and Min holds 1, the first read of Min runs all
        /// thirteen queries and returns 1, and later reads of Max return 10 without querying again.
        /// </summary>
        public override bool Initialize() {
            if (m_Initialized) {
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
            this.BonusId4 = QueryInt("BonusId4");
            this.BonusNum4 = QueryInt("BonusNum4");
            this.BonusId5 = QueryInt("BonusId5");
            this.BonusNum5 = QueryInt("BonusNum5");
            return base.Initialize();
        }
	}
}
