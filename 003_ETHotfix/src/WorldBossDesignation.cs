namespace ETHotfix
{
	/// <summary>
	/// Item ids given by the castle peak god rewards.
	/// </summary>
	public static class WorldBossDesignation
	{
		public const int GodIntegral = 1;
		public const int ExpA = 2;
	}
}
