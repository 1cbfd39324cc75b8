/*
 * Declares the loader for LuckyCodeRankConfig rows in "Theme/LuckyCodeRankConfig". Its
 * ConfigAttribute value differs from the sibling categories. Instance is set after base.EndInit.
 */
using System;
using System.Xml.Serialization;
using ETModel;

namespace ETHotfix
{
	[ConfigAttribute(1073742080)]
	public class LuckyCodeRankConfigCategory : RankBonusConfigCategory
    {
		public static LuckyCodeRankConfigCategory Instance;

		public override Type ConfigType { get { return typeof(LuckyCodeRankConfig); } }
		public override string ConfigFile { get { return "Theme/LuckyCodeRankConfig"; } }

		public override void EndInit()
        {
			base.EndInit();

			Instance = this;
        }
    }
}
