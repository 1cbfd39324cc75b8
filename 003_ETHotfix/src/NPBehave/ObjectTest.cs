namespace NPBehave
{
	/// <summary>
	/// Two-valued selector; the default value is ShowIfSet (0).
	/// </summary>
	public enum ObjectTest
	{
		ShowIfSet = 0,
		ShowIfNotSet = 1,
	}
}
