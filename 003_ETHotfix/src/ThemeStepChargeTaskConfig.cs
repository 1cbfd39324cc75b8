/*
 * Defines the row type for the "Theme/ThemeStepChargeTaskConfig" table and the category that loads
 * it. Each property getter calls Initialize before returning its backing field, so the first read
 * of any column fills all eleven columns at once through QueryInt and QueryString. The category
 * publishes itself through a static Instance only after base.EndInit, so Instance is unusable
 * before loading finishes.
 */
using System;
using ETModel;

namespace ETHotfix
{
	[Config(-1073741568)]
	public class ThemeStepChargeTaskConfigCategory : ThemeTaskConfigCategory
	{
		/// <summary>
		/// Null until EndInit runs; if more than one category of this type finished EndInit, the
		/// last one is kept.
		/// </summary>
		public static ThemeStepChargeTaskConfigCategory Instance;

		public override Type ConfigType { get => typeof (ThemeStepChargeTaskConfig); }
		public override string ConfigFile { get => "Theme/ThemeStepChargeTaskConfig";  }

		public override void EndInit()
		{
			base.EndInit();
			// Assigned after base.EndInit so callers never see a half-initialized category.
			Instance = this;
		}
	}

	public class ThemeStepChargeTaskConfig: ThemeTaskConfig
	{
		/// <summary>
		/// Backing fields are filled only inside Initialize; reading them directly instead of
		/// through the properties can yield 0 or null.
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
		/// These five override ThemeTaskConfig members, while the bonus pairs are reachable only
		/// through this concrete type. The setters skip Initialize, which lets Initialize assign
		/// through them without recursing.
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


		public ThemeStepChargeTaskConfig(): base()
		{
			// Set on every row regardless of its data, before any column is read.
			m_HasBonus = true;
		}

		/// <summary>
		/// Returns false when m_Initialized is already set; otherwise reads every column and
		/// returns base.Initialize's result. This class never writes m_Initialized, so whether
		/// later reads skip the queries depends on the base.
		/// </summary>
		public override bool Initialize()
		{
			if (m_Initialized)
			{
				return false;
			}

			// Example: a first read of BonusNum2 runs all eleven queries, then returns
			// m_BonusNum2.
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
