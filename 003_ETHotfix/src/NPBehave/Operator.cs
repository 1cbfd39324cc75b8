namespace NPBehave
{
	/// <summary>
	/// Nine operators numbered 0 to 8; the default value is IsSet.
	/// </summary>
	public enum Operator
	{
		IsSet = 0,
		IsNotSet = 1,
		IsEqual = 2,
		IsNotEqual = 3,
		IsGreaterOrEqual = 4,
		IsGreater = 5,
		IsSmallerOrEqual = 6,
		IsSmaller = 7,
		AlwaysTrue = 8,
	}
}
