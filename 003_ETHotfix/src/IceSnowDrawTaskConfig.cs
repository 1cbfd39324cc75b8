/*
 * Lazily loads one row of a draw task table: a group, a task id, a completion condition and three
 * reward id/count pairs. Every getter calls Initialize before returning its field, and the first
 * call reads all nine columns. Once m_Initialized is set, Initialize returns false at once.
 */
namespace ETHotfix
{
    /// <summary>
    /// 冰雪节抽奖任务配置.
    /// </summary>
	public class IceSnowDrawTaskConfig : ThemeTaskConfig
	{
        protected int m_Group; 
        /// <summary>
        /// 分组.
        /// </summary>
        public override int Group { get { Initialize(); return m_Group; } protected set { m_Group = value; } }
        protected int m_TaskId; 
        /// <summary>
        /// 当前任务.
        /// </summary>
        public override int TaskId { get { Initialize(); return m_TaskId; } protected set { m_TaskId = value; } }
        protected int m_Cond; 
        /// <summary>
        /// 完成条件.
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
        public IceSnowDrawTaskConfig() : base()
		{
			// Set at construction so the base-class flag m_HasBonus is true before any column is
			// read.
			m_HasBonus = true;
		}
		/// <summary>
		/// 初始化数据(如果已初始化就返回false).
		/// </summary>
		public override bool Initialize()
		{
			// Without this early exit, every property read would query the row again.
			if (m_Initialized)
			{
				return false;
			}
			// Writing through the protected setters avoids the getters, which would call
			// Initialize recursively. Group, TaskId and Cond override ThemeTaskConfig members; the
			// bonus pairs exist only on this class.
			Group = base.QueryInt(@"Group");
			TaskId = base.QueryInt(@"TaskId");
			Cond = base.QueryInt(@"Cond");
			BonusId1 = base.QueryInt(@"BonusId1");
			BonusNum1 = base.QueryInt(@"BonusNum1");
			BonusId2 = base.QueryInt(@"BonusId2");
			BonusNum2 = base.QueryInt(@"BonusNum2");
			BonusId3 = base.QueryInt(@"BonusId3");
			BonusNum3 = base.QueryInt(@"BonusNum3");
			// Returns the base class's result only on the first, loading call.
			return base.Initialize();
		}
	}
}
