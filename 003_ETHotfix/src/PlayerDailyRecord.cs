namespace ETHotfix
{
	/// <summary>
	/// Daily record ids of the gold present (refresh stage and the three purchase counts) and the
	/// fishing tasks.
	/// </summary>
	public static class PlayerDailyRecord
	{
		public const int e_GoldData = RecordKey.DailyGoldPresentRefresh;
		public const int e_GoldStateA = RecordKey.DailyGoldPresentNum1;
		public const int e_GoldStateB = RecordKey.DailyGoldPresentNum2;
		public const int e_GoldStateC = RecordKey.DailyGoldPresentNum3;
		public const int e_Fishing = RecordKey.DailyFish;
	}
}
