/*
 * Lazily loads one row of the puzzle task table: sequence number, task id, completion condition,
 * task argument, reset value and three reward id/count pairs. Every getter calls Initialize before
 * returning its field, so the first property read loads all eleven columns. Later calls return
 * false through the m_Initialized check. No, TaskId, Cond, TaskArg and Reset override
 * ThemeTaskConfig members; the bonus pairs exist only here.
 */
namespace ETHotfix
{
    /// <summary>
    /// 冰雪节拼图任务配置.
    /// </summary>
	public class IceSnowPuzzleTaskConfig : ThemeTaskConfig
	{
        protected int m_No; 
        /// <summary>
        /// 序号.
        /// </summary>
        public override int No { get { Initialize(); return m_No; } protected set { m_No = value; } }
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
        protected int m_TaskArg; 
        /// <summary>
        /// 任务参数.
        /// </summary>
        public override int TaskArg { get { Initialize(); return m_TaskArg; } protected set { m_TaskArg = value; } }
        protected int m_Reset; 
        /// <summary>
        /// 重置周期.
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
        public IceSnowPuzzleTaskConfig() : base()
		{
			// Sets the base-class flag m_HasBonus to true before any lazy load can happen.
			m_HasBonus = true;
		}
		/// <summary>
		/// 初始化数据(如果已初始化就返回false).
		/// </summary>
		public override bool Initialize()
		{
			// Once the row is loaded, each getter passes through this check and returns its stored
			// field.
			if (m_Initialized)
			{
				return false;
			}
			// Fields are written through the setters, which do not call Initialize, so the load
			// cannot recurse.
			No = base.QueryInt(@"No");
			TaskId = base.QueryInt(@"TaskId");
			Cond = base.QueryInt(@"Cond");
			// TaskArg is read as an int like Cond. This table reads No where the other task tables
			// read Group.
			TaskArg = base.QueryInt(@"TaskArg");
			Reset = base.QueryInt(@"Reset");
			BonusId1 = base.QueryInt(@"BonusId1");
			BonusNum1 = base.QueryInt(@"BonusNum1");
			BonusId2 = base.QueryInt(@"BonusId2");
			BonusNum2 = base.QueryInt(@"BonusNum2");
			BonusId3 = base.QueryInt(@"BonusId3");
			BonusNum3 = base.QueryInt(@"BonusNum3");
			// The base result reaches the caller only on the first, loading call.
			return base.Initialize();
		}
	}
}
