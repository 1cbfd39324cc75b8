/*
 * Declares a table whose rows hold a Difficulty int and a Level int, both read from named columns
 * the first time either getter calls Initialize(). The category loads
 * HolyVault/HolyVaultDrawLevelConfig and publishes itself as Instance after its base EndInit.
 */
using ETModel;
using System;
namespace ETHotfix
{
	[ConfigAttribute(-1073741568)]
	public class HolyVaultDrawLevelConfigCategory : ACategory<HolyVaultDrawLevelConfig>
	{
		public static HolyVaultDrawLevelConfigCategory Instance;
		public override Type ConfigType { get { return typeof(HolyVaultDrawLevelConfig); } }
		public override string ConfigFile { get { return "HolyVault/HolyVaultDrawLevelConfig"; } }

        public override void EndInit()
        {
			base.EndInit();
            Instance = this;
        }
	}

	public class HolyVaultDrawLevelConfig : IConfig
	{
				protected int m_Difficulty;
		protected int m_Level;
		public int Difficulty
		{
				get
				{
						// Reading Difficulty alone also loads Level, because Initialize reads both
						// columns in one pass.
						Initialize();
						return m_Difficulty;
				}
				protected set
				{
						m_Difficulty = value;
				}
		}
		public int Level
		{
				get
				{
						Initialize();
						return m_Level;
				}
				protected set
				{
						m_Level = value;
				}
		}

		public HolyVaultDrawLevelConfig()
		{
			m_HasBonus = false;
		}
		public override bool Initialize()
		{
				if (m_Initialized)
				{
						return false;
				}
				Difficulty = QueryInt("Difficulty");
		Level = QueryInt("Level");

				return base.Initialize();
		}
		
	}
}
