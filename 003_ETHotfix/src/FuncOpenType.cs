namespace ETHotfix
{
	/// <summary>
	/// Function unlock ids (holy vault, carnival).
	/// </summary>
	public static class FuncOpenType
	{
		public const int HolyVault = 1;

		// No file fixes this value; it takes the next free id.
		public const int Carnival = 2;
	}
}
