namespace ETHotfix
{
	/// <summary>
	/// A theme id's theme on a role.
	/// </summary>
	public static class ThemeIdExtension
	{
		public static T GetTheme<T>(this int themeId, Role role) where T : Theme
		{
			return role.GetTheme<T>(themeId);
		}
	}
}
