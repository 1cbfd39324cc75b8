/*
 * Uses the Config attribute to mark the app types for this category, names
 * ActivityFTitleStaskConfig as the record type and Activity/ActivityFTitleStaskConfig as the file,
 * and exposes itself through Instance.
 */
using System;
using ETModel;
using MongoDB.Bson.Serialization.Attributes;

namespace ETHotfix 
{
	[Config(AppType.ClientM | AppType.GameServer | AppType.ManagerServer | AppType.ClientM)]
	public class ActivityFTitleStaskConfigCategory: ActivityTaskConfigCategory
	{
		public static ActivityFTitleStaskConfigCategory Instance;
		public override Type ConfigType { get { return typeof(ActivityFTitleStaskConfig); } }
		public override string ConfigFile { get { return @"Activity/ActivityFTitleStaskConfig"; } }
		public override void EndInit()
		{
			base.EndInit();
			// Assigned after base.EndInit returns, so Instance stays null until then.
			Instance = this;
		}
	}
}
