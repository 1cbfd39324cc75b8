namespace ETModel
{
	/// <summary>
	/// Dice map event ids, and the event system ids of zone ready and role charged.
	/// A dice event id is what a random node (DiceMapNodeType.Random) holds in RandomEvent, and the
	/// roll reads it back as a DiceMapNodeType, so each is that node type's code: the guard 19 (the
	/// rush and the match freedom test 19), the black shop 10, the chest a box 4, an empty node a
	/// coin 3 (the collect and rush gather coin nodes, and a guard, put on an empty node, pays the
	/// coin's row 30000 + level and leaves a coin node when taken); the matches 16 and
	/// 17 (the two the select command loads from another role's board; on 17 the board's fixed
	/// events can be bombed or taken) and 20 to 23 (plain boards at level 100, 23 paid from the
	/// broken score); a match board's monster nodes are the item codes 90 to 94 that pair with
	/// them (93 arrests, as the match freedom reads).
	/// </summary>
	public static class EventType
	{
		public const int PutGuarden = 19;
		public const int Nothing = 3;
		public const int BlackShop = 10;
		public const int Chest = 4;
		public const int Match = 16;
		public const int BoxMonster = 20;
		public const int ThroneMonster = 21;
		public const int BrokenMonster = 22;
		public const int DogeMatch = 17;
		public const int CrossMonster = 23;
		public const int BoxMonsterNode = 90;
		public const int ThroneMonsterNode = 91;
		public const int BrokenMonsterNode = 92;
		public const int TreasureDiamond = 94;
		public const int TreasureBoom = 93;
		public const int ZoneReady = 10007;
		public const int RoleCharged = 10002;
	}
}
