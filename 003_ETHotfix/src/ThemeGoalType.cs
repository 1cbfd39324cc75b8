namespace ETHotfix
{
	/// <summary>
	/// Theme task ids the ladder feeds (Role.AddThemeProg), from ThemeTaskPoolConfig. CopyChallenge's
	/// value is fixed by no file: it takes the next free task id after SpringOutDraw (112).
	/// </summary>
	public static class ThemeGoalType
	{
		public const int ArenaBattleCount = ThemeTaskPoolConfig.LadderTimes;
		public const int ArenaWinCount = ThemeTaskPoolConfig.LadderWin;
		public const int CopyChallenge = 113;
	}
}
