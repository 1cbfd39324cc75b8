namespace ETHotfix
{
	/// <summary>
	/// Weekly task ids the ladder feeds (Role.AddWeeklyTaskProg), from TaskPoolConfig.
	/// </summary>
	public static class WeeklyTaskGoalType
	{
		public const int ArenaWinCount = TaskPoolConfig.WeeklyLadderWin;
	}
}
