/*
 * Tyre kinds with 1 unused; the default value is Default (0).
 */
namespace ETHotfix
{
	public enum CastleTyre
	{
		Default = 0,
		Gear = 2,
		Tricycle = 3,
		Fivetrack = 4,
		Threetrack = 5,
		Ejector = 6,
	}
}
