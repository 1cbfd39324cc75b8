namespace ETHotfix
{
	/// <summary>
	/// Extra message type of a user refresh.
	/// </summary>
	public static class MessageMode
	{
		public const int User = 1;
	}
}
