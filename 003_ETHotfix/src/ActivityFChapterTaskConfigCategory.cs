/*
 * Uses the Config attribute to mark the app types that use this category, names
 * ActivityFChapterTaskConfig as the record type and Activity/ActivityFChapterTaskConfig as the
 * file, and exposes itself through the static Instance.
 */
using System;
using ETModel;
using MongoDB.Bson.Serialization.Attributes;

namespace ETHotfix 
{
	[Config(AppType.ClientM | AppType.GameServer | AppType.ManagerServer | AppType.ClientM)]
	public class ActivityFChapterTaskConfigCategory: ActivityTaskConfigCategory
	{
		public static ActivityFChapterTaskConfigCategory Instance;
		public override Type ConfigType { get { return typeof(ActivityFChapterTaskConfig); } }
		public override string ConfigFile { get { return @"Activity/ActivityFChapterTaskConfig"; } }
		public override void EndInit()
		{
			base.EndInit();
			// Assigned after base.EndInit returns, so Instance stays null until then.
			Instance = this;
		}
	}
}
