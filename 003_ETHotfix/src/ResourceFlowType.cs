namespace ETHotfix
{
	/// <summary>
	/// Log sources of resource flow; the same texts as LogFrom.
	/// </summary>
	public static class ResourceFlowType
	{
		public const string HomeGuard = LogFrom.HomeGuard;
		public const string ItemStardustCompose = LogFrom.StardustCompose;
	}
}
