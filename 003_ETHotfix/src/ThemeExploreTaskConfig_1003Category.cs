/*
 * Defines the category and row type for the ThemeExploreTaskConfig_1003 table stored at
 * Theme/ThemeExploreTaskConfig_1003. The category registers its row type and path, then exposes
 * itself through Instance once EndInit completes. A row holds four task columns plus three reward
 * id/count pairs, and fills them all in a single Initialize pass on first access.
 */
namespace ETHotfix
{
	[ETModel.ConfigAttribute(-1073741568)]
	public class ThemeExploreTaskConfig_1003Category : ThemeTaskConfigCategory
	{
		/// <summary>
		/// Only assigned in EndInit. Before that it holds null, and a later EndInit on another
		/// instance replaces it.
		/// </summary>
		public static ThemeExploreTaskConfig_1003Category Instance;

		public override System.Type ConfigType { get { return typeof(ThemeExploreTaskConfig_1003); } }

		public override string ConfigFile { get { return "Theme/ThemeExploreTaskConfig_1003"; } }

		public override void EndInit()
		{
			base.EndInit();
			Instance = this;
		}
	}

	public class ThemeExploreTaskConfig_1003 : ThemeTaskConfig
	{
		protected int m_No;

		protected int m_TaskId;

		protected int m_Cond;

		protected int m_TaskArg;
		/// <summary>
		/// 奖励物品Id1
		/// </summary>
		protected int m_BonusId1;
		/// <summary>
		/// 奖励物品数量1
		/// </summary>
		protected int m_BonusNum1;
		/// <summary>
		/// 奖励物品Id2
		/// </summary>
		protected int m_BonusId2;
		/// <summary>
		/// 奖励物品数量2
		/// </summary>
		protected int m_BonusNum2;
		/// <summary>
		/// 奖励物品Id3
		/// </summary>
		protected int m_BonusId3;
		/// <summary>
		/// 奖励物品数量3
		/// </summary>
		protected int m_BonusNum3;

		/// <summary>
		/// Like every getter here, calls Initialize before reading its field, so No is valid even
		/// if no other property was read first.
		/// </summary>
		public override int No
		{
			get
			{
				Initialize();
				return m_No;
			}
			protected set { m_No = value; }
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

		public override int TaskArg
		{
			get
			{
				Initialize();
				return m_TaskArg;
			}
			protected set { m_TaskArg = value; }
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

		/// <summary>
		/// The third reward pair. Like the other bonus getters, it is not an override and is
		/// reached only through the concrete type.
		/// </summary>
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

		public ThemeExploreTaskConfig_1003()
		{
			m_HasBonus = true;
		}

		public override bool Initialize()
		{
			// Returns false for an already loaded row instead of reading the table again.
			if (m_Initialized)
			{
				return false;
			}

			No = QueryInt("No");
			TaskId = QueryInt("TaskId");
			Cond = QueryInt("Cond");
			TaskArg = QueryInt("TaskArg");
			BonusId1 = QueryInt("BonusId1");
			BonusNum1 = QueryInt("BonusNum1");
			BonusId2 = QueryInt("BonusId2");
			BonusNum2 = QueryInt("BonusNum2");
			BonusId3 = QueryInt("BonusId3");
			BonusNum3 = QueryInt("BonusNum3");
			// Hands off to base.Initialize only after all ten fields are set.
			return base.Initialize();
		}
	}
}
