namespace ETHotfix
{
	/// <summary>
	/// Seconds of a day and of a week.
	/// </summary>
	public static class ConstTime
	{
		public const int SecsOfDay = 86400;
		public const int SecsOfWeek = 7 * 86400;
	}
}
