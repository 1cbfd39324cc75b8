using System;

namespace ETHotfix
{
	/// <summary>
	/// Temp is -1, below None; any check that treats values above zero as real battles leaves it
	/// out.
	/// </summary>
	public enum BattleType
	{
		/// <summary>
		/// Local (a value chosen here) is a battle run only on the client; the server's checks
		/// compare with it for inequality, so it sits below Temp, apart from every server type.
		/// </summary>
		Local = -2,
		Temp = -1,
		None = 0,
		/// <summary>
		/// PVE is a threshold shared with None (a value chosen here): the battle code's
		/// `type > PVE` means any real battle, leaving out Temp and None.
		/// </summary>
		PVE = 0,
		Normal = 1,
		Ladder = 2,
		Abyss = 3,
		Tower = 4,
		SecretMap = 5,
		DailyBoss = 6,
		RaceTower = 7,
		/// <summary>
		/// Arena is marked Obsolete, so any use of it produces a compiler warning; its value 8
		/// stays reserved.
		/// </summary>
		[Obsolete("高阶竞技场已废弃")]
		Arena = 8,
		Lode = 9,
		Trial = 10,
		ThemeHero = 11,
		ExercisePve = 12,
		ExercisePvp = 13,
		LegionBoss = 14,
		LodeBoss = 15,
		Duel = 16,
		LegionWar = 17,
		LegionWarRaid = 18,
		Tohno = 19,
		KuroshioJoy = 20,
		Kuroshio = 21,
		CarnivalDungeon = 22,
		CarnivalDungeonBoss = 23,
		DiamondAdv = 24,
		CastlePeak = 25,
		ZoneDan = 26,
		CastleTrainCamp = 27,
		ThemeDisplay = 28,
		RallyMatch = 29,
		GodRegion = 30,
		HomeGuard = 31,
		DiceMapPvp = 32,
		TrialTowerSingle = 33,
		TrialTowerAll = 34,
		TohnoTower = 35,
		ZoneCup = 36,
		ThemeHeroPVP = 37,
		ThemeBoss = 38,
		GloryJourney = 39,
		Rift = 40,
		BossRise = 41,
		PvPDisplay = 42,
		PvEDisplay = 43,
		HeroPoetry = 44,
		LegionCup = 45,
		MultiplePve = 46,
		Challenge = 47,
		ChallengeSingle = 48,
		HolyVault = 49,
		GodFall = 50,
		Maze = 51,
		JobTrial = 52,
		BossRelay = 53,
		ZoneDestinyArena = 54,
		ZoneDestinyArenaCup = 55,
		VoidClash = 56,
		/// <summary>
		/// Daily_PVP and Daily_PVP2 are not fixed by any file: they take the next free values.
		/// The charge buff counts Daily_PVP2 as Daily_PVP.
		/// </summary>
		Daily_PVP = 59,
		Daily_PVP2 = 60,
		/// <summary>
		/// GoPower and Single are not fixed by any file; they take the next free values. Shape
		/// skills of types from GoPower upward tick before the battle timer runs; units of a
		/// Single battle are disposed at once on death.
		/// </summary>
		GoPower = 57,
		Single = 58,
		/// <summary>
		/// Test and display types start at 900, above the gameplay range.
		/// </summary>
		Test = 900,
		PlayerTest = 901,
		Display = 902,
		DpsTest = 903,
		/// <summary>
		/// The enemy growth tables' PVP kinds: PVP and PVPArena read the Pvt table. These values are
		/// not fixed by any file: they take the numbers after DpsTest.
		/// </summary>
		PVP = 904,
		PVPArena = 905,
		Pvt = 906,
		Explore = 999,
		/// <summary>
		/// Max, at 1000, is an upper bound above every defined type, including Explore at 999.
		/// </summary>
		Max = 1000,
	}
}
