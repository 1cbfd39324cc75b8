/*
 * None is 0, with two blocks: Good at 100–103 and Bad at 500–503.
 */
namespace ETHotfix
{
	public enum EffectType
	{
		None = 0,
		Good = 100,
		AttrUp = 101,
		Shield = 102,
		LastCure = 103,
		Bad = 500,
		AttrDown = 501,
		Control = 502,
		LastDamage = 503,
	}
}
