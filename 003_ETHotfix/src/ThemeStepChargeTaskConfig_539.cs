/*
 * Defines the row type and category for the "Theme/ThemeStepChargeTaskConfig_539" table, with the
 * same columns as the other step charge tables. Each getter calls Initialize first, so one read
 * fills every field of the row. The category publishes itself through Instance only at the end of
 * EndInit, so Instance stays null until loading has completed.
 */
using System;
using ETModel;

namespace ETHotfix
{
	[Config(-1073741568)]
	public class ThemeStepChargeTaskConfig_539Category : ThemeTaskConfigCategory
	{
		/// <summary>
		/// Null before EndInit; if more than one category of this type completes EndInit, the last
		/// one is kept.
		/// </summary>
		public static ThemeStepChargeTaskConfig_539Category Instance;

		public override Type ConfigType { get => typeof (ThemeStepChargeTaskConfig_539); }
		public override string ConfigFile { get => "Theme/ThemeStepChargeTaskConfig_539";  }

		public override void EndInit()
		{
			base.EndInit();
			// Runs after base.EndInit so callers using Instance find the category ready.
			Instance = this;
		}
	}

	public class ThemeStepChargeTaskConfig_539: ThemeTaskConfig
	{
		/// <summary>
		/// Filled only in Initialize; direct reads may see 0 or null before a property has been
		/// accessed.
		/// </summary>
		protected int m_Group;
		protected int m_No;
		protected int m_Cond;
		protected string m_Desc;
		protected string m_Worth;
		protected int m_BonusId1;
		protected int m_BonusNum1;
		protected int m_BonusId2;
		protected int m_BonusNum2;
		protected int m_BonusId3;
		protected int m_BonusNum3;

		/// <summary>
		/// Overrides serve callers holding a ThemeTaskConfig; bonus values need the concrete type.
		/// The setters do not call Initialize, so no recursion occurs when Initialize assigns
		/// through them.
		/// </summary>
		public override int Group { get { Initialize(); return m_Group; } protected set { m_Group = value; } }
		public override int No { get { Initialize(); return m_No; } protected set { m_No = value; } }
		public override int Cond { get { Initialize(); return m_Cond; } protected set { m_Cond = value; } }
		public override string Desc { get { Initialize(); return m_Desc; } protected set { m_Desc = value; } }
		public override string Worth { get { Initialize(); return m_Worth; } protected set { m_Worth = value; } }
		public int BonusId1 { get { Initialize(); return m_BonusId1; } protected set { m_BonusId1 = value; } }
		public int BonusNum1 { get { Initialize(); return m_BonusNum1; } protected set { m_BonusNum1 = value; } }
		public int BonusId2 { get { Initialize(); return m_BonusId2; } protected set { m_BonusId2 = value; } }
		public int BonusNum2 { get { Initialize(); return m_BonusNum2; } protected set { m_BonusNum2 = value; } }
		public int BonusId3 { get { Initialize(); return m_BonusId3; } protected set { m_BonusId3 = value; } }
		public int BonusNum3 { get { Initialize(); return m_BonusNum3; } protected set { m_BonusNum3 = value; } }


		public ThemeStepChargeTaskConfig_539(): base()
		{
			// Forced on for every row of this type before its columns are read.
			m_HasBonus = true;
		}

		/// <summary>
		/// Returns false when already initialized; otherwise all columns are read and
		/// base.Initialize's result is returned. This class does not write m_Initialized.
		/// </summary>
		public override bool Initialize()
		{
			if (m_Initialized)
			{
				return false;
			}

			// Example: reading Desc first triggers all eleven queries, after which Desc returns
			// the stored string.
			Group = QueryInt("Group");
			No = QueryInt("No");
			Cond = QueryInt("Cond");
			Desc = QueryString("Desc");
			Worth = QueryString("Worth");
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
