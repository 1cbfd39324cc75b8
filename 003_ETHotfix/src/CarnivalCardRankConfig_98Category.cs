/*
 * Registers the table of CarnivalCardRankConfig_98 rows, names its data file, and publishes itself
 * through the static Instance only after base.EndInit has finished.
 */
namespace ETHotfix
{
	[ETModel.Config(1073742080)]
	public class CarnivalCardRankConfig_98Category : RankGroupBonusConfigCategory
	{
		public static CarnivalCardRankConfig_98Category Instance;
		
		public override System.Type ConfigType
		{ 
			get
			{
				return typeof(CarnivalCardRankConfig_98);
			}
		}

		public override string ConfigFile
		{
			get
			{
				return "Theme/CarnivalCardRankConfig_98";
			}
		}

		public override void EndInit()
		{
			base.EndInit();
			Instance = this;
		}
	}
}
