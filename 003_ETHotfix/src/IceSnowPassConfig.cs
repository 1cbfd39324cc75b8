/*
 * Lazily loads one row of the pass table: a loop limit, a sequence number, a purchase condition
 * and four reward id/count pairs. Each getter calls Initialize before returning its field, so the
 * first read of any property fills all eleven columns. Afterwards, the m_Initialized check makes
 * Initialize return false at once. Loops, No and Cond override ThemeConfig members, while the
 * bonus pairs are new on this class.
 */
namespace ETHotfix
{
    /// <summary>
    /// 冰雪节活动通行证配置.
    /// </summary>
	public class IceSnowPassConfig : ThemeConfig
	{
        protected int m_Loops; 
        /// <summary>
        /// 循环限次.
        /// </summary>
        public override int Loops { get { Initialize(); return m_Loops; } protected set { m_Loops = value; } }
        protected int m_No; 
        /// <summary>
        /// 序号.
        /// </summary>
        public override int No { get { Initialize(); return m_No; } protected set { m_No = value; } }
        protected int m_Cond; 
        /// <summary>
        /// 购买条件.
        /// </summary>
        public override int Cond { get { Initialize(); return m_Cond; } protected set { m_Cond = value; } }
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
        public IceSnowPassConfig() : base()
		{
			// Sets the base-class flag m_HasBonus to true at construction, ahead of any lazy load.
			m_HasBonus = true;
		}
		/// <summary>
		/// 初始化数据(如果已初始化就返回false).
		/// </summary>
		public override bool Initialize()
		{
			// Turns every call made after loading into a quick false return.
			if (m_Initialized)
			{
				return false;
			}
			// Assigning through the setters keeps Initialize from being re-entered, since only the
			// getters call it.
			Loops = base.QueryInt(@"Loops");
			No = base.QueryInt(@"No");
			Cond = base.QueryInt(@"Cond");
			// Four reward slots are read in order, each id before its count. This table stops at
			// slot 4.
			BonusId1 = base.QueryInt(@"BonusId1");
			BonusNum1 = base.QueryInt(@"BonusNum1");
			BonusId2 = base.QueryInt(@"BonusId2");
			BonusNum2 = base.QueryInt(@"BonusNum2");
			BonusId3 = base.QueryInt(@"BonusId3");
			BonusNum3 = base.QueryInt(@"BonusNum3");
			BonusId4 = base.QueryInt(@"BonusId4");
			BonusNum4 = base.QueryInt(@"BonusNum4");
			// The base result is returned only on a first-time call.
			return base.Initialize();
		}
	}
}
