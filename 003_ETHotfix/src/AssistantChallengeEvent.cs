/*
 * Challenge event codes that skip 3, plus Flag, set apart at 99.
 */
namespace ETHotfix
{
	public enum AssistantChallengeEvent
	{
		DailyBoss = 1,
		LegionBoss = 2,
		Dice = 4,
		Tohno = 5,
		ZoneDan = 6,
		GloryJourney = 7,
		ChallengeDungeon = 8,
		Maze = 9,
		Flag = 99,
	}
}
