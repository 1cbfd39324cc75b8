namespace ETHotfix
{
	/// <summary>
	/// Records of what a player did in a system (the question system's answers). No file fixes the key; it
	/// follows PlayerSystemFlag's.
	/// </summary>
	public static class PlayerSystemOperate
	{
		public const int Question = 517;
	}
}
