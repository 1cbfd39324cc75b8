/*
 * Equality selector with two values; the default value is ShowIfEqual (0).
 */
namespace NPBehave
{
	public enum EnumTest
	{
		ShowIfEqual = 0,
		ShowIfInequal = 1,
	}
}
