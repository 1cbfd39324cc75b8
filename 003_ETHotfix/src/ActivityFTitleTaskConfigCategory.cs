/*
 * Uses the Config attribute to mark the app types for this category, names
 * ActivityFTitleTaskConfig as the record type and Activity/ActivityFTitleTaskConfig as the file,
 * and exposes itself through Instance.
 */
using System;
using ETModel;
using MongoDB.Bson.Serialization.Attributes;

namespace ETHotfix 
{
	[Config(AppType.ClientM | AppType.GameServer | AppType.ManagerServer | AppType.ClientM)]
	public class ActivityFTitleTaskConfigCategory: ActivityTaskConfigCategory
	{
		public static ActivityFTitleTaskConfigCategory Instance;
		public override Type ConfigType { get { return typeof(ActivityFTitleTaskConfig); } }
		public override string ConfigFile { get { return @"Activity/ActivityFTitleTaskConfig"; } }
		public override void EndInit()
		{
			base.EndInit();
			// Assigned after base.EndInit returns, so Instance stays null until then.
			Instance = this;
		}
	}
}
