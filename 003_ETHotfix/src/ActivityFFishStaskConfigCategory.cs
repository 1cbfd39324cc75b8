/*
 * Uses the Config attribute to mark the app types for this category, names
 * ActivityFFishStaskConfig as the record type and Activity/ActivityFFishStaskConfig as the file,
 * and exposes itself through Instance.
 */
using System;
using ETModel;
using MongoDB.Bson.Serialization.Attributes;

namespace ETHotfix 
{
	[Config(AppType.ClientM | AppType.GameServer | AppType.ManagerServer | AppType.ClientM)]
	public class ActivityFFishStaskConfigCategory: ActivityTaskConfigCategory
	{
		public static ActivityFFishStaskConfigCategory Instance;
		public override Type ConfigType { get { return typeof(ActivityFFishStaskConfig); } }
		public override string ConfigFile { get { return @"Activity/ActivityFFishStaskConfig"; } }
		public override void EndInit()
		{
			base.EndInit();
			// Assigned after base.EndInit returns, so Instance stays null until then.
			Instance = this;
		}
	}
}
