namespace ETHotfix
{
	/// <summary>
	/// Role record ids the themes read: the power-rank record per hero and the daily yummy (DIY)
	/// draws.
	/// </summary>
	public static class GameRecordType
	{
		public const int PowerRank = 1557;
		public const int DiyBonus = RecordKey.YummyDailyDraw;
	}
}
