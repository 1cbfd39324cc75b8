/*
 * Binds WishDrawRankConfig rows to Theme/WishDrawRankConfig through RankGroupBonusConfigCategory,
 * and sets Instance once base.EndInit has completed.
 */
using ETModel;

namespace ETHotfix
{
	[ConfigAttribute(1073742080)]
	public class WishDrawRankConfigCategory : RankGroupBonusConfigCategory
	{
		public static WishDrawRankConfigCategory Instance;

		public override System.Type ConfigType { get { return typeof(WishDrawRankConfig); } }

		public override string ConfigFile { get { return "Theme/WishDrawRankConfig"; } }

		public override void EndInit()
		{
			base.EndInit();
			Instance = this;
		}
	}
}
