namespace ETHotfix
{
	/// <summary>
	/// The remnant draw's daily counts, named for the RecordKey daily keys they are: draws paid
	/// with diamonds, and remnant passes bought one or ten at a time.
	/// </summary>
	public static class DailyCountType
	{
		public const int RemnantDraw = RecordKey.DailyRemnantDrawCount;
		public const int RemnantBuySingleTime = RecordKey.DailyRemnantOne;
		public const int RemnantBuyDoubleTime = RecordKey.DailyRemnantTen;
	}
}
