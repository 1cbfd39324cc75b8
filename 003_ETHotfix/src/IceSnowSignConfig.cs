/*
 * Lazily loads one row of the sign-in table: group, sequence number, claim condition, description
 * text and three reward id/count pairs. Every getter calls Initialize before returning its field,
 * and the first call reads all ten columns through the base Query helpers. Once m_Initialized is
 * set, Initialize returns false at once.
 */
namespace ETHotfix
{
    /// <summary>
    /// 冰雪节签到配置.
    /// </summary>
	public class IceSnowSignConfig : ThemeConfig
	{
        protected int m_Group; 
        /// <summary>
        /// 分组.
        /// </summary>
        public override int Group { get { Initialize(); return m_Group; } protected set { m_Group = value; } }
        protected int m_No; 
        /// <summary>
        /// 序号.
        /// </summary>
        public override int No { get { Initialize(); return m_No; } protected set { m_No = value; } }
        protected int m_Cond; 
        /// <summary>
        /// 领取条件.
        /// </summary>
        public override int Cond { get { Initialize(); return m_Cond; } protected set { m_Cond = value; } }
        protected string m_Desc; 
        /// <summary>
        /// 描述.
        /// </summary>
        public override string Desc { get { Initialize(); return m_Desc; } protected set { m_Desc = value; } }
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
        public IceSnowSignConfig() : base()
		{
			// Sets the base-class flag m_HasBonus to true before any getter triggers loading.
			m_HasBonus = true;
		}
		/// <summary>
		/// 初始化数据(如果已初始化就返回false).
		/// </summary>
		public override bool Initialize()
		{
			// Without this exit, every property read would query the row again.
			if (m_Initialized)
			{
				return false;
			}
			// Setters are used here because only the getters call Initialize, so the load cannot
			// recurse.
			Group = base.QueryInt(@"Group");
			No = base.QueryInt(@"No");
			Cond = base.QueryInt(@"Cond");
			// Desc is the only string column in this row; the rest are ints.
			Desc = base.QueryString(@"Desc");
			// Three reward slots follow, each id read before its count.
			BonusId1 = base.QueryInt(@"BonusId1");
			BonusNum1 = base.QueryInt(@"BonusNum1");
			BonusId2 = base.QueryInt(@"BonusId2");
			BonusNum2 = base.QueryInt(@"BonusNum2");
			BonusId3 = base.QueryInt(@"BonusId3");
			BonusNum3 = base.QueryInt(@"BonusNum3");
			// The base call's result is returned only on a first-time load.
			return base.Initialize();
		}
	}
}
