/*
 * Uses the Config attribute to mark the app types for this category, names ActivityFFishConfig as
 * its record type and Activity/ActivityFFishConfig as its file, and exposes itself through
 * Instance.
 */
using System;
using ETModel;
using MongoDB.Bson.Serialization.Attributes;

namespace ETHotfix 
{
	[Config(AppType.ClientM | AppType.GameServer | AppType.ManagerServer | AppType.ClientM)]
	public class ActivityFFishConfigCategory: ActivityConfigCategory
	{
		public static ActivityFFishConfigCategory Instance;
		public override Type ConfigType { get { return typeof(ActivityFFishConfig); } }
		public override string ConfigFile { get { return @"Activity/ActivityFFishConfig"; } }
		public override void EndInit()
		{
			base.EndInit();
			// Set after base.EndInit, so Instance is null until EndInit has run.
			Instance = this;
		}
	}
}
