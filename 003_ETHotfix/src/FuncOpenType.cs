namespace ETHotfix
{
	/// <summary>
	/// Function unlock ids (holy vault, carnival). The holy vault is the unlock its GM unlock opens
	/// (UnlockKind.HolyVault, 150), which sets up its team and data.
	/// </summary>
	public static class FuncOpenType
	{
		public const int HolyVault = UnlockKind.HolyVault;

		// No file fixes this value; it takes the next free id.
		public const int Carnival = 2;
	}
}
