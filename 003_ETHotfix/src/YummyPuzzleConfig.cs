/*
 * Loads the Theme/YummyPuzzleConfig table as minimal theme rows. Each row holds No and a single
 * bonus id/count pair. The category stores itself in Instance after base EndInit. Every getter
 * calls Initialize first, which reads the three columns through QueryInt on its first call and
 * then defers to the base Initialize.
 */
using System;
using ETModel;

namespace ETHotfix
{
    [Config(-1073741568)]
    public class YummyPuzzleConfigCategory : ThemeConfigCategory
    {
		public static YummyPuzzleConfigCategory Instance;
		
		public override Type ConfigType => typeof(YummyPuzzleConfig);
		public override string ConfigFile => "Theme/YummyPuzzleConfig";
			
		public override void EndInit()
		{
			base.EndInit();
			Instance = this;
		}
    }

    public class YummyPuzzleConfig : ThemeConfig
    {
		protected int m_No;
		protected int m_BonusId1;
		protected int m_BonusNum1;

		public override int No
		{
			get
			{
				// The first property read loads all three fields.
				Initialize();
				return m_No;
			}
			protected set
			{
				m_No = value;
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

		public YummyPuzzleConfig()
		{
            // Flags rows as carrying bonus data, even though each holds only one pair.
            m_HasBonus = true;
		}

		public override bool Initialize()
		{
			// Repeat calls return false and skip the queries.
			if (m_Initialized)
			{
				return false;
			}

			No = QueryInt("No");
			BonusId1 = QueryInt("BonusId1");
			BonusNum1 = QueryInt("BonusNum1");
			return base.Initialize();
		}
    }
}
