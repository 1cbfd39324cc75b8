namespace ETHotfix
{
	/// <summary>
	/// Extra message ids of theme changes. These values are not fixed by any file: Theme_Rush takes a
	/// number above the other extra message ids.
	/// </summary>
	public static class MessageType
	{
		public const int Theme_Rush = 95;
	}
}
