/*
 * Declares the category for JobTrialBox4Config rows, read from JobTrial/JobTrialBox4Config. After
 * base.EndInit finishes, the category stores itself in the static Instance, which is null until
 * then.
 */
using System;
using MongoDB.Bson.Serialization.Attributes;

namespace ETHotfix
{
	[ETModel.Config(-1073741568)]
	public class JobTrialBox4ConfigCategory : ETModel.ACategory<JobTrialBox4Config>
	{
		public static JobTrialBox4ConfigCategory Instance;
		
		public override Type ConfigType
		{
			get { return typeof(JobTrialBox4Config); }
		}
		
		public override string ConfigFile
		{
			get { return "JobTrial/JobTrialBox4Config"; }
		}

		public override void EndInit()
		{
			base.EndInit();
			Instance = this;
		}
	}
}
