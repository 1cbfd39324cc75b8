/*
 * Eight consecutive shop codes from 0; the default value is DailyShop.
 */
namespace ETHotfix
{
	public enum AssistantShop
	{
		DailyShop = 0,
		DismissShop = 1,
		LadderShop = 2,
		LegionShop = 3,
		CastlePeakShop = 4,
		ZoneDanShop = 5,
		DiceShop = 6,
		ZoneCupShop = 7,
	}
}
