/*
 * Lazily loads one row of the shop table: loop limit, sequence number, group, reset cycle,
 * purchase condition, icon, worth, the cost item and cost count lists, and one reward id/count
 * pair. Each getter calls Initialize before returning its field, so the first read fills all
 * eleven columns. Later calls return false once m_Initialized is set.
 */
namespace ETHotfix
{
    /// <summary>
    /// 冰雪节商店配置.
    /// </summary>
	public class IceSnowShopConfig : ThemeConfig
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
        protected int m_Group; 
        /// <summary>
        /// 分组.
        /// </summary>
        public override int Group { get { Initialize(); return m_Group; } protected set { m_Group = value; } }
        protected int m_Reset; 
        /// <summary>
        /// 重置周期.
        /// </summary>
        public override int Reset { get { Initialize(); return m_Reset; } protected set { m_Reset = value; } }
        protected int m_Cond; 
        /// <summary>
        /// 购买条件.
        /// </summary>
        public override int Cond { get { Initialize(); return m_Cond; } protected set { m_Cond = value; } }
        protected string m_Icon; 
        /// <summary>
        /// 显示Bar.
        /// </summary>
        public override string Icon { get { Initialize(); return m_Icon; } protected set { m_Icon = value; } }
        protected int m_Worth; 
        /// <summary>
        /// 奖品价值.
        /// </summary>
        public override int Worth { get { Initialize(); return m_Worth; } protected set { m_Worth = value; } }
        protected int[] m_CostItems; // 消耗道具类别
/// <summary>
/// 消耗道具类别.
/// </summary>
        public override int[] CostItems { get { Initialize(); return m_CostItems; } protected set { m_CostItems = value; } }
        protected int[] m_CostNums; // 消耗道具数量
/// <summary>
/// 消耗道具数量.
/// </summary>
        public override int[] CostNums { get { Initialize(); return m_CostNums; } protected set { m_CostNums = value; } }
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
        public IceSnowShopConfig() : base()
		{
			// Sets the base-class flag m_HasBonus to true at construction, before the row is read.
			m_HasBonus = true;
		}
		/// <summary>
		/// 初始化数据(如果已初始化就返回false).
		/// </summary>
		public override bool Initialize()
		{
			if (m_Initialized)
			{
				return false;
			}
			// The setters write fields without calling Initialize, which the getters would
			// otherwise do recursively.
			Loops = base.QueryInt(@"Loops");
			No = base.QueryInt(@"No");
			Group = base.QueryInt(@"Group");
			Reset = base.QueryInt(@"Reset");
			Cond = base.QueryInt(@"Cond");
			Icon = base.QueryString(@"Icon");
			Worth = base.QueryInt(@"Worth");
			// CostItems and CostNums are each read as a whole int array by QueryIntArrayS,
			// independently of each other. The getters hand out the stored array object itself, so
			// a caller that changes an element changes the loaded row.
			CostItems = base.QueryIntArrayS(@"CostItems");
			CostNums = base.QueryIntArrayS(@"CostNums");
			// A single reward slot follows the costs, its id read before its count.
			BonusId1 = base.QueryInt(@"BonusId1");
			BonusNum1 = base.QueryInt(@"BonusNum1");
			// The base result is returned only on the first, loading call.
			return base.Initialize();
		}
	}
}
