/*
 * Describes dodge-ball task rows and the category that loads them from Theme/DodgeBallTaskConfig.
 * The category extends ThemeTaskConfigCategory and sets Instance after base.EndInit. Each row
 * overrides Group, TaskId and Cond from ThemeTaskConfig, so callers using the base task type still
 * get lazily loaded values. It also carries three bonus id and count pairs, all filled on the
 * first property read.
 */
using ETModel;

namespace ETHotfix
{
    [Config(-1073741568)]
    public class DodgeBallTaskConfigCategory : ThemeTaskConfigCategory
    {
        /// <summary>
        /// Null until EndInit runs. It then holds the category whose EndInit ran last.
        /// </summary>
        public static DodgeBallTaskConfigCategory Instance;
        public override System.Type ConfigType => typeof(DodgeBallTaskConfig);
        public override string ConfigFile => "Theme/DodgeBallTaskConfig";

        public override void EndInit()
        {
            base.EndInit();
            Instance = this;
        }
    }

    public class DodgeBallTaskConfig : ThemeTaskConfig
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
        /// The override keeps the lazy load for callers that only know ThemeTaskConfig.
        /// </summary>
        public override int Group { get { Initialize(); return m_Group; } protected set => m_Group = value; }
        public override int TaskId { get { Initialize(); return m_TaskId; } protected set => m_TaskId = value; }
        public override int Cond { get { Initialize(); return m_Cond; } protected set => m_Cond = value; }
        public int BonusId1 { get { Initialize(); return m_BonusId1; } protected set => m_BonusId1 = value; }
        public int BonusNum1 { get { Initialize(); return m_BonusNum1; } protected set => m_BonusNum1 = value; }
        public int BonusId2 { get { Initialize(); return m_BonusId2; } protected set => m_BonusId2 = value; }
        public int BonusNum2 { get { Initialize(); return m_BonusNum2; } protected set => m_BonusNum2 = value; }
        public int BonusId3 { get { Initialize(); return m_BonusId3; } protected set => m_BonusId3 = value; }
        public int BonusNum3 { get { Initialize(); return m_BonusNum3; } protected set => m_BonusNum3 = value; }

        /// <summary>
        /// Flags the row as carrying bonus data.
        /// </summary>
        public DodgeBallTaskConfig() { m_HasBonus = true; }
        public override bool Initialize()
        {
            // A repeated call returns false without re-reading the nine columns.
            if (m_Initialized)
                return false;
            Group = QueryInt("Group");
            TaskId = QueryInt("TaskId");
            Cond = QueryInt("Cond");
            BonusId1 = QueryInt("BonusId1");
            BonusNum1 = QueryInt("BonusNum1");
            BonusId2 = QueryInt("BonusId2");
            BonusNum2 = QueryInt("BonusNum2");
            BonusId3 = QueryInt("BonusId3");
            BonusNum3 = QueryInt("BonusNum3");
            // Reached only on the first load, after all nine columns are stored.
            return base.Initialize();
        }
    }
}
