/*
 * Loads the Theme/ThemeFavorPassConfig table into ThemeFavorPassConfig rows through a category
 * built on ThemeConfigCategory, not the task category used by the explore tables. Each row holds a
 * loop count, a number, a condition, an effect flag and four reward id/count pairs. The first
 * getter call runs Initialize, which reads every column by name in one pass. The category is
 * published in Instance after EndInit.
 */
namespace ETHotfix
{
	[ETModel.ConfigAttribute(-1073741568)]
	public class ThemeFavorPassConfigCategory : ThemeConfigCategory
	{
		/// <summary>
		/// Null until EndInit; replaced if another instance of this category runs EndInit.
		/// </summary>
		public static ThemeFavorPassConfigCategory Instance;

		public override System.Type ConfigType { get { return typeof(ThemeFavorPassConfig); } }

		public override string ConfigFile { get { return "Theme/ThemeFavorPassConfig"; } }

		public override void EndInit()
		{
			base.EndInit();
			Instance = this;
		}
	}

	public class ThemeFavorPassConfig : ThemeConfig
	{
		protected int m_Loops;

		protected int m_No;
		/// <summary>
		/// 解锁需要的好感度
		/// </summary>
		protected int m_Cond;
		/// <summary>
		/// 是否有特效
		/// </summary>
		protected bool m_Effect;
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
		/// 奖励物品Id4
		/// </summary>
		protected int m_BonusId4;
		/// <summary>
		/// 奖励物品数量4
		/// </summary>
		protected int m_BonusNum4;

		/// <summary>
		/// Overrides a ThemeConfig member, so generic theme code can read Loops through the base
		/// type. Like the other getters, it loads the row first.
		/// </summary>
		public override int Loops
		{
			get
			{
				Initialize();
				return m_Loops;
			}
			protected set { m_Loops = value; }
		}

		public override int No
		{
			get
			{
				Initialize();
				return m_No;
			}
			protected set { m_No = value; }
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

		public override bool Effect
		{
			get
			{
				Initialize();
				return m_Effect;
			}
			protected set { m_Effect = value; }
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

		/// <summary>
		/// The fourth reward pair, paired with BonusNum4. The bonus getters are not overrides, so
		/// they are reached only through this concrete type.
		/// </summary>
		public int BonusId4
		{
			get
			{
				Initialize();
				return m_BonusId4;
			}
			protected set { m_BonusId4 = value; }
		}

		public int BonusNum4
		{
			get
			{
				Initialize();
				return m_BonusNum4;
			}
			protected set { m_BonusNum4 = value; }
		}

		public ThemeFavorPassConfig()
		{
			// Sets the inherited m_HasBonus flag on every row before any column is loaded.
			m_HasBonus = true;
		}

		public override bool Initialize()
		{
			if (m_Initialized)
			{
				return false;
			}

			Loops = QueryInt("Loops");
			No = QueryInt("No");
			Cond = QueryInt("Cond");
			// Effect is the only column here read with QueryBoolean; the rest use QueryInt.
			Effect = QueryBoolean("Effect");
			BonusId1 = QueryInt("BonusId1");
			BonusNum1 = QueryInt("BonusNum1");
			BonusId2 = QueryInt("BonusId2");
			BonusNum2 = QueryInt("BonusNum2");
			BonusId3 = QueryInt("BonusId3");
			BonusNum3 = QueryInt("BonusNum3");
			BonusId4 = QueryInt("BonusId4");
			BonusNum4 = QueryInt("BonusNum4");
			// Base initialization runs after all twelve fields are stored, and its result is
			// returned.
			return base.Initialize();
		}
	}
}
