namespace ETHotfix
{
	/// <summary>
	/// Bit numbers of the friend daily flags.
	/// </summary>
	public enum FriendDailyFlag
	{
		Received = 0,
		Sender = 1,
		Sent = 2,
	}
}
