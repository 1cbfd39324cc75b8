/*
 * Shapes Theme/PaperKiteTaskConfig rows as ThemeTaskConfig entries with a Group, TaskId and Cond
 * plus three bonus id and count pairs. The category subclasses ThemeTaskConfigCategory and stores
 * itself in a static Instance. Each getter calls Initialize, which fills all nine fields the first
 * time and does nothing once m_Initialized is true.
 */
using ETModel;
using System;

namespace ETHotfix
{
    [ConfigAttribute(-1073741568)]
    public class PaperKiteTaskConfigCategory : ThemeTaskConfigCategory
    {
        public static PaperKiteTaskConfigCategory Instance;

        public override Type ConfigType => typeof(PaperKiteTaskConfig);

        public override string ConfigFile => "Theme/PaperKiteTaskConfig";

        /// <summary>
        /// Instance is assigned only once base.EndInit has returned.
        /// </summary>
        public override void EndInit()
        {
            base.EndInit();
            Instance = this;
        }
    }
    public class PaperKiteTaskConfig : ThemeTaskConfig
    {
        protected int m_Group;

        protected int m_TaskId;

        protected int m_Cond;

        protected int m_BonusId1;

        protected int m_BonusNum1;

        protected int m_BonusId2;

        protected int m_BonusNum2;

        protected int m_BonusId3;

        protected int m_BonusNum3;

        /// <summary>
        /// Group, TaskId and Cond override ThemeTaskConfig members, so theme task code reading them
        /// through the base type gets these values and triggers the load.
        /// </summary>
        public override int Group
        {
            get
            {
                Initialize();
                return m_Group;
            }
            protected set
            {
                m_Group = value;
            }
        }

        public override int TaskId
        {
            get
            {
                Initialize();
                return m_TaskId;
            }
            protected set
            {
                m_TaskId = value;
            }
        }

        public override int Cond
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

        /// <summary>
        /// Bonus slots 1 to 3 are independent id and count properties, each read from its own
        /// column.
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

        /// <summary>
        /// m_HasBonus is set to true because the row carries bonus id and count columns.
        /// </summary>
        public PaperKiteTaskConfig()
        {
            m_HasBonus = true;
        }

        /// <summary>
        /// Returns false without reading once m_Initialized is true. Otherwise it reads the nine
        /// int columns through the protected setters, since going through the getters would call
        /// back into this method before the fields exist, and returns the base result.
        /// </summary>
        public override bool Initialize()
        {
            if (m_Initialized)
            {
                return false;
            }
            Group = this.QueryInt("Group");
            TaskId = this.QueryInt("TaskId");
            Cond = this.QueryInt("Cond");
            BonusId1 = this.QueryInt("BonusId1");
            BonusNum1 = this.QueryInt("BonusNum1");
            BonusId2 = this.QueryInt("BonusId2");
            BonusNum2 = this.QueryInt("BonusNum2");
            BonusId3 = this.QueryInt("BonusId3");
            BonusNum3 = this.QueryInt("BonusNum3");
            return base.Initialize();
        }
    }
}
