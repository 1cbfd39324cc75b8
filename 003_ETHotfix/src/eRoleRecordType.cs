namespace ETHotfix
{
	/// <summary>
	/// Record ids of the race tower; TotalPassLevel is the task id refreshed after a pass.
	/// </summary>
	public static class eRoleRecordType
	{
		public const int TotalPassLevel = TaskPoolConfig.TotalPass;
		public const int RaceTowerLevel = 1516; // RecordKey.RaceTower
		public const int RaceTowerDailyReset = 1056; // RecordKey.RaceTowerRefreshTime
		public const int RaceTowerBattleNum = 1556; // RecordKey.RaceTowerBuy, the times left that a race tower start reads
	}
}
