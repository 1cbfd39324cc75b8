namespace ETHotfix
{
	/// <summary>
	/// Theme task aims that count a role's progress (Role.AddThemeProg). This value is not fixed by
	/// any file: DailyProg takes a number no AddThemeProg caller uses.
	/// </summary>
	public static class ThemeAimType
	{
		public const int DailyProg = 1;
	}
}
