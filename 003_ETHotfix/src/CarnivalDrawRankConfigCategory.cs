/*
 * Registers the CarnivalDrawRankConfig row type with the Theme/CarnivalDrawRankConfig file and
 * sets the static Instance after base.EndInit completes.
 */
namespace ETHotfix
{
	[ETModel.Config(1073742080)]
	public class CarnivalDrawRankConfigCategory : RankGroupBonusConfigCategory
	{
		public static CarnivalDrawRankConfigCategory Instance;
		
		public override System.Type ConfigType
		{ 
			get
			{
				return typeof(CarnivalDrawRankConfig);
			}
		}

		public override string ConfigFile
		{
			get
			{
				return "Theme/CarnivalDrawRankConfig";
			}
		}

		public override void EndInit()
		{
			base.EndInit();
			Instance = this;
		}
	}
}
