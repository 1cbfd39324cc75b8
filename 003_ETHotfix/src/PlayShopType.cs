namespace ETHotfix
{
	/// <summary>
	/// Play shop ids in Role.Shops; the numbers are the ones RepairHive refreshes the same shops by.
	/// </summary>
	public static class PlayShopType
	{
		public const int Race = 9;
		public const int ZoneCup = 17;
		public const int GodFallPvP = 26;
	}
}
