/*
 * Describes a daily task row: a Type, a Value, an Active amount and a Disable flag, plus the task
 * pool entry that the Type points to. Getters call Initialize first, which reads the columns until
 * m_Initialized is set.
 */
using ETModel;

namespace ETHotfix
{
    public class TaskDailyConfig : IConfig
    {
        private TaskPoolConfig m_Task;
        protected int m_Type;
        protected int m_Value;
        protected int m_Active;
        protected bool m_Disable;

        public TaskPoolConfig Task
        {
            get 
            {
                // Resolved on first access through TaskPoolConfigCategory.Instance, so that
                // category must be loaded first. While Get returns null, the ?? operator repeats
                // the lookup on each access.
                return m_Task ?? (m_Task = TaskPoolConfigCategory.Instance.Get(Type));
            }
        }
        public int Type
        {
            get { Initialize(); return m_Type; }
            protected set { m_Type = value; }
        }
        public int Value
        {
            get { Initialize(); return m_Value; }
            protected set { m_Value = value; }
        }
        public int Active
        {
            get { Initialize(); return m_Active; }
            protected set { m_Active = value; }
        }
        public bool Disable
        {
            get { Initialize(); return m_Disable; }
            protected set { m_Disable = value; }
        }

        public TaskDailyConfig()
        {
            m_HasBonus = false;
        }

        public override bool Initialize()
        {
            if (m_Initialized)
            {
                return false;
            }
            Type = QueryInt("Type");
            Value = QueryInt("Value");
            Active = QueryInt("Active");
            Disable = QueryBoolean("Disable");
            return base.Initialize();
        }
    }
}
