/*
 * Loads the Theme/YummyFlappyTaskConfig_3100 table. Its category and row shape match the
 * YummyFlappyTaskConfig pair, and only the type names and file path differ. After base EndInit,
 * the category stores itself in its own static Instance, separate from the other flappy task
 * category. Each row reads Group, TaskId, Cond and three bonus id/count pairs through QueryInt on
 * first access, then defers to the base Initialize.
 */
using System;
using ETModel;

namespace ETHotfix
{
    [Config(-1073741568)]
    public class YummyFlappyTaskConfig_3100Category : ThemeTaskConfigCategory
    {
		/// <summary>
		/// Separate from YummyFlappyTaskConfigCategory.Instance. Each category class keeps its own
		/// static slot.
		/// </summary>
		public static YummyFlappyTaskConfig_3100Category Instance;
		
		public override Type ConfigType => typeof(YummyFlappyTaskConfig_3100);
		public override string ConfigFile => "Theme/YummyFlappyTaskConfig_3100";
			
		public override void EndInit()
		{
			// Base setup finishes before this category becomes reachable through Instance.
			base.EndInit();
			Instance = this;
		}
    }

    public class YummyFlappyTaskConfig_3100 : ThemeTaskConfig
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
				// The first read of any property performs the whole load. Later reads return
				// stored values.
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

		public YummyFlappyTaskConfig_3100()
		{
            // Rows of this table are flagged as carrying bonus data.
            m_HasBonus = true;
		}

		public override bool Initialize()
		{
			// Repeat calls return false and skip every QueryInt.
			if (m_Initialized)
			{
				return false;
			}

			Group = QueryInt("Group");
			TaskId = QueryInt("TaskId");
			Cond = QueryInt("Cond");
			// BonusNumN is read next to BonusIdN and pairs with it, for N from 1 to 3.
			BonusId1 = QueryInt("BonusId1");
			BonusNum1 = QueryInt("BonusNum1");
			BonusId2 = QueryInt("BonusId2");
			BonusNum2 = QueryInt("BonusNum2");
			BonusId3 = QueryInt("BonusId3");
			BonusNum3 = QueryInt("BonusNum3");
			// Only the first, loading call returns the base result.
			return base.Initialize();
		}
    }
}
