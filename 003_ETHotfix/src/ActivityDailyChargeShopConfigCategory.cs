/*
 * Registers the daily top-up shop category. It extends ActivityConfigCategory, names
 * ActivityDailyChargeShopConfig as its row type and "Activity/ActivityDailyChargeShopConfig" as
 * its file, and sets Instance after base.EndInit.
 */
using System;
using ETModel;
using System.Runtime.CompilerServices;
using MongoDB.Bson.Serialization.Attributes;

namespace ETHotfix
{
	[Config(-1073741568)]
	public class ActivityDailyChargeShopConfigCategory : ActivityConfigCategory
	{
		public static ActivityDailyChargeShopConfigCategory Instance;
		
		public override System.Type ConfigType => typeof(ActivityDailyChargeShopConfig);

		public override string ConfigFile => "Activity/ActivityDailyChargeShopConfig";

		public override void EndInit()
		{
			base.EndInit();
			
			Instance = this;
		}
	}
}
