namespace ETHotfix
{
	/// <summary>
	/// Push notification kinds a player can save.
	/// </summary>
	public static class PushNotificationNodeConst
	{
		public const int Diamond = 1;
		public const int Fish = 2;
		public const int ZoneBattle = 3;
		public const int LegionCup = 4;
		public const int ZoneDan = 5;
	}
}
