namespace ETHotfix
{
	/// <summary>
	/// Maze reward config types.
	/// </summary>
	public static class MazeRewardType
	{
		public const int AssistantWinBonus = 1;
		public const int AssistantJumpBonus = 2;
		public const int ReardNoWinBox = 3;
		public const int ReardWinBox = 4;
		public const int ReardWinLevel3 = 5;
		public const int ReardWinLevel1 = 6;
		public const int ReardWinLevel2 = 7;
	}
}
