/*
 * Describes one task row: Group, TaskId, Cond, Reset and three bonus id/count pairs. Group,
 * TaskId, Cond and Reset override ThemeTaskConfig members, and every getter calls Initialize. The
 * first read through either type therefore loads all ten columns.
 */
using ETModel;

namespace ETHotfix
{
	public class VoidClashTaskConfig : ThemeTaskConfig
	{
		protected int m_Group;
		protected int m_TaskId;
		protected int m_Cond;
		protected int m_BonusId1;
		protected int m_BonusNum1;
		protected int m_BonusId2;
		protected int m_BonusNum2;
		protected int m_BonusId3;
		protected int m_BonusNum3;
		protected int m_Reset;
		public override int Group
		{
			get
			{
				Initialize();
				return m_Group;
			}
			protected set { m_Group = value; }
		}
		public override int TaskId
		{
			get
			{
				Initialize();
				return m_TaskId;
			}
			protected set { m_TaskId = value; }
		}
		public override int Cond
		{
			get
			{
				Initialize();
				return m_Cond;
			}
			protected set { m_Cond = value; }
		}
		public int BonusId1
		{
			get
			{
				Initialize();
				return m_BonusId1;
			}
			protected set { m_BonusId1 = value; }
		}
		public int BonusNum1
		{
			get
			{
				Initialize();
				return m_BonusNum1;
			}
			protected set { m_BonusNum1 = value; }
		}
		public int BonusId2
		{
			get
			{
				Initialize();
				return m_BonusId2;
			}
			protected set { m_BonusId2 = value; }
		}
		public int BonusNum2
		{
			get
			{
				Initialize();
				return m_BonusNum2;
			}
			protected set { m_BonusNum2 = value; }
		}
		public int BonusId3
		{
			get
			{
				Initialize();
				return m_BonusId3;
			}
			protected set { m_BonusId3 = value; }
		}
		public int BonusNum3
		{
			get
			{
				Initialize();
				return m_BonusNum3;
			}
			protected set { m_BonusNum3 = value; }
		}
		public override int Reset
		{
			get
			{
				Initialize();
				return m_Reset;
			}
			protected set { m_Reset = value; }
		}
		/// <summary>
		/// Sets m_HasBonus true at construction, before any column has been read.
		/// </summary>
		public VoidClashTaskConfig()
		{
			m_HasBonus = true;
		}
		/// <summary>
		/// Returns false once m_Initialized is set, so later property reads cost only the flag
		/// check. Otherwise it fills each field and returns base.Initialize's result.
		/// </summary>
		public override bool Initialize()
		{
			if (m_Initialized)
			{
				return false;
			}
			
			// The setters store values directly without calling Initialize, so filling the fields
			// here does not re-enter this method.
			Group = QueryInt("Group");
			TaskId = QueryInt("TaskId");
			Cond = QueryInt("Cond");
			BonusId1 = QueryInt("BonusId1");
			BonusNum1 = QueryInt("BonusNum1");
			BonusId2 = QueryInt("BonusId2");
			BonusNum2 = QueryInt("BonusNum2");
			BonusId3 = QueryInt("BonusId3");
			BonusNum3 = QueryInt("BonusNum3");
			Reset = QueryInt("Reset");
			return base.Initialize();
		}
	}
}
