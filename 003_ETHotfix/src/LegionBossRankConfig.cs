/*
 * Loads legion boss rank rows from Legion/LegionBossRankConfig, each holding an Upper and a Lower
 * value and no rewards; Instance is set once EndInit has run.
 */
using ETModel;

namespace ETHotfix
{
	[Config(-0x40000000 + 256)]
	public class LegionBossRankConfigCategory: ACategory<LegionBossRankConfig>
	{
		public static LegionBossRankConfigCategory Instance;

		public override System.Type ConfigType
		{
			get { return typeof(LegionBossRankConfig); }
				
		}
		
		public override string ConfigFile
		{
			get { return "Legion/LegionBossRankConfig"; }
		}
		
		public override void EndInit()
		{
			base.EndInit();
			
			LegionBossRankConfigCategory.Instance = this;
		}
	}

	public class LegionBossRankConfig : IConfig
	{
		protected int m_Upper;

		protected int m_Lower;

		public int Upper { get{ Initialize(); return m_Upper; } protected set {m_Upper = value;} }

		public int Lower { get{ Initialize(); return m_Lower; } protected set {m_Lower = value;} }

		public LegionBossRankConfig()
		{
			// False because this row has no Bonus columns.
			this.m_HasBonus = false;
		}

		public override bool Initialize()
		{
			if (this.m_Initialized)
			{
				return false;
			}
			// Upper is read before Lower; no ordering between the two is enforced here.
			this.Upper = this.QueryInt("Upper");
			this.Lower = this.QueryInt("Lower");
			return base.Initialize();
		}
	}
}
