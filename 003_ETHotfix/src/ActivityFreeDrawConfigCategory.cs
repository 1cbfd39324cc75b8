/*
 * Uses the Config attribute to mark the app types for this category, names ActivityFreeDrawConfig
 * as the record type and Activity/ActivityFreeDrawConfig as the file, and exposes itself through
 * Instance.
 */
using System;
using ETModel;
using MongoDB.Bson.Serialization.Attributes;

namespace ETHotfix 
{
	[Config(AppType.ClientM | AppType.GameServer | AppType.ManagerServer | AppType.ClientM)]
	public class ActivityFreeDrawConfigCategory: ActivityConfigCategory
	{
		public static ActivityFreeDrawConfigCategory Instance;
		public override Type ConfigType { get { return typeof(ActivityFreeDrawConfig); } }
		public override string ConfigFile { get { return @"Activity/ActivityFreeDrawConfig"; } }
		public override void EndInit()
		{
			base.EndInit();
			// Set after base.EndInit, so Instance is null until EndInit has run.
			Instance = this;
		}
	}
}
