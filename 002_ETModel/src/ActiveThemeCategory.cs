namespace ETModel
{
	/// <summary>
	/// Theme task aims of the seasonal activities, counted through Role.AddThemeProg. No file fixes
	/// these values: SummerActive takes the next number past the ThemeTaskPoolConfig aims 1 to 112.
	/// </summary>
	public enum ActiveThemeCategory
	{
		SummerActive = 113,
	}
}
