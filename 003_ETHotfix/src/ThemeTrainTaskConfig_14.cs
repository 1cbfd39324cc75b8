/*
 * Binds the Theme/ThemeTrainTaskConfig_14 table to the row type ThemeTrainTaskConfig_14, and makes
 * the category reachable through a static Instance once EndInit has run. Each row defers reading
 * until a property is first accessed. At that point Initialize pulls Group, TaskId, Cond, TaskArg
 * and three bonus id/count pairs from QueryInt into protected fields, then returns the base
 * Initialize result.
 */
using System;
using ETModel;

namespace ETHotfix
{
	[Config(-1073741568)]
	public class ThemeTrainTaskConfig_14Category : ThemeTaskConfigCategory
	{
		/// <summary>
		/// Null before EndInit. A second category object completing EndInit overwrites the first.
		/// </summary>
		public static ThemeTrainTaskConfig_14Category Instance;
		public override Type ConfigType { get { return typeof(ThemeTrainTaskConfig_14); } }
		public override string ConfigFile { get { return "Theme/ThemeTrainTaskConfig_14"; } }

		public override void EndInit()
		{
			// The base loading step finishes before Instance is assigned below.
			base.EndInit();
			Instance = this;
		}

	}

	public class ThemeTrainTaskConfig_14 : ThemeTaskConfig
	{
		protected int				m_Group;
		/// <summary>
		/// Each getter calls Initialize, so whichever column is read first loads all ten. The
		/// setter writes the field directly and does not re-enter Initialize.
		/// </summary>
		public override int			Group { get { Initialize(); return m_Group; } protected set { m_Group = value; } }
		protected int				m_TaskId;
		public override int			TaskId { get { Initialize(); return m_TaskId; } protected set { m_TaskId = value; } }
		protected int				m_Cond;
		public override int			Cond { get { Initialize(); return m_Cond; } protected set { m_Cond = value; } }
		protected int				m_TaskArg;
		public override int			TaskArg { get { Initialize(); return m_TaskArg; } protected set { m_TaskArg = value; } }
		protected int				m_BonusId1;
		public int					BonusId1 { get { Initialize(); return m_BonusId1; } protected set { m_BonusId1 = value; } }
		protected int				m_BonusNum1;
		public int					BonusNum1 { get { Initialize(); return m_BonusNum1; } protected set { m_BonusNum1 = value; } }
		protected int				m_BonusId2;
		public int					BonusId2 { get { Initialize(); return m_BonusId2; } protected set { m_BonusId2 = value; } }
		protected int				m_BonusNum2;
		public int					BonusNum2 { get { Initialize(); return m_BonusNum2; } protected set { m_BonusNum2 = value; } }
		protected int				m_BonusId3;
		public int					BonusId3 { get { Initialize(); return m_BonusId3; } protected set { m_BonusId3 = value; } }
		protected int				m_BonusNum3;
		public int					BonusNum3 { get { Initialize(); return m_BonusNum3; } protected set { m_BonusNum3 = value; } }

		public ThemeTrainTaskConfig_14()
		{
			m_HasBonus = true;
		}

		public override bool		Initialize()
		{
			// Returns false and leaves fields unchanged once initialized. This method never sets
			// the flag.
			if (m_Initialized)
				return false;
			Group = QueryInt("Group");
			TaskId = QueryInt("TaskId");
			Cond = QueryInt("Cond");
			TaskArg = QueryInt("TaskArg");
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
