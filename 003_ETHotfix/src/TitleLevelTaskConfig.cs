/*
 * Holds one task row as ints copied from named columns. Every public getter first calls
 * Initialize. On its first run, Initialize copies "Group", "TaskType", "Cond", "Args" and three
 * bonus id/count pairs into the protected fields, then defers to the base Initialize. Once
 * m_Initialized is true, later calls return false without reading any column. Group overrides the
 * base class's grouping key, so anything grouping these rows sees the value loaded from the
 * "Group" column.
 */
using ETModel;

namespace ETHotfix
{
    public class TitleLevelTaskConfig : IntGroupConfig
    {
        /// <summary>
        /// The backing fields are filled only by Initialize, through the protected setters. Reading
        /// a field directly before any getter or Initialize has run gives the int default 0.
        /// </summary>
        protected int m_Group;
        protected int m_TaskType;
        protected int m_Cond;
        protected int m_Args;
        protected int m_BonusId1;
        protected int m_BonusNum1;
        protected int m_BonusId2;
        protected int m_BonusNum2;
        protected int m_BonusId3;
        protected int m_BonusNum3;
        /// <summary>
        /// Overrides the inherited grouping key. The getter loads the row first, so grouping uses
        /// the column value and not the field's default 0.
        /// </summary>
        public override int Group
        {
            get
            {
                Initialize();
                return m_Group;
            }
            // Setters only store the value and never call Initialize. That is what lets Initialize
            // assign through them without re-entering itself.
            protected set
            {
                m_Group = value;
            }
        }
        public int TaskType
        {
            get
            {
                Initialize();
                return m_TaskType;
            }
            protected set
            {
                m_TaskType = value;
            }
        }
        public int Cond
        {
            get
            {
                Initialize();
                return m_Cond;
            }
            protected set
            {
                m_Cond = value;
            }
        }
        public int Args
        {
            get
            {
                Initialize();
                return m_Args;
            }
            protected set
            {
                m_Args = value;
            }
        }
        /// <summary>
        /// Bonuses come as three numbered pairs, each an id plus a count from its own column:
        /// BonusId1 goes with BonusNum1, and so on.
        /// </summary>
        public int BonusId1
        {
            get
            {
                Initialize();
                return m_BonusId1;
            }
            protected set
            {
                m_BonusId1 = value;
            }
        }
        public int BonusNum1
        {
            get
            {
                Initialize();
                return m_BonusNum1;
            }
            protected set
            {
                m_BonusNum1 = value;
            }
        }
        public int BonusId2
        {
            get
            {
                Initialize();
                return m_BonusId2;
            }
            protected set
            {
                m_BonusId2 = value;
            }
        }
        public int BonusNum2
        {
            get
            {
                Initialize();
                return m_BonusNum2;
            }
            protected set
            {
                m_BonusNum2 = value;
            }
        }
        public int BonusId3
        {
            get
            {
                Initialize();
                return m_BonusId3;
            }
            protected set
            {
                m_BonusId3 = value;
            }
        }
        public int BonusNum3
        {
            get
            {
                Initialize();
                return m_BonusNum3;
            }
            protected set
            {
                m_BonusNum3 = value;
            }
        }

        public TitleLevelTaskConfig()
        {
            // Sets the inherited m_HasBonus flag to true, as the other tables here with bonus
            // columns do; TrialLevelConfig sets it false.
            m_HasBonus = true;
        }

        public override bool Initialize()
        {
            // Once initialized, returns false without touching the fields. On the first run the
            // result is whatever the base Initialize returns.
            if (m_Initialized)
            {
                return false;
            }
            Group = QueryInt("Group");
            TaskType = QueryInt("TaskType");
            Cond = QueryInt("Cond");
            Args = QueryInt("Args");
            BonusId1 = QueryInt("BonusId1");
            BonusNum1 = QueryInt("BonusNum1");
            BonusId2 = QueryInt("BonusId2");
            BonusNum2 = QueryInt("BonusNum2");
            BonusId3 = QueryInt("BonusId3");
            BonusNum3 = QueryInt("BonusNum3");
            // All ten columns are read before the base call, so the fields are already set by the
            // time the base Initialize runs.
            return base.Initialize();
        }
    }
}
