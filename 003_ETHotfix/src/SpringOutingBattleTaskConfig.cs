/*
 * Defines the outing battle task table. SpringOutingBattleTaskConfigCategory extends
 * ThemeTaskConfigCategory and binds SpringOutingBattleTaskConfig to
 * "Theme/SpringOutingBattleTaskConfig", exposing itself through Instance after EndInit. A row
 * loads lazily: any getter calls Initialize, which reads No, TaskId, Cond, TaskArg, Reset and
 * three BonusId/BonusNum pairs as ints and then calls base.Initialize. All five non-bonus
 * properties override ThemeTaskConfig members.
 */
using ETModel;

namespace ETHotfix
{
	[Config((int) ((1 << 31) | (1 << 30) | (1 << 8)))]
	public class SpringOutingBattleTaskConfigCategory : ThemeTaskConfigCategory
	{
		/// <summary>
		/// Set only after base.EndInit returns; replaced by each later EndInit.
		/// </summary>
		public static SpringOutingBattleTaskConfigCategory Instance;

		public override System.Type ConfigType
		{
			get { return typeof(SpringOutingBattleTaskConfig); }
		}

		public override string ConfigFile
		{
			get { return "Theme/SpringOutingBattleTaskConfig"; }
		}

		public override void EndInit()
		{
			base.EndInit();
			Instance = this;
		}
	}
	
	/// <summary>
	/// Task row; the bonus pairs are the only members not inherited as overrides.
	/// </summary>
	public class SpringOutingBattleTaskConfig: ThemeTaskConfig
    {
		protected int m_No;
		public override int No
        {
			get { Initialize(); return  m_No; }
			protected set { m_No = value; }
		}
		
		protected int m_TaskId;
		public override int TaskId
        {
			get { Initialize(); return  m_TaskId; }
			protected set { m_TaskId = value; }
		}
		
		protected int m_Cond;
		public override int Cond
        {
			get { Initialize(); return  m_Cond; }
			protected set { m_Cond = value; }
		}
		
		/// <summary>
		/// TaskArg is a single int column read with QueryInt.
		/// </summary>
		protected int m_TaskArg;
		public override int TaskArg
        {
			get { Initialize(); return  m_TaskArg; }
			protected set { m_TaskArg = value; }
		}
		
		protected int m_Reset;
		public override int Reset
        {
			get { Initialize(); return  m_Reset; }
			protected set { m_Reset = value; }
		}
		
		protected int m_BonusId1;
		public int BonusId1
        {
			get { Initialize(); return  m_BonusId1; }
			protected set { m_BonusId1 = value; }
		}
		
		protected int m_BonusNum1;
		public int BonusNum1
        {
			get { Initialize(); return  m_BonusNum1; }
			protected set { m_BonusNum1 = value; }
		}
		
		protected int m_BonusId2;
		public int BonusId2
        {
			get { Initialize(); return  m_BonusId2; }
			protected set { m_BonusId2 = value; }
		}
		
		protected int m_BonusNum2;
		public int BonusNum2
        {
			get { Initialize(); return  m_BonusNum2; }
			protected set { m_BonusNum2 = value; }
		}
		
		protected int m_BonusId3;
		public int BonusId3
        {
			get { Initialize(); return  m_BonusId3; }
			protected set { m_BonusId3 = value; }
		}
		
		protected int m_BonusNum3;
		public int BonusNum3
        {
			get { Initialize(); return  m_BonusNum3; }
			protected set { m_BonusNum3 = value; }
		}
		


        /// <summary>
        /// Sets m_HasBonus to true before the row is read.
        /// </summary>
        public SpringOutingBattleTaskConfig()
        {
            m_HasBonus = true;
        }
		
		/// <summary>
		/// The m_Initialized guard makes this a no-op returning false after the first load; the
		/// first call reads eleven columns and returns the base result.
		/// </summary>
		public override bool Initialize()
        {
			if (m_Initialized)
            {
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
