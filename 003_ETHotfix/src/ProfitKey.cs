/*
 * String keys, each spelled exactly as its member name; eleven begin with Explore, and the rest
 * name bag expansion, pay counts, free draws and a gold present addition.
 */
namespace ETHotfix
{
	/// <summary>
	/// Profit attribute names read from the profit data.
	/// </summary>
	public static class ProfitKey
	{
		public const string HeroBagExpansion = "HeroBagExpansion";
		public const string LadderPayCount = "LadderPayCount";
		public const string LodePayCount = "LodePayCount";
		public const string ExploreExp = "ExploreExp";
		public const string ExploreGold = "ExploreGold";
		public const string ExploreUnitExp = "ExploreUnitExp";
		/// <summary>
		/// ExploreDustNum and ExploreDust are two separate keys whose texts differ only by the Num
		/// suffix.
		/// </summary>
		public const string ExploreDustNum = "ExploreDustNum";
		public const string ExploreDust = "ExploreDust";
		public const string ExploreDiamond = "ExploreDiamond";
		public const string ExploreBox = "ExploreBox";
		/// <summary>
		/// ExploreMaxTimeValue and ExploreMaxTime likewise differ only by the Value suffix.
		/// </summary>
		public const string ExploreMaxTimeValue = "ExploreMaxTimeValue";
		public const string ExploreMaxTime = "ExploreMaxTime";
		public const string DailyBossPayCount = "DailyBossPayCount";
		public const string NormalDrawFreeMore = "NormalDrawFreeMore";
		public const string DrawFreeMore = "DrawFreeMore";
		public const string ExploreQuickPayNum = "ExploreQuickPayNum";
		public const string GoldPresentAddition = "GoldPresentAddition";
		public const string ExploreGreenStardustToBlue = "ExploreGreenStardustToBlue";
	}
}
