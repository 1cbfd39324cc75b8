namespace ETHotfix
{
	/// <summary>
	/// Function unlock ids of the push notifications; legion 64 and dice map 119 as the unlock
	/// checks use them.
	/// </summary>
	public static class FunctionUnlockIdConst
	{
		public const int Explore = 1;
		public const int DiceMap = 119;
		public const int DiamondFree = 2;
		public const int Fishing = 3;
		public const int Legion = 64;
		public const int LanderBoard = 4;
		public const int ZoneDan = 5;
		// The values below are fixed by no file: the next free values.
		public const int JumpBattle = 6;
		public const int GuideMazeRemain = 7;
		public const int GreatTrialBattle = 8;
		public const int Corps = 9;
		public const int UnitResonateLvUp = 10;
	}
}
