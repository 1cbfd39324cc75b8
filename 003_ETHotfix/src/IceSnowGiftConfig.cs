/*
 * Lazily loads one row of the gift pack table: a loop limit, sequence number, name, reset cycle,
 * buy condition, product id, price, icon and five reward id/count pairs. Each getter calls
 * Initialize before returning its backing field, so the first property read on a row loads all
 * eighteen columns at once through the base Query helpers. After m_Initialized is set, Initialize
 * returns false immediately. Only the header fields override ThemeConfig members; the
 * BonusIdN/BonusNumN pairs are new here and need the concrete type to reach.
 */
namespace ETHotfix
{
    /// <summary>
    /// 冰雪节活动礼包配置.
    /// </summary>
	public class IceSnowGiftConfig : ThemeConfig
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
        protected string m_Name; 
        /// <summary>
        /// 豪华男装 限购极值.
        /// </summary>
        public override string Name { get { Initialize(); return m_Name; } protected set { m_Name = value; } }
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
        protected string m_Product; 
        /// <summary>
        /// 产品ID.
        /// </summary>
        public override string Product { get { Initialize(); return m_Product; } protected set { m_Product = value; } }
        protected int m_Price; 
        /// <summary>
        /// 产品价格.
        /// </summary>
        public override int Price { get { Initialize(); return m_Price; } protected set { m_Price = value; } }
        protected string m_Icon; 
        /// <summary>
        /// 显示bar.
        /// </summary>
        public override string Icon { get { Initialize(); return m_Icon; } protected set { m_Icon = value; } }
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
        public IceSnowGiftConfig() : base()
		{
			// Sets the base-class flag m_HasBonus to true at construction, before any lazy load
			// can run.
			m_HasBonus = true;
		}
		/// <summary>
		/// 初始化数据(如果已初始化就返回false).
		/// </summary>
		public override bool Initialize()
		{
			// Early exit for rows that are already loaded; every getter takes this path after the
			// first read.
			if (m_Initialized)
			{
				return false;
			}
			// Values go through the protected setters, which write fields directly. Using the
			// getters here would call Initialize again mid-load.
			Loops = base.QueryInt(@"Loops");
			No = base.QueryInt(@"No");
			// Name, Product and Icon are string columns read with QueryString; Price stays an int
			// like the other numeric columns.
			Name = base.QueryString(@"Name");
			Reset = base.QueryInt(@"Reset");
			Cond = base.QueryInt(@"Cond");
			// Product is kept as text rather than a number, so the value is stored as written in
			// the table.
			Product = base.QueryString(@"Product");
			Price = base.QueryInt(@"Price");
			Icon = base.QueryString(@"Icon");
			// Reward slots are read in order 1 to 5, each id before its count, matching the pairs
			// declared above.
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
			// The base call's result is what a first-time caller gets back.
			return base.Initialize();
		}
	}
}
