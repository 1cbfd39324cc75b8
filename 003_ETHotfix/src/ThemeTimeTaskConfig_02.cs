/*
 * Defines the row type and category for the "Theme/ThemeTimeTaskConfig_02" table, which has the
 * five time task columns plus four bonus id and count pairs instead of one. Each getter calls
 * Initialize first, so the first column read fills all thirteen fields from the row by name. The
 * category is published through its static Instance only at the end of EndInit, so Instance is
 * null while loading is still running.
 */
using System;
using ETModel;

namespace ETHotfix
{
	[Config(-1073741568)]
	public class ThemeTimeTaskConfig_02Category : ThemeTaskConfigCategory
	{
		/// <summary>
		/// Null before EndInit; if several categories of this type complete EndInit, the last one
		/// remains.
		/// </summary>
		public static ThemeTimeTaskConfig_02Category Instance;

		public override Type ConfigType { get => typeof (ThemeTimeTaskConfig_02); }
		public override string ConfigFile { get => "Theme/ThemeTimeTaskConfig_02";  }

		public override void EndInit()
		{
			base.EndInit();
			// Runs after base.EndInit so callers never reach a category still being set up.
			Instance = this;
		}
	}

	public class ThemeTimeTaskConfig_02: ThemeTaskConfig
	{
		/// <summary>
		/// Written only inside Initialize; reading them directly rather than through the properties
		/// can yield 0.
		/// </summary>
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
		protected int m_BonusId4;
		protected int m_BonusNum4;

		/// <summary>
		/// No through Reset override ThemeTaskConfig members, so code holding the base type can
		/// read them; the eight bonus properties need this concrete type. The setters do not call
		/// Initialize, which avoids recursion when Initialize assigns them.
		/// </summary>
		public override int No { get { Initialize(); return m_No; } protected set { m_No = value; } }
		public override int TaskId { get { Initialize(); return m_TaskId; } protected set { m_TaskId = value; } }
		public override int Cond { get { Initialize(); return m_Cond; } protected set { m_Cond = value; } }
		public override int TaskArg { get { Initialize(); return m_TaskArg; } protected set { m_TaskArg = value; } }
		public override int Reset { get { Initialize(); return m_Reset; } protected set { m_Reset = value; } }
		public int BonusId1 { get { Initialize(); return m_BonusId1; } protected set { m_BonusId1 = value; } }
		public int BonusNum1 { get { Initialize(); return m_BonusNum1; } protected set { m_BonusNum1 = value; } }
		public int BonusId2 { get { Initialize(); return m_BonusId2; } protected set { m_BonusId2 = value; } }
		public int BonusNum2 { get { Initialize(); return m_BonusNum2; } protected set { m_BonusNum2 = value; } }
		public int BonusId3 { get { Initialize(); return m_BonusId3; } protected set { m_BonusId3 = value; } }
		public int BonusNum3 { get { Initialize(); return m_BonusNum3; } protected set { m_BonusNum3 = value; } }
		public int BonusId4 { get { Initialize(); return m_BonusId4; } protected set { m_BonusId4 = value; } }
		public int BonusNum4 { get { Initialize(); return m_BonusNum4; } protected set { m_BonusNum4 = value; } }


		public ThemeTimeTaskConfig_02(): base()
		{
			// Forced on for every row of this type, independent of the row's data.
			m_HasBonus = true;
		}

		/// <summary>
		/// Returns false without querying when m_Initialized is set; otherwise reads every column
		/// and returns what base.Initialize returns. This class never writes m_Initialized.
		/// </summary>
		public override bool Initialize()
		{
			if (m_Initialized)
			{
				return false;
			}

			// Example: a first read of TaskArg runs all thirteen queries, including the four bonus
			// pairs, before returning m_TaskArg.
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
			BonusId4 = QueryInt("BonusId4");
			BonusNum4 = QueryInt("BonusNum4");
			return base.Initialize();
		}
	}
}
