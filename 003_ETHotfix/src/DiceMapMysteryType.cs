/*
 * None is 0, and the mystery kinds run consecutively from 701 to 707.
 */
namespace ETHotfix
{
	public enum DiceMapMysteryType
	{
		None = 0,
		Reward = 701,
		Again = 702,
		MoreRoll = 703,
		NoCost = 704,
		ToEvent = 705,
		Diamond = 706,
		MapReplenish = 707,
	}
}
