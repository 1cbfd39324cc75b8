/*
 * Unlike the other categories here, it uses ConfigType.ThemeRank and derives from
 * RankGroupBonusConfigCategory. EndInit publishes this object as Instance after the base setup.
 */
using System;
using ETModel;
namespace ETHotfix
{
	[Config(ETModel.ConfigType.ThemeRank)]	
	public class ThemeKuroshioRankConfigCategory : RankGroupBonusConfigCategory
	{
		public static ThemeKuroshioRankConfigCategory Instance;
		public override Type ConfigType => typeof(ThemeKuroshioRankConfig);
		public override string ConfigFile => "Theme/ThemeKuroshioRankConfig";

		public override void EndInit()
		{
			base.EndInit();
			Instance = this;
		}
	}
}
