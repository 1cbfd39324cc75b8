namespace ETHotfix
{
	/// <summary>
	/// Bits of Friend.StateFlags. Lock is not fixed by any file: it takes the first bit.
	/// </summary>
	public enum FriendStateFlag
	{
		Lock = 0,
	}
}
