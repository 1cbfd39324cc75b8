namespace ETHotfix
{
	/// <summary>
	/// Seconds of a day and of a week.
	/// </summary>
	public static class ConstTime
	{
		public const int SecsOfDay = 86400;
		public const int SecsOfWeek = 7 * SecsOfDay;
		public const int MinuteSecond = 60;
		/// <summary>Forty-eight hours in seconds, as the name says.</summary>
		public const int FortyEight = 48 * 3600;
	}
}
