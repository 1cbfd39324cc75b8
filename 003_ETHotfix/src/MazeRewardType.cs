namespace ETHotfix
{
	/// <summary>
	/// Maze reward config types, in the codes of MazeInfoRewardType: 1 a box (the box click reads
	/// type 1), 2 a plain fight, 3 an elite fight (from floor 2, as the config's lookup has it),
	/// 4 a floor's reward, 5 the boss (one row).
	/// </summary>
	public static class MazeRewardType
	{
		public const int AssistantWinBonus = 2;
		public const int AssistantJumpBonus = 3;
		public const int ReardNoWinBox = 1;
		public const int ReardWinBox = 4;
		public const int ReardWinLevel3 = 5;
		public const int ReardWinLevel1 = 2;
		public const int ReardWinLevel2 = 3;
	}
}
