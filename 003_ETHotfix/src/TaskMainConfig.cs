/*
 * Main-line task rows. Each row names a task type (an id in TaskPoolConfigCategory), a target
 * Value and an argument Value2, and can tell whether a role has finished it. TaskAppendRewardType
 * lists the condition codes that TaskAppendBonus checks.
 */
using ETModel;

namespace ETHotfix
{
    public class TaskMainConfig : IConfig
    {
        private TaskPoolConfig m_Task;
        /// <summary>
        /// Looked up on first use and then cached. A null result is not cached, so a missing type
        /// is looked up again on each access.
        /// </summary>
        public TaskPoolConfig Task => m_Task ?? (m_Task = TaskPoolConfigCategory.Instance.Get(Type));

        public int CondValue
        {
            get
            {
                // Type 1009 is TaskPoolConfig.TotalLadderScore, and its target is offset by 1000:
                // Value 500 requires progress 1500.
                if (Type == 1009)
                {
                    return Value + 1000;
                }
                return Value;
            }
        }
        
        public bool IsFinish(Role role)
        {
            // Finished when progress for Type, with Value2 as the argument, reaches CondValue
            // rather than the raw Value.
            return role.GetTaskProg(Type,Value2)>=CondValue;
        }

        #region 自动生成部分 勿修改

        public int Level { get { Initialize(); return m_Level; } protected set { m_Level = value; } }
        public int MainType { get { Initialize(); return m_MainType; } protected set { m_MainType = value; } }
        public int Type { get { Initialize(); return m_Type; } protected set { m_Type = value; } }
        public int TypeSort { get { Initialize(); return m_TypeSort; } protected set { m_TypeSort = value; } }
        public int Value { get { Initialize(); return m_Value; } protected set { m_Value = value; } }
        public int Value2 { get { Initialize(); return m_Value2; } protected set { m_Value2 = value; } }
        public int Gold { get { Initialize(); return m_Gold; } protected set { m_Gold = value; } }
        public int Diamond { get { Initialize(); return m_Diamond; } protected set { m_Diamond = value; } }
        public int[] Other { get { Initialize(); return m_Other; } protected set { m_Other = value; } }
        public bool Disable { get { Initialize(); return m_Disable; } protected set { m_Disable = value; } }

        protected int m_Level;
        protected int m_MainType;
        protected int m_Type;
        protected int m_TypeSort;
        protected int m_Value;
        protected int m_Value2;
        protected int m_Gold;
        protected int m_Diamond;
        protected int[] m_Other;
        protected bool m_Disable;


        public TaskMainConfig()
        {
            // These rows carry no bonus data for the base config class.
            m_HasBonus = false;
        }

        public override bool Initialize()
        {
            if (m_Initialized) return false;

            Level = QueryInt("Level");
            MainType = QueryInt("MainType");
            Type = QueryInt("Type");
            TypeSort = QueryInt("TypeSort");
            Value = QueryInt("Value");
            Value2 = QueryInt("Value2");
            Gold = QueryInt("Gold");
            Diamond = QueryInt("Diamond");
            Other = QueryIntArrayS("Other");
            Disable = QueryBoolean("Disable");


            return base.Initialize();
        }
        #endregion
    }


    /// <summary>
    /// ServerDay is compared directly with the player's server day in
    /// TaskAppendBonus.CkeckConditon. PassLevel and CastleLevel go through the per-player record
    /// keyed by TaskAppendBonus.BuildKey.
    /// </summary>
    public class TaskAppendRewardType
    {
        public const int PassLevel = 1;
        public const int ServerDay = 2;
        public const int CastleLevel = 3;
    }
}
