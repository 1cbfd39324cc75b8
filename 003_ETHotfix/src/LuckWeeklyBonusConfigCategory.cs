/*
 * Declares the loader for LuckWeeklyBonusConfig rows. The file name has no folder prefix, unlike
 * the Lode and Theme configs. Instance is set after base.EndInit.
 */
using System;
using System.Xml.Serialization;
using ETModel;

namespace ETHotfix
{
	[ConfigAttribute(-1073741568)]
	public class LuckWeeklyBonusConfigCategory : RankBonusConfigCategory
    {
		public static LuckWeeklyBonusConfigCategory Instance;

		public override Type ConfigType { get { return typeof(LuckWeeklyBonusConfig); } }
		public override string ConfigFile { get { return "LuckWeeklyBonusConfig"; } }

		public override void EndInit()
        {
			base.EndInit();

			Instance = this;
        }
    }
}
