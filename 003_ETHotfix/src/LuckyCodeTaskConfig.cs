/*
 * Holds one lucky-code task row: No, TaskId, Cond, TaskArg and Reset, all read as integers. Every
 * getter calls Initialize before returning its field, so the first read loads all five.
 */
namespace ETHotfix
{
    public class LuckyCodeTaskConfig : ThemeTaskConfig
    {

		protected int m_No;
		protected int m_TaskId;
		protected int m_Cond;
		protected int m_TaskArg;
		protected int m_Reset;

		public override int No
        {
			get
            {
				Initialize();

				return m_No;
			}
			protected set
            {
				m_No = value;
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

		public override int TaskArg
        {
			get
            {
				Initialize();

				return m_TaskArg;
			}
			protected set
            {
				m_TaskArg = value;
			}
		}

		public override int Reset
        {
			get
            {
				Initialize();

				return m_Reset;
			}
			protected set
            {
				m_Reset = value;
			}
		}

        public LuckyCodeTaskConfig()
        {
			// m_HasBonus is false here, unlike the lode, rank and draw configs in this set.
			this.m_HasBonus = false;
        }

        /// <summary>
        /// Returns false on repeat calls. The first call stores the five values through setters and
        /// then returns the base result. Reading a getter here would re-enter Initialize.
        /// </summary>
        public override bool Initialize()
		{
			if (this.m_Initialized)
			{
				return false;
			}
			
			this.No = QueryInt("No");
			this.TaskId = QueryInt("TaskId");
			this.Cond = QueryInt("Cond");
			this.TaskArg = QueryInt("TaskArg");
			this.Reset = QueryInt("Reset");

			return base.Initialize();
		}
	}
}
