/*
 * Declares a table of hero combat values per row: two Fix64 numbers and an attack count. They are
 * loaded from named columns the first time any getter calls Initialize(). The category loads
 * HomeGuardHeroLevelConfig and publishes itself as Instance after its base EndInit.
 */
using ETModel;
using System;
namespace ETHotfix
{
	[ConfigAttribute(-1073741568)]
	public class HomeGuardHeroLevelConfigCategory : ACategory<HomeGuardHeroLevelConfig>
	{
		public static HomeGuardHeroLevelConfigCategory Instance;
		public override Type ConfigType { get { return typeof(HomeGuardHeroLevelConfig); } }
		public override string ConfigFile { get { return "HomeGuardHeroLevelConfig"; } }

        public override void EndInit()
        {
			base.EndInit();
            Instance = this;
        }
	}

	public class HomeGuardHeroLevelConfig : IConfig
	{
				/// <summary>
				/// NormalDamage and MainSkillEff are Fix64 values read by QueryFix64, while
				/// AtkCount is a plain int.
				/// </summary>
				protected Fix64 m_NormalDamage;
		protected int m_AtkCount;
		protected Fix64 m_MainSkillEff;
		public Fix64 NormalDamage
		{
				get
				{
						Initialize();
						return m_NormalDamage;
				}
				protected set
				{
						m_NormalDamage = value;
				}
		}
		public int AtkCount
		{
				get
				{
						Initialize();
						return m_AtkCount;
				}
				protected set
				{
						m_AtkCount = value;
				}
		}
		public Fix64 MainSkillEff
		{
				get
				{
						Initialize();
						return m_MainSkillEff;
				}
				protected set
				{
						m_MainSkillEff = value;
				}
		}

		public HomeGuardHeroLevelConfig()
		{
			// False: no bonus columns.
			m_HasBonus = false;
		}
		public override bool Initialize()
		{
				// Later calls return false without rereading.
				if (m_Initialized)
				{
						return false;
				}
				NormalDamage = QueryFix64("NormalDamage");
		AtkCount = QueryInt("AtkCount");
		MainSkillEff = QueryFix64("MainSkillEff");

				return base.Initialize();
		}
		
	}
}
