namespace ETHotfix
{
	/// <summary>
	/// Feature unlock ids (Role.IsUnlock). The value is fixed by no file: it is the number the
	/// member's name carries.
	/// </summary>
	public static class FunctionUnlockType
	{
		public const int Type_33 = 33;
	}
}
