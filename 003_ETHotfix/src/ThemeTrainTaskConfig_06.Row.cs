/*
 * Exposes one row of a theme training task table as typed integers that load lazily. Every
 * property getter first calls Initialize. On its first run, Initialize reads each column by name
 * through QueryInt, stores it in the matching backing field, then defers to the base class. Three
 * bonus id and count pairs extend the task fields that the base type declares.
 */
using ETModel;

namespace ETHotfix
{
	public class ThemeTrainTaskConfig_06 : ThemeTaskConfig
	{
		protected int				m_Group;
		/// <summary>
		/// Getters call Initialize, but the protected setters write the field directly, so the
		/// assignments inside Initialize do not re-enter it.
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

		public ThemeTrainTaskConfig_06()
		{
			// Marks this row type as carrying bonus columns before any column is loaded.
			m_HasBonus = true;
		}

		public override bool		Initialize()
		{
			// Once m_Initialized is set, the call returns false and leaves the stored values
			// untouched.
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
			
			// On a first load, the return value comes from the base class.
			return base.Initialize();
		}
	}
}
