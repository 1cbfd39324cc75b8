/*
 * Declares a table whose rows hold a single Score int, read from the Score column the first time
 * the getter calls Initialize(). The category publishes itself as Instance once its base EndInit
 * has returned.
 */
using ETModel;
using System;
namespace ETHotfix
{
	[ConfigAttribute(-1073741568)]
	public class HomeGuardScoreConfigCategory : ACategory<HomeGuardScoreConfig>
	{
		public static HomeGuardScoreConfigCategory Instance;
		public override Type ConfigType { get { return typeof(HomeGuardScoreConfig); } }
		public override string ConfigFile { get { return "HomeGuardScoreConfig"; } }

        public override void EndInit()
        {
			base.EndInit();
            Instance = this;
        }
	}

	public class HomeGuardScoreConfig : IConfig
	{
				protected int m_Score;
		public int Score
		{
				get
				{
						Initialize();
						return m_Score;
				}
				protected set
				{
						m_Score = value;
				}
		}

		public HomeGuardScoreConfig()
		{
			m_HasBonus = false;
		}
		public override bool Initialize()
		{
				if (m_Initialized)
				{
						// Already loaded: return false.
						return false;
				}
				Score = QueryInt("Score");

				return base.Initialize();
		}
		
	}
}
