/*
 * Supplies puzzle task rows and their category, which sets the static Instance after the base
 * EndInit completes. Each row carries a number, task id, condition, task argument, reset value and
 * three bonus id/count pairs. Values arrive lazily: any getter calls Initialize, and the first
 * such call reads all eleven keys in order and finishes with the base Initialize.
 */
using System;

namespace ETHotfix
{
	[ETModel.ConfigAttribute(-1073741568)]
	public class SpringOutingPuzzleTaskConfigCategory: ThemeTaskConfigCategory
	{
		public SpringOutingPuzzleTaskConfigCategory(){}
		
		/// <summary>
		/// Null until EndInit runs.
		/// </summary>
		public static SpringOutingPuzzleTaskConfigCategory Instance;
		
		public override Type ConfigType => typeof(SpringOutingPuzzleTaskConfig);
		public override string ConfigFile => "Theme/SpringOutingPuzzleTaskConfig";
		public override void EndInit()
		{
		    base.EndInit();
		    Instance = this;
		}
	}
	
	public class SpringOutingPuzzleTaskConfig : ThemeTaskConfig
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
		
		public override int No { get { Initialize(); return m_No; } protected set { m_No = value; } }
		public override int TaskId { get { Initialize(); return m_TaskId; } protected set { m_TaskId = value; } }
		public override int Cond { get { Initialize(); return m_Cond; } protected set { m_Cond = value; } }
		/// <summary>
		/// Among the task configs in this set, only this row type overrides TaskArg; the draw and
		/// house task rows do not override that base member.
		/// </summary>
		public override int TaskArg { get { Initialize(); return m_TaskArg; } protected set { m_TaskArg = value; } }
		public override int Reset { get { Initialize(); return m_Reset; } protected set { m_Reset = value; } }
		public int BonusId1 { get { Initialize(); return m_BonusId1; } protected set { m_BonusId1 = value; } }
		public int BonusNum1 { get { Initialize(); return m_BonusNum1; } protected set { m_BonusNum1 = value; } }
		public int BonusId2 { get { Initialize(); return m_BonusId2; } protected set { m_BonusId2 = value; } }
		public int BonusNum2 { get { Initialize(); return m_BonusNum2; } protected set { m_BonusNum2 = value; } }
		public int BonusId3 { get { Initialize(); return m_BonusId3; } protected set { m_BonusId3 = value; } }
		public int BonusNum3 { get { Initialize(); return m_BonusNum3; } protected set { m_BonusNum3 = value; } }
		
		public SpringOutingPuzzleTaskConfig() { m_HasBonus = true; }

		public override bool Initialize()
		{
		    // First-load guard; when m_Initialized is true, the call returns false with fields
		    // untouched.
		    if (m_Initialized)
		    {
		        return false;
		    }

		    // Setters are used rather than getters, since a getter would call back into this
		    // method before loading finishes.
		    No = QueryInt("No");
		    TaskId = QueryInt("TaskId");
		    Cond = QueryInt("Cond");
		    TaskArg = QueryInt("TaskArg");
		    Reset = QueryInt("Reset");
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
