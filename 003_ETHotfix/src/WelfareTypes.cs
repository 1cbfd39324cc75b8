namespace ETHotfix
{
	/// <summary>
	/// Theme progress ids that exploring adds to (Role.AddThemeProg). No file fixes their values; they take
	/// numbers after the highest literal id the other AddThemeProg callers pass (110).
	/// </summary>
	public static class WelfareTypes
	{
		public const int OnlineTimes = 111;
		public const int ExploreQuickTimes = 112;
		public const int AheadExploreTimes = 113;
	}
}
