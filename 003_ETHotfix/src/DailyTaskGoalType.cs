namespace ETHotfix
{
	/// <summary>
	/// Daily task ids the ladder feeds (Role.AddDailyTaskProg), from TaskPoolConfig.
	/// </summary>
	public static class DailyTaskGoalType
	{
		public const int ArenaBattleCount = TaskPoolConfig.DailyBattleLadder;
	}
}
