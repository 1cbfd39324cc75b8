namespace ETHotfix
{
	/// <summary>
	/// Levels of a battle log entry, passed to BattleInfo.AddLog as ints.
	/// </summary>
	public static class LogLevel
	{
		public const int None = 0;
		public const int Info = 1;
		public const int Warn = 2;
		public const int Error = 3;
		// A choice: any value AddLog neither prefixes (0-3) nor routes to the plain log (99).
		public const int DEV = 4;
	}
}
