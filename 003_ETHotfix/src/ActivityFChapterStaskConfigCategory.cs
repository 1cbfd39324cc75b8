/*
 * Registers an Activity-tagged task category whose rows are ActivityFChapterStaskConfig, loaded
 * from Activity/ActivityFChapterStaskConfig, and stores it in Instance once EndInit completes.
 */
using System;
using ETModel;

namespace ETHotfix
{
	[Config(ETModel.ConfigType.Activity)]
	public class ActivityFChapterStaskConfigCategory : ActivityTaskConfigCategory
	{
		public static ActivityFChapterStaskConfigCategory Instance;

		public override Type ConfigType
		{
			get
			{
				return typeof(ActivityFChapterStaskConfig);
			}
		}
		
		public override string ConfigFile
		{
			get
			{
				return "Activity/ActivityFChapterStaskConfig";
			}
		}

		public override void EndInit()
		{
			base.EndInit();
			Instance = this;
		}
	}
}
