/*
 * Two-valued selector; an uninitialized field of this type defaults to ShowIfTrue (0).
 */
namespace NPBehave
{
	public enum BoolTest
	{
		ShowIfTrue = 0,
		ShowIfFalse = 1,
	}
}
