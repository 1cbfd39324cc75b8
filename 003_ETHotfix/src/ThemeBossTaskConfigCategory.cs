/*
 * Binds a boss task category to ThemeBossTaskConfig rows. Each row holds a group, a task id, a
 * condition value and three bonus id/amount pairs. The first getter call on a row runs Initialize,
 * which fills all nine fields and then calls the base Initialize. EndInit stores the category in
 * the static Instance after the base finishes.
 */
using System;
using ETModel;
using Model;
using MongoDB.Bson.Serialization.Attributes;

namespace ETHotfix
{
	[ConfigAttribute((int)-0x3FFFFF00)]
	public class ThemeBossTaskConfigCategory : ThemeTaskConfigCategory
	{
		public static ThemeBossTaskConfigCategory Instance;
		public override Type ConfigType
		{
			get { return typeof(ThemeBossTaskConfig); }
		}

		public override string ConfigFile
		{
			get { return "Theme/ThemeBossTaskConfig"; }
		}

		public override void EndInit()
		{
			base.EndInit();
			Instance = this;
		}
	}

	public class ThemeBossTaskConfig : ThemeTaskConfig
	{
		/// <summary>
		/// Group, TaskId and Cond override base members, so base code that reads them gets these
		/// lazily loaded values.
		/// </summary>
		protected int m_Group;
		public override int Group
		{
			get
			{
				Initialize();
				return m_Group;
			}
			protected set
			{
				m_Group = value;
			}
		}

		protected int m_TaskId;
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

		protected int m_Cond;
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

		/// <summary>
		/// There are three id/amount pairs here. BonusIdN goes with BonusNumN, and each pair is
		/// read from keys with matching names.
		/// </summary>
		protected int m_BonusId1;
		public int BonusId1
		{
			get
			{
				Initialize();
				return m_BonusId1;
			}
			protected set
			{
				m_BonusId1 = value;
			}
		}

		protected int m_BonusNum1;
		public int BonusNum1
		{
			get
			{
				Initialize();
				return m_BonusNum1;
			}
			protected set
			{
				m_BonusNum1 = value;
			}
		}

		protected int m_BonusId2;
		public int BonusId2
		{
			get
			{
				Initialize();
				return m_BonusId2;
			}
			protected set
			{
				m_BonusId2 = value;
			}
		}

		protected int m_BonusNum2;
		public int BonusNum2
		{
			get
			{
				Initialize();
				return m_BonusNum2;
			}
			protected set
			{
				m_BonusNum2 = value;
			}
		}

		protected int m_BonusId3;
		public int BonusId3
		{
			get
			{
				Initialize();
				return m_BonusId3;
			}
			protected set
			{
				m_BonusId3 = value;
			}
		}

		protected int m_BonusNum3;
		public int BonusNum3
		{
			get
			{
				Initialize();
				return m_BonusNum3;
			}
			protected set
			{
				m_BonusNum3 = value;
			}
		}

		/// <summary>
		/// All nine values are assigned through the protected setters before the base runs. Those
		/// setters never call Initialize, so loading does not recurse. A repeat call returns false.
		/// </summary>
		public override bool Initialize()
		{
			if (m_Initialized) {
				return false;
			}
			this.Group = this.QueryInt("Group");
			this.TaskId = this.QueryInt("TaskId");
			this.Cond = this.QueryInt("Cond");
			this.BonusId1 = this.QueryInt("BonusId1");
			this.BonusNum1 = this.QueryInt("BonusNum1");
			this.BonusId2 = this.QueryInt("BonusId2");
			this.BonusNum2 = this.QueryInt("BonusNum2");
			this.BonusId3 = this.QueryInt("BonusId3");
			this.BonusNum3 = this.QueryInt("BonusNum3");
			return base.Initialize();
		}

		/// <summary>
		/// Overrides the value left by the base constructor, so these rows report a bonus.
		/// </summary>
		public ThemeBossTaskConfig() : base()
		{
			m_HasBonus = true;
		}
	}
}
