namespace ETModel
{
	/// <summary>
	/// Keys of the feature cards in ChargeData, and the deadline a permanent card is stored with.
	/// </summary>
	public static class VerCache
	{
		/// <summary>
		/// A card bought with Period -1 never expires; its deadline is stored as -1.
		/// </summary>
		public const long FEATURE_END_TIME = -1;

		public const string ExploreCardKey = "ExploreCard";
		public const string RaceDrawCardKey = "RaceDrawCard";
		public const string ShapeCardKey = "ShapeCard";
		public const string CollectionCardKey = "CollectionCard";
		public const string RewardBoardCardKey = "RewardBoardCard";
		public const string FantasyCardKey = "FantasyCard";
		public const string HeroSpiritCardKey = "HeroSpiritCard";
	}
}
