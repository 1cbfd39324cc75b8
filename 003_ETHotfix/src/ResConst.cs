namespace ETHotfix
{
	/// <summary>
	/// Item ids: unit dust, treasure chests and fish bait.
	/// </summary>
	public static class ResConst
	{
		public const int UNIT_DUST = ItemConfig.HeroDust;
		public const int TREASURE_EXPLORENORMAL = 1;
		public const int TREASURE_NORMAL = 2;
		public const int TREASURE_GOLD = 3;
		public const int TREASURE_DIAMOND = 4;
		public const int TREASURE_UNIT_UP = 5;
		public const int TREASURE_GOD = 6;
		public const int FISH_BAIT = ItemConfig.FishBait;
	}
}
