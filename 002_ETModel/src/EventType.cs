namespace ETModel
{
	/// <summary>
	/// Dice map event ids, and the event system ids of zone ready and role charged.
	/// </summary>
	public static class EventType
	{
		public const int PutGuarden = 1;
		public const int Nothing = 0;
		public const int BlackShop = 2;
		public const int Chest = 3;
		public const int Match = 4;
		public const int BoxMonster = 5;
		public const int ThroneMonster = 6;
		public const int BrokenMonster = 7;
		public const int DogeMatch = 8;
		public const int CrossMonster = 9;
		public const int BoxMonsterNode = 10;
		public const int ThroneMonsterNode = 11;
		public const int BrokenMonsterNode = 12;
		public const int TreasureDiamond = 13;
		public const int TreasureBoom = 14;
		public const int ZoneReady = 10007;
		public const int RoleCharged = 10002;
	}
}
