/*
 * Loads UnlockConfig entries from a top-level UnlockConfig path and publishes the category through
 * Instance after base EndInit runs.
 */
using System;

namespace ETHotfix
{
	[ETModel.Config(-1073741568)]
	public class UnlockConfigCategory : ETModel.ACategory<UnlockConfig>
	{
		public static UnlockConfigCategory Instance;

		public override Type ConfigType
		{
			get
			{
				return typeof(UnlockConfig);
			}
		}

		public override string ConfigFile
		{
			get
			{
				return "UnlockConfig";
			}
		}

		public override void EndInit()
		{
			base.EndInit();
			Instance = this;
		}
	}
}
