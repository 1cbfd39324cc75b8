namespace NPBehave
{
	/// <summary>
	/// Six comparison choices numbered 0 to 5; the default is ShowIfEqual.
	/// </summary>
	public enum NumberTest
	{
		ShowIfEqual = 0,
		ShowIfInequal = 1,
		ShowIfLessThan = 2,
		ShowIfGreaterThan = 3,
		ShowIfLessThanOrEqual = 4,
		ShowIfGreaterThanOrEqual = 5,
	}
}
