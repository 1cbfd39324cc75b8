/*
 * Loads one task row lazily. The constructor sets the inherited m_HasBonus flag, and the first
 * call to any getter runs Initialize. Initialize reads eleven columns by name through QueryInt and
 * stores each value through its setter. While m_Initialized is set, Initialize returns false at
 * once, so later getter calls return the stored fields without querying again.
 */
namespace ETHotfix
{
    /// <summary>
    /// No, TaskId, Cond, TaskArg and Reset override ThemeTaskConfig properties. The three
    /// BonusId/BonusNum pairs are declared only here and are matched by their numeric suffix.
    /// </summary>
    public class YummyPuzzleTaskConfig : ThemeTaskConfig 
	{
		protected int m_No;

		protected int m_TaskId;

		protected int m_Cond;

		protected int m_TaskArg;

		protected int m_Reset;

		protected int m_BonusId1;

		protected int m_BonusNum1;

		protected int m_BonusId2;

		protected int m_BonusNum2;

		protected int m_BonusId3;

		protected int m_BonusNum3;

        /// <summary>
        /// Every getter in this class follows the same pattern: call Initialize, then return the
        /// backing field. The protected setter writes the field directly, without calling
        /// Initialize.
        /// </summary>
        public override int No { get { Initialize(); return m_No; } protected set { this.m_No = value; }}

        public override int TaskId { get { Initialize(); return m_TaskId; } protected set { this.m_TaskId = value; }}

        public override int Cond { get { Initialize(); return m_Cond; } protected set { this.m_Cond = value; }}

        public override int TaskArg { get { Initialize(); return m_TaskArg; } protected set { this.m_TaskArg = value; }}

        public override int Reset { get { Initialize(); return m_Reset; } protected set { this.m_Reset = value; }}

        public int BonusId1 { get { Initialize(); return m_BonusId1; } protected set { this.m_BonusId1 = value; }}

        public int BonusNum1 { get { Initialize(); return m_BonusNum1; } protected set { this.m_BonusNum1 = value; }}

        public int BonusId2 { get { Initialize(); return m_BonusId2; } protected set { this.m_BonusId2 = value; }}

        public int BonusNum2 { get { Initialize(); return m_BonusNum2; } protected set { this.m_BonusNum2 = value; }}

        public int BonusId3 { get { Initialize(); return m_BonusId3; } protected set { this.m_BonusId3 = value; }}

        public int BonusNum3 { get { Initialize(); return m_BonusNum3; } protected set { this.m_BonusNum3 = value; }}


        public YummyPuzzleTaskConfig(){
            m_HasBonus = true;
        }

        /// <summary>
        /// The assignments go through setters, which do not call Initialize, so they cannot
        /// re-enter this method. Reading any getter here before m_Initialized is set would call
        /// Initialize again. This method never sets the flag itself; its result is whatever
        /// base.Initialize returns.
        /// </summary>
        public override bool Initialize() {
            if (m_Initialized) {
                return false;
            }
            this.No = QueryInt("No");
            this.TaskId = QueryInt("TaskId");
            this.Cond = QueryInt("Cond");
            this.TaskArg = QueryInt("TaskArg");
            this.Reset = QueryInt("Reset");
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
