namespace ETHotfix
{
	/// <summary>
	/// Task record ids the ladder feeds (Role.AddTaskRecord), from TaskPoolConfig.
	/// </summary>
	public static class TaskKind
	{
		public const int ArenaWinTime = TaskPoolConfig.TotalLadderWin;
	}
}
