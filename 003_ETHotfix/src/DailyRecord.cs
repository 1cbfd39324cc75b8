namespace ETHotfix
{
	/// <summary>
	/// Daily draw counts of the ice-snow and spring-outing (garden) themes.
	/// </summary>
	public static class DailyRecord
	{
		public const int DrawSnow = RecordKey.IceSnowDailyDraw;
		public const int DrawGarden = RecordKey.SpringOutingDailyDraw;
	}
}
