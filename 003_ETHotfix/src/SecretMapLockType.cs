namespace ETHotfix
{
	/// <summary>
	/// Secret map unlocks asked of SecretMapInfo.IsUnlock. No file fixes the value; JumpTo takes the first one.
	/// </summary>
	public enum SecretMapLockType
	{
		JumpTo = 1,
	}
}
