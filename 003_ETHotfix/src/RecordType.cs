/*
 * Names role record ids for callers, most by aliasing a RecordKey constant and the rest as plain
 * integers. Several names alias the same key, so a write through one name is what every alias
 * reads. All members are const, so their values are copied into calling code at compile time.
 */
namespace ETHotfix
{
	/// <summary>
	/// Record ids for the role record store; where a member matches a RecordKey entry it takes that
	/// id, the rest are numbered apart from the known ids.
	/// </summary>
	public static class RecordType
	{
		public const int LevelBossKill = RecordKey.BossKillCount;
		public const int MonsterKillTotal = RecordKey.KillMonsterCount;
		/// <summary>
		/// The compiler accepts two constants with the same value, so nothing here stops a literal
		/// from equaling an aliased RecordKey value.
		/// </summary>
		public const int BattleTimes = 2;
		public const int DiceMapScoreShop = RecordKey.DiceMapScoreShopTimes;
		public const int DiceMapMatchEventOne = 3;
		public const int DiceMapMatchEventTwo = 5;
		public const int DiceMapMatchFlawless = RecordKey.DiceMapMatchFlawless;
		public const int SpecialEventCount = 6;
		/// <summary>
		/// Both bonuses share storage with the first and second dice roll records rather than
		/// having their own.
		/// </summary>
		public const int DiceMapGuardenBonus1 = RecordKey.FirstDiceMapRoll;
		public const int DiceMapGuardenBonus2 = RecordKey.SecondDiceMapRoll;
		public const int DiceMapMove = RecordKey.DiceMapRollTimes;
		public const int DiceMapMatchNum = RecordKey.DiceMapMatch;
		public const int DiceMapUpNum = RecordKey.DiceMapLevel;
		/// <summary>
		/// DiceMapGuardenTwo is 7 and DiceMapGuardenOne is 8, so the value order runs opposite to
		/// the name order. Choose these by name, not by number.
		/// </summary>
		public const int DiceMapGuardenTwo = 7;
		public const int DiceMapGuardenOne = 8;
		public const int DiceMapGuardenEvent = 9;
		public const int RemnantDrawRecord = RecordKey.RemnantCount;
		/// <summary>
		/// DrawCollectionRecord reads the red count, and the two records after it read the orange
		/// and purple counts, not a collection total.
		/// </summary>
		public const int DrawCollectionRecord = RecordKey.RemnantRedCount;
		public const int DrawCollectionGoldRecord = RecordKey.RemnantOrangeCount;
		public const int DrawCollectionPurpleRecord = RecordKey.RemnantPurpleCount;
		public const int DrawWeaponDefault = RecordKey.RemnantLastRed;
		public const int MonsterDrawings = RecordKey.UnitGain; // a unit's picture opens once it is gained (UnitPictureConfigCategory's UnitLvRecord)
		public const int UnitPictureRent = RecordKey.LeaderMaxQuality; // a charger's quality (UnitPictureConfigCategory's MergeQualityRecord)
		public const int UnitPictureBuy = RecordKey.GuardMaxQuality; // a unit's quality (UnitPictureConfigCategory's UnitQualityRecord)
		public const int MonsterDrawingLv = RecordKey.HeroPictureLv; // the picture level the picture attributes and scores read
		public const int CompleteUpgradePicture = 16;
		public const int MonsterAtlas = RecordKey.MonsterNewFlag;
		public const int eLevelBattle = 17;
		public const int NameChange = RecordKey.FirstSetName;
		public const int PhotoCollect = 20;
		public const int ResonancePhotoCollect = 21;
		public const int FinishMainTask = 24;
		/// <summary>
		/// All four tutorial names resolve to RecordKey.TutorialDeal, so they are one record. A
		/// write through any of them is read by all four.
		/// </summary>
		public const int Record_Tutorial_Explore = RecordKey.TutorialDeal;
		public const int Record_Tutorial_ArkLab = RecordKey.TutorialDeal;
		public const int Record_Tutorial_Study = RecordKey.TutorialDeal;
		public const int Record_Tutorial_HeroSpiritItem = RecordKey.TutorialDeal;
		public const int UnitAtlas = RecordKey.UnitGain; // the atlas shows a unit once gained, the record ObtainedUnitSlot that a unit gain sets
		public const int UnitBiography = RecordKey.Biography;
		public const int TutorialGetUnit = RecordKey.TutorialUnitGet;
		public const int Unit_HeroLv = RecordKey.UnitMaxLevel;
		/// <summary>
		/// Each upgrade area has a pair of records, an upgrade key for the step and a max-level key
		/// for the highest level reached.
		/// </summary>
		public const int Castle_Upgrade = RecordKey.CastleUpgrade;
		public const int Castle_MaxLv = RecordKey.CastleMaxLevel;
		public const int TroopLvUp = RecordKey.ArmyUpgrade;
		public const int SubChampionMaxLv = RecordKey.ArmyMaxLevel;
		public const int HeroLvUp = RecordKey.HeroUpgrade;
		/// <summary>
		/// HeroMaxLv and MaxLevelHero both resolve to RecordKey.HeroMaxLevel.
		/// </summary>
		public const int HeroMaxLv = RecordKey.HeroMaxLevel;
		/// <summary>
		/// SwucchMaxLv holds the charger max-level record and SteveMaxLv the guard one.
		/// </summary>
		public const int SwucchMaxLv = RecordKey.ChargerMaxLevel;
		public const int SteveMaxLv = RecordKey.GuardMaxLevel;
		public const int ReinforceLvUp = RecordKey.CompUpgrade;
		public const int ReinforceMaxLv = RecordKey.CompMaxLevel;
		public const int RelicLvUp = RecordKey.CarUpgrade;
		public const int RelicMaxLv = RecordKey.CarMaxLevel;
		/// <summary>
		/// The three link levels are plain literals 27, 28 and 29.
		/// </summary>
		public const int UnitLinkLevel = 27;
		public const int LinkerLinkLevel = 28;
		public const int RevivalLinkLevel = 29;
		/// <summary>
		/// HandBookTask is the same record as RecordKind.HandBook.
		/// </summary>
		public const int HandBookTask = RecordKey.HandBookReword;
		/// <summary>
		/// RACE_LEVEL, LastRaceTower, RaceTowerReachMaxFloor and RecordKind.RacingTower all resolve
		/// to RecordKey.RaceTower.
		/// </summary>
		public const int RACE_LEVEL = RecordKey.RaceTower;
		/// <summary>
		/// These two equal RecordKind.RelicAccuDrawTimes and RecordKind.RelicAccuDrawIndex.
		/// </summary>
		public const int RELIC_DRAW_COUNT = RecordKey.RelicAccu;
		public const int RELIC_ACCU_INDEX = RecordKey.RelicAccuGroup;
		public const int LastRaceTower = RecordKey.RaceTower;
		public const int DayRaceTowerTime = RecordKey.RaceTowerBuy; // the times left
		public const int RaceMissionDaily = 31;
		public const int DrawFirst = RecordKey.FirstDraw;
		public const int RaceDrawFirst = RecordKey.FirstRaceDrawDimming;
		public const int RaceDrawSecond = RecordKey.SecondRaceDrawDimming;
		public const int RaceDrawThird = RecordKey.ThirdRaceDrawDimming;
		public const int MinPurpleCount = RecordKey.PurpleShapeGarantee;
		public const int Red = 32;
		public const int ShapeOrange = RecordKey.OrangeShapeDraw;
		/// <summary>
		/// UnlockMail is the same record as RecordKind.MailConfigId.
		/// </summary>
		public const int UnlockMail = RecordKey.SendMailConfig;
		public const int LordCruise = 33;
		public const int DrawNum = RecordKey.DrawCount;
		public const int Draw10Num = RecordKey.DrawTenCount;
		/// <summary>
		/// ObtainedUnitSlot, UnitAtlas and MonsterDrawings all resolve to RecordKey.UnitGain.
		/// </summary>
		public const int ObtainedUnitSlot = RecordKey.UnitGain;
		public const int EmbattleHeroQualityMax = RecordKey.MaxHeroQuality;
		public const int MaxLevelHero = RecordKey.HeroMaxLevel; // the record HeroMaxLv that a hero's level-up sets
		public const int RaceTowerReachMaxFloor = RecordKey.RaceTower;
		public const int LegionAttackTimes = 35;
		public const int MaxStarCollection = RecordKey.CollectionStarAmount;
		public const int ZodiacReset = RecordKey.ZodiacFreeReset;
		/// <summary>
		/// Each Record_System_ name carries its own value, from 1062 to 1077 with 1071 and 1072
		/// absent.
		/// </summary>
		public const int Record_System_1062 = 1062;
		public const int Record_System_1063 = 1063;
		public const int Record_System_1064 = 1064;
		public const int Record_System_1065 = 1065;
		public const int Record_System_1066 = 1066;
		public const int Record_System_1067 = 1067;
		public const int Record_System_1068 = 1068;
		public const int Record_System_1069 = 1069;
		public const int Record_System_1070 = 1070;
		public const int Record_System_1073 = 1073;
		public const int Record_System_1074 = 1074;
		public const int Record_System_1075 = 1075;
		public const int Record_System_1076 = 1076;
		public const int Record_System_1077 = 1077;
		public const int SHARE = 36; // not fixed by any file: the next free value
	}
}
