/*
 * Defines the category for theme level tasks and its row type. The category points at
 * "Theme/ThemeShopLevelTaskConfig", builds ThemeShopLevelTaskConfig rows, and stores itself in
 * Instance after base.EndInit. Each row lazily reads a group, number, task id, condition, task
 * argument, icon and three bonus id and count pairs. Any getter calls Initialize, which loads
 * everything unless m_Initialized is already true.
 */
using System;

namespace ETHotfix
{
	/// <summary>
	/// Marks the category with the Unique decoration, passed as an int.
	/// </summary>
	[ETModel.ConfigAttribute((int)ETModel.IConfigDecoration.Unique)]
	public class ThemeShopLevelTaskConfigCategory : ThemeTaskConfigCategory
	{
		/// <summary>
		/// Set only after base.EndInit returns, and the value is replaced if another category of
		/// this type completes EndInit.
		/// </summary>
		public static ThemeShopLevelTaskConfigCategory Instance;

		public override Type ConfigType { get => typeof(ThemeShopLevelTaskConfig); }

		public override string ConfigFile { get => "Theme/ThemeShopLevelTaskConfig"; }

		public override void EndInit()
		{
			base.EndInit();
			Instance = this;
		}
	}
	public class ThemeShopLevelTaskConfig : ThemeTaskConfig
	{
		protected int m_Group;
		public override int Group
		{
			get
			{
				// First access to any property loads all twelve columns, not just Group.
				Initialize();
				return m_Group;
			}

			protected set
			{
				m_Group = value;
			}
		}

		protected int m_No;
		public override int No
		{
			get
			{
				Initialize();
				return m_No;
			}

			protected set
			{
				m_No = value;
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

		protected int m_TaskArg;
		public override int TaskArg
		{
			get
			{
				Initialize();
				return m_TaskArg;
			}

			protected set
			{
				m_TaskArg = value;
			}
		}

		protected string m_Icon;
		public override string Icon
		{
			get
			{
				Initialize();
				return m_Icon;
			}

			protected set
			{
				m_Icon = value;
			}
		}

		/// <summary>
		/// The three bonus slots, numbered 1 to 3, are plain public properties rather than
		/// overrides, so they are visible only through this concrete type.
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
		/// Sets m_HasBonus for every level task row before any column is read.
		/// </summary>
		public ThemeShopLevelTaskConfig()
		{
			m_HasBonus = true;
		}

		public override bool Initialize()
		{
			// Returns false without reading when the flag is already true.
			if (m_Initialized) return false;
			// Performs eleven QueryInt reads and one QueryString read. All three bonus pairs are
			// read even when a slot's values are zero in the data.
			Group = QueryInt("Group");
			No = QueryInt("No");
			TaskId = QueryInt("TaskId");
			Cond = QueryInt("Cond");
			TaskArg = QueryInt("TaskArg");
			Icon = QueryString("Icon");
			BonusId1 = QueryInt("BonusId1");
			BonusNum1 = QueryInt("BonusNum1");
			BonusId2 = QueryInt("BonusId2");
			BonusNum2 = QueryInt("BonusNum2");
			BonusId3 = QueryInt("BonusId3");
			BonusNum3 = QueryInt("BonusNum3");
			// base.Initialize runs last and decides the return value on the first load.
			return base.Initialize();
		}
	}
}
