/*
 * Binds the HalloweenDrawRankConfig row type to the Theme/HalloweenDrawRankConfig file, and
 * publishes this category in the static Instance only after base.EndInit completes.
 */
using System;
using ETModel;


namespace ETHotfix
{
	[Config(0x40000100)]
	public class HalloweenDrawRankConfigCategory : RankGroupBonusConfigCategory
	{
		public static HalloweenDrawRankConfigCategory Instance;
		public override Type ConfigType
		{
			get { return typeof (HalloweenDrawRankConfig); }
		}

		public override string ConfigFile { get { return "Theme/HalloweenDrawRankConfig"; } }
		
		public override void EndInit(){
			base.EndInit();
			Instance = this;
		}
		
	}
}
