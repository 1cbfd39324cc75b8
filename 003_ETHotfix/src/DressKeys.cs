namespace ETHotfix
{
	/// <summary>
	/// Team data key of the dresses the player owns (the bit set PlayerProfile.HaveDress dumps).
	/// </summary>
	public static class DressKeys
	{
		public const string DressInfos = "DressInfos";
	}
}
