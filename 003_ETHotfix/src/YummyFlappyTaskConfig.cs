/*
 * Loads the Theme/YummyFlappyTaskConfig table as task rows read on demand. The category registers
 * itself in the static Instance after base EndInit completes. Each row overrides Group, TaskId and
 * Cond and adds three bonus id/count pairs. The first call to any getter runs Initialize, which
 * fills all nine fields through QueryInt and returns the base Initialize result.
 */
using System;
using ETModel;

namespace ETHotfix
{
    [Config(-1073741568)]
    public class YummyFlappyTaskConfigCategory : ThemeTaskConfigCategory
    {
		/// <summary>
		/// Null until EndInit runs. The last category to finish EndInit is the one kept.
		/// </summary>
		public static YummyFlappyTaskConfigCategory Instance;
		
		public override Type ConfigType => typeof(YummyFlappyTaskConfig);
		public override string ConfigFile => "Theme/YummyFlappyTaskConfig";
			
		public override void EndInit()
		{
			base.EndInit();
			Instance = this;
		}
    }

    public class YummyFlappyTaskConfig : ThemeTaskConfig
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

		public override int Group
		{
			get
			{
				// Any getter may trigger the full load, so the first property read fills every
				// field.
				Initialize();
				return m_Group;
			}
			protected set
			{
				m_Group = value;
			}
		}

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

		public YummyFlappyTaskConfig()
		{
            // Marks every row as carrying bonus data before any lazy load.
            m_HasBonus = true;
		}

		public override bool Initialize()
		{
			// Once loaded, Initialize returns false and leaves the fields untouched.
			if (m_Initialized)
			{
				return false;
			}

			Group = QueryInt("Group");
			TaskId = QueryInt("TaskId");
			Cond = QueryInt("Cond");
			// The bonuses are three id/count pairs. BonusNumN is the count for BonusIdN.
			BonusId1 = QueryInt("BonusId1");
			BonusNum1 = QueryInt("BonusNum1");
			BonusId2 = QueryInt("BonusId2");
			BonusNum2 = QueryInt("BonusNum2");
			BonusId3 = QueryInt("BonusId3");
			BonusNum3 = QueryInt("BonusNum3");
			// The base Initialize runs after all nine columns are stored, and its result is
			// returned.
			return base.Initialize();
		}
    }
}
