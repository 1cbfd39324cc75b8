/*
 * Declares a table whose rows each hold one int array, Needs. QueryIntArrayS reads it from the
 * Needs column the first time the getter calls Initialize(), and the category publishes itself as
 * Instance after its base EndInit.
 */
using ETModel;
using System;
namespace ETHotfix
{
	[ConfigAttribute(-1073741568)]
	public class HeroSpiritSkillConfigCategory : ACategory<HeroSpiritSkillConfig>
	{
		public static HeroSpiritSkillConfigCategory Instance;
		public override Type ConfigType { get { return typeof(HeroSpiritSkillConfig); } }
		public override string ConfigFile { get { return "HeroSpiritSkillConfig"; } }

        public override void EndInit()
        {
			base.EndInit();
            Instance = this;
        }
	}

	public class HeroSpiritSkillConfig : IConfig
	{
				protected int[] m_Needs;
		public int[] Needs
		{
				get
				{
						Initialize();
						// Returns the stored array itself, so a caller that changes its elements
						// changes the row for every later reader.
						return m_Needs;
				}
				protected set
				{
						m_Needs = value;
				}
		}

		public HeroSpiritSkillConfig()
		{
			m_HasBonus = false;
		}
		public override bool Initialize()
		{
				if (m_Initialized)
				{
						return false;
				}
				Needs = QueryIntArrayS("Needs");

				return base.Initialize();
		}
		
	}
}
