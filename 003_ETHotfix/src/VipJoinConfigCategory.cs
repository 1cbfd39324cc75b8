/*
 * Loads VipJoinConfig entries from Cluster/Config/VipJoinConfig under its own Config attribute
 * value. Instance is set after base EndInit.
 */
using System;

namespace ETHotfix
{
	[ETModel.Config(4095)]
	public class VipJoinConfigCategory : ETModel.ACategory<VipJoinConfig>
	{
		public static VipJoinConfigCategory Instance;

		public override Type ConfigType
		{
			get
			{
				return typeof (VipJoinConfig);
			}
		}

		public override string ConfigFile
		{
			get
			{
				return "Cluster/Config/VipJoinConfig";
			}
		}

		public override void EndInit()
		{
			base.EndInit();
			Instance = this;
		}
	}
}
