/*
 * Defines the row type and category for the "Theme/ThemeTimeTaskConfig" table: five overridden
 * columns plus one bonus id and count pair. Getters call Initialize before returning, so the first
 * read loads all seven columns. The category publishes itself through Instance only after EndInit
 * completes.
 */
using System;
using ETModel;

namespace ETHotfix
{
	[Config(-1073741568)]
	public class ThemeTimeTaskConfigCategory : ThemeTaskConfigCategory
	{
		/// <summary>
		/// Null until EndInit runs; the last category of this type to initialize is kept.
		/// </summary>
		public static ThemeTimeTaskConfigCategory Instance;

		public override Type ConfigType { get => typeof (ThemeTimeTaskConfig); }
		public override string ConfigFile { get => "Theme/ThemeTimeTaskConfig";  }

		public override void EndInit()
		{
			base.EndInit();
			// Set after base.EndInit so the published category is already loaded.
			Instance = this;
		}
	}

	public class ThemeTimeTaskConfig: ThemeTaskConfig
	{
		/// <summary>
		/// Filled only by Initialize; direct reads can give 0 before a property has been accessed.
		/// </summary>
		protected int m_No;
		protected int m_TaskId;
		protected int m_Cond;
		protected int m_TaskArg;
		protected int m_Reset;
		protected int m_BonusId1;
		protected int m_BonusNum1;

		/// <summary>
		/// These five override ThemeTaskConfig members; the setters skip Initialize so it can
		/// assign through them.
		/// </summary>
		public override int No { get { Initialize(); return m_No; } protected set { m_No = value; } }
		public override int TaskId { get { Initialize(); return m_TaskId; } protected set { m_TaskId = value; } }
		public override int Cond { get { Initialize(); return m_Cond; } protected set { m_Cond = value; } }
		public override int TaskArg { get { Initialize(); return m_TaskArg; } protected set { m_TaskArg = value; } }
		public override int Reset { get { Initialize(); return m_Reset; } protected set { m_Reset = value; } }
		public int BonusId1 { get { Initialize(); return m_BonusId1; } protected set { m_BonusId1 = value; } }
		public int BonusNum1 { get { Initialize(); return m_BonusNum1; } protected set { m_BonusNum1 = value; } }


		public ThemeTimeTaskConfig(): base()
		{
			// Applied to every row before its columns are read.
			m_HasBonus = true;
		}

		/// <summary>
		/// Returns false when already initialized; otherwise reads all seven columns and returns
		/// base.Initialize's result.
		/// </summary>
		public override bool Initialize()
		{
			if (m_Initialized)
			{
				return false;
			}

			No = QueryInt("No");
			TaskId = QueryInt("TaskId");
			Cond = QueryInt("Cond");
			TaskArg = QueryInt("TaskArg");
			Reset = QueryInt("Reset");
			BonusId1 = QueryInt("BonusId1");
			BonusNum1 = QueryInt("BonusNum1");
			return base.Initialize();
		}
	}
}
