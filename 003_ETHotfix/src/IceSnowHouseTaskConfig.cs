/*
 * Lazily loads one row of the house task table: group, task id, completion condition, reset value
 * and a single reward id/count pair. Every getter calls Initialize first, which reads all six
 * columns on its first run and returns false on later runs.
 */
namespace ETHotfix
{
    /// <summary>
    /// 冰雪节屋子任务配置.
    /// </summary>
	public class IceSnowHouseTaskConfig : ThemeTaskConfig
	{
        protected int m_Group; 
        /// <summary>
        /// 分组.
        /// </summary>
        public override int Group { get { Initialize(); return m_Group; } protected set { m_Group = value; } }
        protected int m_TaskId; 
        /// <summary>
        /// 任务.
        /// </summary>
        public override int TaskId { get { Initialize(); return m_TaskId; } protected set { m_TaskId = value; } }
        protected int m_Cond; 
        /// <summary>
        /// 完成条件.
        /// </summary>
        public override int Cond { get { Initialize(); return m_Cond; } protected set { m_Cond = value; } }
        protected int m_Reset; 
        /// <summary>
        /// 重置时间.
        /// </summary>
        public override int Reset { get { Initialize(); return m_Reset; } protected set { m_Reset = value; } }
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
        public IceSnowHouseTaskConfig() : base()
		{
			// Sets the base-class flag m_HasBonus to true before any getter can load the row.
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
			// The setters write the fields directly; reading a getter here would re-enter
			// Initialize before loading completes.
			Group = base.QueryInt(@"Group");
			TaskId = base.QueryInt(@"TaskId");
			Cond = base.QueryInt(@"Cond");
			// Reset is the column this task table reads beyond those of the draw task rows.
			Reset = base.QueryInt(@"Reset");
			BonusId1 = base.QueryInt(@"BonusId1");
			BonusNum1 = base.QueryInt(@"BonusNum1");
			return base.Initialize();
		}
	}
}
