/*
 * Lazily loads one row of the puzzle table: a sequence number and one reward id/count pair. Each
 * getter calls Initialize, which reads the three columns on its first run and returns false once
 * m_Initialized is set.
 */
namespace ETHotfix
{
    /// <summary>
    /// 冰雪节拼图配置.
    /// </summary>
	public class IceSnowPuzzleConfig : ThemeConfig
	{
        protected int m_No; 
        /// <summary>
        /// 序号.
        /// </summary>
        public override int No { get { Initialize(); return m_No; } protected set { m_No = value; } }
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
        public IceSnowPuzzleConfig() : base()
		{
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
			// Setters are used rather than getters, so the load does not call Initialize again.
			No = base.QueryInt(@"No");
			BonusId1 = base.QueryInt(@"BonusId1");
			BonusNum1 = base.QueryInt(@"BonusNum1");
			return base.Initialize();
		}
	}
}
