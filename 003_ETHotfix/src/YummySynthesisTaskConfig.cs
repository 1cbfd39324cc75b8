/*
 * Pairs a task table with its row type. YummySynthesisTaskConfigCategory sources rows from
 * "Theme/YummySynthesisTaskConfig" and, once base.EndInit returns, becomes the static Instance.
 * Each YummySynthesisTaskConfig row reads nine integer columns through QueryInt on its first
 * getter call. It then returns the stored values while m_Initialized stays set.
 */
using ETModel;

namespace ETHotfix
{
	[Config]
	public class YummySynthesisTaskConfigCategory : ThemeTaskConfigCategory
	{
		public static YummySynthesisTaskConfigCategory Instance;
		
		public override System.Type ConfigType { get { return typeof(YummySynthesisTaskConfig); }}

        public override string ConfigFile { get { return "Theme/YummySynthesisTaskConfig"; }}
		
		/// <summary>
		/// Instance is published only after base loading finishes. A second category instance
		/// reaching this point replaces the first.
		/// </summary>
		public override void EndInit()
        {
	        base.EndInit();
            Instance = this;
        }
	}

	/// <summary>
	/// Group, TaskId and Cond override ThemeTaskConfig properties. The three bonus pairs exist only
	/// on this class.
	/// </summary>
	public class YummySynthesisTaskConfig : ThemeTaskConfig 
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

        public override int Group { get { Initialize(); return m_Group; } protected set { this.m_Group = value; }}

        public override int TaskId { get { Initialize(); return m_TaskId; } protected set { this.m_TaskId = value; }}

        public override int Cond { get { Initialize(); return m_Cond; } protected set { this.m_Cond = value; }}

        /// <summary>
        /// Reading this getter triggers Initialize, so a bonus value cannot be observed before the
        /// whole row is loaded.
        /// </summary>
        public int BonusId1 { get { Initialize(); return m_BonusId1; } protected set { this.m_BonusId1 = value; }}

        public int BonusNum1 { get { Initialize(); return m_BonusNum1; } protected set { this.m_BonusNum1 = value; }}

        public int BonusId2 { get { Initialize(); return m_BonusId2; } protected set { this.m_BonusId2 = value; }}

        public int BonusNum2 { get { Initialize(); return m_BonusNum2; } protected set { this.m_BonusNum2 = value; }}

        public int BonusId3 { get { Initialize(); return m_BonusId3; } protected set { this.m_BonusId3 = value; }}

        public int BonusNum3 { get { Initialize(); return m_BonusNum3; } protected set { this.m_BonusNum3 = value; }}


        public YummySynthesisTaskConfig(){
            m_HasBonus = true;
        }

        /// <summary>
        /// Every column here is an int read by QueryInt, stored through a setter that bypasses
        /// Initialize. Example: for a row with TaskId 7 and BonusNum2 50, the first read of
        /// BonusNum2 runs all nine queries and returns 50, and a later read of TaskId returns 7
        /// from the field.
        /// </summary>
        public override bool Initialize() {
            if (m_Initialized) {
                return false;
            }
            this.Group = QueryInt("Group");
            this.TaskId = QueryInt("TaskId");
            this.Cond = QueryInt("Cond");
            this.BonusId1 = QueryInt("BonusId1");
            this.BonusNum1 = QueryInt("BonusNum1");
            this.BonusId2 = QueryInt("BonusId2");
            this.BonusNum2 = QueryInt("BonusNum2");
            this.BonusId3 = QueryInt("BonusId3");
            this.BonusNum3 = QueryInt("BonusNum3");
            return base.Initialize();
        }
	}
}
