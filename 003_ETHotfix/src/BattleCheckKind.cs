/*
 * Check kinds with gaps at 3–8; Default is 999, not 0.
 */
namespace ETHotfix
{
	public enum BattleCheckKind
	{
		None = 0,
		Lazy = 1,
		Battle = 2,
		Direct = 9,
		Default = 999,
	}
}
