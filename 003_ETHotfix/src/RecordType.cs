namespace ETHotfix
{
	/// <summary>
	/// Record ids for the role record store; where a member matches a RecordKey entry it takes that
	/// id, the rest are numbered apart from the known ids.
	/// </summary>
	public static class RecordType
	{
		public const int LevelBossKill = 1506; // RecordKey.BossKillCount
		public const int MonsterKillTotal = 1025; // RecordKey.KillMonsterCount
		public const int BattleTimes = 2;
		public const int DiceMapScoreShop = 1067; // RecordKey.DiceMapScoreShopTimes
		public const int DiceMapMatchEventOne = 3;
		public const int DiceMapMatchEventTwo = 5;
		public const int DiceMapMatchFlawless = 1074; // RecordKey.DiceMapMatchFlawless
		public const int SpecialEventCount = 6;
		public const int DiceMapGuardenBonus1 = 18; // RecordKey.FirstDiceMapRoll
		public const int DiceMapGuardenBonus2 = 19; // RecordKey.SecondDiceMapRoll
		public const int DiceMapMove = 1062; // RecordKey.DiceMapRollTimes
		public const int DiceMapMatchNum = 1072; // RecordKey.DiceMapMatch
		public const int DiceMapUpNum = 1064; // RecordKey.DiceMapLevel
		public const int DiceMapGuardenTwo = 7;
		public const int DiceMapGuardenOne = 8;
		public const int DiceMapGuardenEvent = 9;
		public const int RemnantDrawRecord = 1029; // RecordKey.RemnantCount
		public const int DrawCollectionRecord = 1058; // RecordKey.RemnantRedCount
		public const int DrawCollectionGoldRecord = 1059; // RecordKey.RemnantOrangeCount
		public const int DrawCollectionPurpleRecord = 1060; // RecordKey.RemnantPurpleCount
		public const int DrawWeaponDefault = 1061; // RecordKey.RemnantLastRed
		public const int MonsterDrawings = 1509; // RecordKey.UnitGain: a unit's picture opens once it is gained (UnitPictureConfigCategory's UnitLvRecord)
		public const int UnitPictureRent = 1529; // RecordKey.LeaderMaxQuality: a charger's quality (UnitPictureConfigCategory's MergeQualityRecord)
		public const int UnitPictureBuy = 1528; // RecordKey.GuardMaxQuality: a unit's quality (UnitPictureConfigCategory's UnitQualityRecord)
		public const int MonsterDrawingLv = 1527; // RecordKey.HeroPictureLv: the picture level the picture attributes and scores read
		public const int CompleteUpgradePicture = 16;
		public const int MonsterAtlas = 504; // RecordKey.MonsterNewFlag
		public const int eLevelBattle = 17;
		public const int NameChange = 1; // RecordKey.FirstSetName
		public const int PhotoCollect = 20;
		public const int ResonancePhotoCollect = 21;
		public const int FinishMainTask = 24;
		public const int Record_Tutorial_Explore = 505; // RecordKey.TutorialDeal
		public const int Record_Tutorial_ArkLab = 505; // RecordKey.TutorialDeal
		public const int Record_Tutorial_Study = 505; // RecordKey.TutorialDeal
		public const int Record_Tutorial_HeroSpiritItem = 505; // RecordKey.TutorialDeal
		public const int UnitAtlas = 1509; // RecordKey.UnitGain: the atlas shows a unit once gained, the record ObtainedUnitSlot that a unit gain sets
		public const int UnitBiography = 503; // RecordKey.Biography
		public const int TutorialGetUnit = 502; // RecordKey.TutorialUnitGet
		public const int Unit_HeroLv = 1510; // RecordKey.UnitMaxLevel
		public const int Castle_Upgrade = 1006; // RecordKey.CastleUpgrade
		public const int Castle_MaxLv = 1011; // RecordKey.CastleMaxLevel
		public const int TroopLvUp = 1007; // RecordKey.ArmyUpgrade
		public const int SubChampionMaxLv = 1012; // RecordKey.ArmyMaxLevel
		public const int HeroLvUp = 1008; // RecordKey.HeroUpgrade
		public const int HeroMaxLv = 1014; // RecordKey.HeroMaxLevel
		public const int SwucchMaxLv = 1082; // RecordKey.ChargerMaxLevel
		public const int SteveMaxLv = 1013; // RecordKey.GuardMaxLevel
		public const int ReinforceLvUp = 1009; // RecordKey.CompUpgrade
		public const int ReinforceMaxLv = 1015; // RecordKey.CompMaxLevel
		public const int RelicLvUp = 1010; // RecordKey.CarUpgrade
		public const int RelicMaxLv = 1016; // RecordKey.CarMaxLevel
		public const int UnitLinkLevel = 27;
		public const int LinkerLinkLevel = 28;
		public const int RevivalLinkLevel = 29;
		public const int HandBookTask = 506; // RecordKey.HandBookReword
		public const int RACE_LEVEL = 1516; // RecordKey.RaceTower
		public const int RELIC_DRAW_COUNT = 1053; // RecordKey.RelicAccu
		public const int RELIC_ACCU_INDEX = 1054; // RecordKey.RelicAccuGroup
		public const int LastRaceTower = 1516; // RecordKey.RaceTower
		public const int DayRaceTowerTime = 1556; // RecordKey.RaceTowerBuy, the times left
		public const int RaceMissionDaily = 31;
		public const int DrawFirst = 4; // RecordKey.FirstDraw
		public const int RaceDrawFirst = 13; // RecordKey.FirstRaceDrawDimming
		public const int RaceDrawSecond = 22; // RecordKey.SecondRaceDrawDimming
		public const int RaceDrawThird = 23; // RecordKey.ThirdRaceDrawDimming
		public const int MinPurpleCount = 25; // RecordKey.PurpleShapeGarantee
		public const int Red = 32;
		public const int ShapeOrange = 12; // RecordKey.OrangeShapeDraw
		public const int UnlockMail = 510; // RecordKey.SendMailConfig
		public const int LordCruise = 33;
		public const int DrawNum = 1004; // RecordKey.DrawCount
		public const int Draw10Num = 1005; // RecordKey.DrawTenCount
		public const int ObtainedUnitSlot = 1509; // RecordKey.UnitGain
		public const int EmbattleHeroQualityMax = 1046; // RecordKey.MaxHeroQuality
		public const int MaxLevelHero = 1014; // RecordKey.HeroMaxLevel, the record HeroMaxLv that a hero's level-up sets
		public const int RaceTowerReachMaxFloor = 1516; // RecordKey.RaceTower
		public const int LegionAttackTimes = 35;
		public const int MaxStarCollection = 1520; // RecordKey.CollectionStarAmount
		public const int ZodiacReset = 1535; // RecordKey.ZodiacFreeReset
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
