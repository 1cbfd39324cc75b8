namespace ETHotfix
{
	/// <summary>
	/// Suffixes of battle event names; a tutorial hold publishes on its type + Tutorial (as NPHold
	/// builds the same key).
	/// </summary>
	public static class ConstEvent
	{
		public const string Tutorial = "Tutorial";
	}
}
