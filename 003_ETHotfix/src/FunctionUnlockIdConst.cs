namespace ETHotfix
{
	/// <summary>
	/// Function unlock ids of the push notifications; legion, dice map, explore, fishing and zone
	/// dan are the UnlockKind kinds of the same name.
	/// </summary>
	public static class FunctionUnlockIdConst
	{
		public const int Explore = UnlockKind.Explore;
		public const int DiceMap = UnlockKind.DiceMap;
		public const int DiamondFree = 2;
		public const int Fishing = UnlockKind.Fishing;
		public const int Legion = UnlockKind.Legion;
		public const int LanderBoard = 4;
		public const int ZoneDan = UnlockKind.ZoneDan;
		// The values below are fixed by no file: the next free values.
		public const int JumpBattle = 6;
		public const int GuideMazeRemain = 7;
		public const int GreatTrialBattle = 8;
		public const int Corps = 9;
		// The breakthrough reads the resonance level threshold of ResonanceMax, as its siblings do.
		public const int UnitResonateLvUp = UnlockKind.ResonanceMax;
	}
}
