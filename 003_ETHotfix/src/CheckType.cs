/*
 * Check kinds numbered consecutively from 0 to 22. BindPlayer and GloryJourneySweep sit apart at
 * 200 and 201, so code that tests a range over the low block leaves them out.
 */
namespace ETHotfix
{
	public enum CheckType
	{
		None = 0,
		Battle = 1,
		Shape = 2,
		DailyBoss = 3,
		LegionBoss = 4,
		Kuroshio = 5,
		EmblemCompose = 6,
		EmblemDecompose = 7,
		RewardBoardRefresh = 8,
		ThemeBoss = 9,
		IceSnowHouse = 10,
		BossRise = 11,
		Discord = 12,
		RewardBoardRefreshPoint = 13,
		ChallengeDungeon = 14,
		GodFall = 15,
		Maze = 16,
		JobTrial1 = 17,
		JobTrial2 = 18,
		JobTrial3 = 19,
		VoidClash1 = 20,
		VoidClash2 = 21,
		VoidClash3 = 22,
		BindPlayer = 200,
		GloryJourneySweep = 201,
	}
}
