namespace ETHotfix
{
	/// <summary>
	/// Refresh masks of a user refresh message.
	/// </summary>
	public static class MessageMask
	{
		public const int MASK_CULTIVATE_DRONE = 1;
	}
}
