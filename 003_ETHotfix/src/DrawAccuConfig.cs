/*
 * Holds one row of the partner summon score reward table: a group, the score needed, an unlock
 * requirement, and up to three rewards as id and number. It also provides GetDrawScore, a static
 * rule for how many points a number of summons earns by draw type. Each property getter calls
 * Initialize, which loads all nine fields on first access and returns early once m_Initialized is
 * true. The constructor marks the row as having bonus columns.
 */
using ETModel;

namespace ETHotfix
{
    /// <summary>
    /// 伙伴召唤积分奖励表
    /// </summary>
    public class DrawAccuConfig : IConfig
    {
        /// <summary>
        /// 分组
        /// </summary>
        protected int m_Group;
        
        /// <summary>
        /// 积分要求
        /// </summary>
        protected int m_Score;
        
        /// <summary>
        /// 激活要求
        /// </summary>
        protected int m_Unlock;

        /// <summary>
        /// 奖励id1
        /// </summary>
        protected int m_BonusId1;

        /// <summary>
        /// 奖励数量1
        /// </summary>
        protected int m_BonusNum1;

        /// <summary>
        /// 奖励id2
        /// </summary>
        protected int m_BonusId2;

        /// <summary>
        /// 奖励数量2
        /// </summary>
        protected int m_BonusNum2;

        /// <summary>
        /// 奖励id3
        /// </summary>
        protected int m_BonusId3;

        /// <summary>
        /// 奖励数量3
        /// </summary>
        protected int m_BonusNum3;

        /// <summary>
        /// 获得招募时获得的积分
        /// </summary>
        public static int GetDrawScore(DrawType type, int times)
        {
            // Points per summon depend on the type: Race gives 15, None gives 10, and Friend and
            // Normal give 1. For example, 10 Race summons earn 150 points and 10 Normal ones earn
            // 10.
            switch (type)
            {
                case DrawType.Race:
                    return times * 15;
                case DrawType.None:
                    return times * 10;
                case DrawType.Friend:
                case DrawType.Normal:
                    return times;
                // Types not listed earn nothing.
                default:
                    return 0;
            }
        }
        
        /// <summary>一阶段多次 多轮->阶段/直到达到积分</summary>
        public int Group
        {
            // Lazy read used by every property here.
            get
            {
                Initialize();
                return m_Group;
            }
            protected set => m_Group = value;
        }
        
        /// <summary>奖励需要多少积分</summary>
        public int Score
        {
            get
            {
                Initialize();
                return m_Score;
            }
            protected set => m_Score = value;
        }
        
        /// <summary>需要多少轮次才能开启</summary>
        public int Unlock
        {
            get
            {
                Initialize();
                return m_Unlock;
            }
            protected set => m_Unlock = value;
        }
        
        /// <summary>奖励1</summary>
        public int BonusId1
        {
            get
            {
                Initialize();
                return m_BonusId1;
            }
            protected set => m_BonusId1 = value;
        }

        /// <summary>奖励1数量</summary>
        public int BonusNum1
        {
            get
            {
                Initialize();
                return m_BonusNum1;
            }
            protected set => m_BonusNum1 = value;
        }

        /// <summary>奖励2</summary>
        public int BonusId2
        {
            get
            {
                Initialize();
                return m_BonusId2;
            }
            protected set => m_BonusId2 = value;
        }

        /// <summary>奖励2数量</summary>
        public int BonusNum2
        {
            get
            {
                Initialize();
                return m_BonusNum2;
            }
            protected set => m_BonusNum2 = value;
        }

        /// <summary>奖励3</summary>
        public int BonusId3
        {
            get
            {
                Initialize();
                return m_BonusId3;
            }
            protected set => m_BonusId3 = value;
        }

        /// <summary>奖励3数量</summary>
        public int BonusNum3
        {
            get
            {
                Initialize();
                return m_BonusNum3;
            }
            protected set => m_BonusNum3 = value;
        }

        /// <summary>
        /// m_HasBonus is set before loading, so it is in place from construction.
        /// </summary>
        public DrawAccuConfig()
        {
            m_HasBonus = true;
        }

        /// <summary>
        /// Returns false if the row is already loaded. Otherwise it reads the columns and returns
        /// the base result.
        /// </summary>
        public override bool Initialize()
        {
            if (m_Initialized)
            {
                return false;
            }
            // Group and Score are the values DrawAccuConfigCategory uses to group rows and track
            // each group's highest score.
            Group = QueryInt("Group");
            Score = QueryInt("Score");
            Unlock = QueryInt("Unlock");
            // Rewards are read as id and number pairs 1 to 3.
            BonusId1 = QueryInt("BonusId1");
            BonusNum1 = QueryInt("BonusNum1");
            BonusId2 = QueryInt("BonusId2");
            BonusNum2 = QueryInt("BonusNum2");
            BonusId3 = QueryInt("BonusId3");
            BonusNum3 = QueryInt("BonusNum3");
            return base.Initialize();
        }
    }
}
