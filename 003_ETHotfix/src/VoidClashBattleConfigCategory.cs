/*
 * Loads VoidClashBattleConfig entries from Theme/VoidClashBattleConfig and makes the category
 * reachable through the static Instance once base EndInit finishes. Instance is null before that.
 */
using System;

namespace ETHotfix
{
	[ETModel.Config(-1073741568)]
	public class VoidClashBattleConfigCategory : ETModel.ACategory<VoidClashBattleConfig>
	{
		public static VoidClashBattleConfigCategory Instance;

		public override Type ConfigType
		{
			get
			{
				return typeof (VoidClashBattleConfig);
			}
		}

		public override string ConfigFile
		{
			get
			{
				return "Theme/VoidClashBattleConfig";
			}
		}

		public override void EndInit()
		{
			base.EndInit();
			Instance = this;
		}
	}
}
