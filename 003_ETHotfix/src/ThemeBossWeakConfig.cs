/*
 * Holds rows of the boss weakness table and finds one by group and day. Each row reads its columns
 * lazily the first time any property is read. EndInit publishes the loaded category as Instance.
 */
using ETModel;

namespace ETHotfix
{
	[Config(-1073741568)]
	public class ThemeBossWeakConfigCategory : ACategory<ThemeBossWeakConfig>
	{
		public static ThemeBossWeakConfigCategory Instance;

		protected override void OnInitialized()
		{
			base.OnInitialized();
		}

		/// <summary>
		/// Walks every row and keeps the one whose Group equals configId and whose Day equals day.
		/// The callback returns true on that match. Returns null when no row matches.
		/// </summary>
		public ThemeBossWeakConfig GetConfig(int configId, int day)
		{
			ThemeBossWeakConfig config = null;
			dict.Foreach((key, value) =>
			{
				if (value.Group != configId) return false;
				if (day != value.Day) return false;
				config = value;
				return true;
			});
			return config;
		}

		public override System.Type ConfigType => typeof(ThemeBossWeakConfig);

		public override string ConfigFile { get { return "Theme/ThemeBossWeakConfig"; } }

		public override void EndInit()
		{
			base.EndInit();
			Instance = this;
		}
	}

	public class ThemeBossWeakConfig : IConfig
	{
		protected int m_Group;
		/// <summary>
		/// Every getter calls Initialize first, so reading any property fills all fields.
		/// </summary>
		public int Group
		{
			get { Initialize(); return m_Group; }
			protected set { m_Group = value; }
		}
		protected int m_Day;
		public int Day
		{
			get { Initialize(); return m_Day; }
			protected set { m_Day = value; }
		}
		protected int m_Type;
		public int Type
		{
			get { Initialize(); return m_Type; }
			protected set { m_Type = value; }
		}
		protected int[] m_AddArray;
		public int[] AddArray
		{
			get { Initialize(); return m_AddArray; }
			protected set { m_AddArray = value; }
		}
		protected Fix64 m_BuffValue;
		public Fix64 BuffValue
		{
			get { Initialize(); return m_BuffValue; }
			protected set { m_BuffValue = value; }
		}

		public ThemeBossWeakConfig()
		{
			m_HasBonus = false;
		}

		/// <summary>
		/// Returns false when already initialized, so the column queries run only once. Otherwise
		/// it reads the five columns and defers to the base.
		/// </summary>
		public override bool Initialize()
		{
			if (m_Initialized) return false;
			Group = QueryInt("Group");
			Day = QueryInt("Day");
			Type = QueryInt("Type");
			AddArray = QueryIntArrayS("AddArray");
			BuffValue = QueryFix64("BuffValue");
			return base.Initialize();
		}
	}
}
