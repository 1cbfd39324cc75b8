namespace ETHotfix
{
	/// <summary>
	/// Function unlock id of the holy vault.
	/// </summary>
	public static class FuncOpenType
	{
		public const int HolyVault = 1;
	}
}
