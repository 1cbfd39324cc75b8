namespace NPBehave
{
	/// <summary>
	/// Two-valued selector; the default value is ShowIfSame (0).
	/// </summary>
	public enum StringTest
	{
		ShowIfSame = 0,
		ShowIfDifferent = 1,
	}
}
