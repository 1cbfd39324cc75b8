/*
 * Holds one row of a ranked reward table, mapping a group and a Min/Max pair to up to five reward
 * item/count pairs. Each getter calls Initialize first, so the first property read loads every
 * column in one pass, and later reads skip the work through the m_Initialized check. Group, Max
 * and Min override members of RankBonusConfig. The five BonusId/BonusNum pairs are declared only
 * here, so code holding the base type must cast to reach them.
 */
namespace ETHotfix
{
    /// <summary>
    /// 冰雪节抽奖排行配置.
    /// </summary>
	public class IceSnowDrawRankConfig : RankBonusConfig
	{
        protected int m_Group; 
        /// <summary>
        /// 分组.
        /// </summary>
        public override int Group { get { Initialize(); return m_Group; } protected set { m_Group = value; } }
        protected int m_Max; 
        /// <summary>
        /// 最大.
        /// </summary>
        public override int Max { get { Initialize(); return m_Max; } protected set { m_Max = value; } }
        protected int m_Min; 
        /// <summary>
        /// 最小.
        /// </summary>
        public override int Min { get { Initialize(); return m_Min; } protected set { m_Min = value; } }
        protected int m_BonusId1; // 奖励ID1
/// <summary>
/// 奖励ID1.
/// </summary>
        public int BonusId1 { get { Initialize(); return m_BonusId1; } protected set { m_BonusId1 = value; } }
        protected int m_BonusNum1; // 奖励数量1
/// <summary>
/// 奖励数量1.
/// </summary>
        public int BonusNum1 { get { Initialize(); return m_BonusNum1; } protected set { m_BonusNum1 = value; } }
        protected int m_BonusId2; // 奖励ID2
/// <summary>
/// 奖励ID2.
/// </summary>
        public int BonusId2 { get { Initialize(); return m_BonusId2; } protected set { m_BonusId2 = value; } }
        protected int m_BonusNum2; // 奖励数量2
/// <summary>
/// 奖励数量2.
/// </summary>
        public int BonusNum2 { get { Initialize(); return m_BonusNum2; } protected set { m_BonusNum2 = value; } }
        protected int m_BonusId3; // 奖励ID3
/// <summary>
/// 奖励ID3.
/// </summary>
        public int BonusId3 { get { Initialize(); return m_BonusId3; } protected set { m_BonusId3 = value; } }
        protected int m_BonusNum3; // 奖励数量3
/// <summary>
/// 奖励数量3.
/// </summary>
        public int BonusNum3 { get { Initialize(); return m_BonusNum3; } protected set { m_BonusNum3 = value; } }
        protected int m_BonusId4; // 奖励ID4
/// <summary>
/// 奖励ID4.
/// </summary>
        public int BonusId4 { get { Initialize(); return m_BonusId4; } protected set { m_BonusId4 = value; } }
        protected int m_BonusNum4; // 奖励数量4
/// <summary>
/// 奖励数量4.
/// </summary>
        public int BonusNum4 { get { Initialize(); return m_BonusNum4; } protected set { m_BonusNum4 = value; } }
        protected int m_BonusId5; // 奖励ID5
/// <summary>
/// 奖励ID5.
/// </summary>
        public int BonusId5 { get { Initialize(); return m_BonusId5; } protected set { m_BonusId5 = value; } }
        protected int m_BonusNum5; // 奖励数量5
/// <summary>
/// 奖励数量5.
/// </summary>
        public int BonusNum5 { get { Initialize(); return m_BonusNum5; } protected set { m_BonusNum5 = value; } }
        public IceSnowDrawRankConfig() : base()
		{
			// Sets the base-class flag m_HasBonus to true at construction, so it already holds
			// before any getter triggers the lazy load.
			m_HasBonus = true;
		}
		/// <summary>
		/// 初始化数据(如果已初始化就返回false).
		/// </summary>
		public override bool Initialize()
		{
			// Makes repeated calls cheap: a getter invoked after loading gets an immediate false
			// from here.
			if (m_Initialized)
			{
				return false;
			}
			// Columns are looked up by verbatim name, so each string must match the table header
			// exactly. Values go through the setters rather than the getters, so Initialize is not
			// re-entered.
			Group = base.QueryInt(@"Group");
			Max = base.QueryInt(@"Max");
			Min = base.QueryInt(@"Min");
			// Reward slots are read in order 1 to 5, each id before its count.
			BonusId1 = base.QueryInt(@"BonusId1");
			BonusNum1 = base.QueryInt(@"BonusNum1");
			BonusId2 = base.QueryInt(@"BonusId2");
			BonusNum2 = base.QueryInt(@"BonusNum2");
			BonusId3 = base.QueryInt(@"BonusId3");
			BonusNum3 = base.QueryInt(@"BonusNum3");
			BonusId4 = base.QueryInt(@"BonusId4");
			BonusNum4 = base.QueryInt(@"BonusNum4");
			BonusId5 = base.QueryInt(@"BonusId5");
			BonusNum5 = base.QueryInt(@"BonusNum5");
			// The base result is what a caller gets back only on the first, loading call.
			return base.Initialize();
		}
	}
}
