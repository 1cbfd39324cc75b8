/*
 * Three axes numbered 0–2; the default value is X.
 */
namespace ETHotfix
{
	public enum Axis
	{
		X = 0,
		Y = 1,
		Z = 2,
	}
}
