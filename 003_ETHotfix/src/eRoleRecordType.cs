namespace ETHotfix
{
	/// <summary>
	/// Record ids of the race tower; TotalPassLevel is the task id refreshed after a pass.
	/// </summary>
	public static class eRoleRecordType
	{
		public const int TotalPassLevel = TaskPoolConfig.TotalPass;
		public const int RaceTowerLevel = RecordKey.RaceTower;
		public const int RaceTowerDailyReset = RecordKey.RaceTowerRefreshTime;
		public const int RaceTowerBattleNum = RecordKey.RaceTowerBuy; // the times left that a race tower start reads
	}
}
