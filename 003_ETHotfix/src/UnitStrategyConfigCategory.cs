/*
 * Loads UnitStrategyConfig entries from Unit/UnitStrategyConfig. The static Instance points at
 * this category only after base EndInit has finished.
 */
using System;

namespace ETHotfix
{
	[ETModel.Config(-1073741568)]
	public class UnitStrategyConfigCategory : ETModel.ACategory<UnitStrategyConfig>
	{
		public static UnitStrategyConfigCategory Instance;

		public override Type ConfigType
		{
			get
			{
				return typeof(UnitStrategyConfig);
			}
		}

		public override string ConfigFile
		{
			get
			{
				return "Unit/UnitStrategyConfig";
			}
		}

		public override void EndInit()
		{
			base.EndInit();
			Instance = this;
		}
	}
}
