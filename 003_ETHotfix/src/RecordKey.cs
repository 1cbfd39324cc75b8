/*
 * Integer record keys grouped by use, together with helpers that turn a key into its storage
 * string or flag value and that tell which keys belong to the client. Numbers are unique only
 * within a group. The daily and weekly groups reuse values from the other groups, such as 1003 for
 * both FinishBattle and DailyTask, so a number alone does not identify a key outside its group.
 * Key strings, status checks and flag values all come from ETModel.RecordKey, so both layers agree
 * on them.
 */
using System.Collections.Generic;

namespace ETHotfix
{
    public static class RecordKey
    {
        /// <summary>
        /// These one-time markers run from 1 to 29, with no key at 9. Their first three values
        /// overlap DailyDrawWish, DailyRebirth and DailyFish below.
        /// </summary>
        public const int FirstSetName = 1;
        public const int Prologue = 2;
        public const int FirstReset = 3;
        public const int FirstDraw = 4;
        public const int AutoDismiss = 5;
        public const int ReportCreated = 6;
        public const int QuestionBonused = 7;
        public const int FirstDrawWish = 8;
        public const int FirstDrawTen = 10;
        public const int PurpleShapeDraw = 11;
        public const int OrangeShapeDraw = 12;
        public const int FirstRaceDrawDimming = 13;
        public const int FriendUnlockRed = 14;
        public const int FirstNormalDraw = 15;
        public const int QuestionBonused3 = 16;
        public const int FirstCollectPool = 17;
        public const int FirstDiceMapRoll = 18;
        public const int SecondDiceMapRoll = 19;
        public const int SpecialTenDraw = 20;
        public const int SpecialTenDrawRepair = 21;
        public const int SecondRaceDrawDimming = 22;
        public const int ThirdRaceDrawDimming = 23;
        public const int FirstFreeRollback = 24;
        public const int PurpleShapeGarantee = 25;
        public const int FirstChargeBattle = 26;
        public const int FirstFreeRollback_10 = 27;
        public const int FirstChargeBattle2 = 28;
        public const int FirstChargeBattle3 = 29;
        /// <summary>
        /// This 5xx block continues at 511 further down, starting with WorldTreeStart.
        /// </summary>
        public const int TutorialUnitGet = 502;
        public const int Biography = 503;
        public const int MonsterNewFlag = 504;
        public const int TutorialDeal = 505;
        public const int HandBookReword = 506;
        public const int FirstDrawOrange = 507;
        public const int FishNewFlag = 508;
        public const int ReddotFlag = 509;
        public const int SendMailConfig = 510;

        /// <summary>
        /// Daily keys 1 to 3 share numbers with FirstSetName, Prologue and FirstReset; only the
        /// group they are read in tells them apart.
        /// </summary>
        public const int DailyDrawWish = 1;
        public const int DailyRebirth = 2;
        public const int DailyFish = 3;

        /// <summary>
        /// Single values start at 1001. Numbers such as 1002, 1017 and 1018 have no key in this
        /// block, and the numbering resumes at 1089 below.
        /// </summary>
        public const int MaxQualityEquip = 1001;
        public const int FinishBattle = 1003;
        public const int DrawCount = 1004;
        public const int DrawTenCount = 1005;
        public const int CastleUpgrade = 1006;
        public const int ArmyUpgrade = 1007;
        public const int HeroUpgrade = 1008;
        public const int CompUpgrade = 1009;
        public const int CarUpgrade = 1010;
        public const int CastleMaxLevel = 1011;
        public const int ArmyMaxLevel = 1012;
        public const int GuardMaxLevel = 1013;
        public const int HeroMaxLevel = 1014;
        public const int CompMaxLevel = 1015;
        public const int CarMaxLevel = 1016;
        public const int CommonLvSoulStoneUse = 1019;
        public const int CommonSoulStoneUse = 1020;
        public const int SpecialSoulStoneUse = 1021;
        public const int WishNotPurpleCount = 1023;
        public const int WishNotOrangeCount = 1024;
        public const int KillMonsterCount = 1025;
        public const int UnlockSlotBonusUnit = 1026;
        public const int ShapeMaxStep = 1028;
        public const int RemnantCount = 1029;
        public const int PlayShopNum = 1036;
        public const int ExploreNum = 1039;
        public const int WorldSpeak = 1040;
        public const int EquipUpgrade = 1041;
        public const int AchieveNum = 1042;
        public const int LodeMaxLv = 1043;
        public const int MineHarvest = 1044;
        public const int MaxHeroQuality = 1046;
        public const int ShapeLayerCount = 1050;
        public const int ShapeMaxStar = 1051;
        public const int RelicAccu = 1053;
        public const int RelicAccuGroup = 1054;
        public const int LegionBossTimes = 1055;
        public const int RaceTowerRefreshTime = 1056;
        public const int QuestionBonused2 = 1057;
        public const int RemnantRedCount = 1058;
        public const int RemnantOrangeCount = 1059;
        public const int RemnantPurpleCount = 1060;
        public const int RemnantLastRed = 1061;
        public const int DiceMapRollTimes = 1062;
        public const int DiceMapBoxTimes = 1063;
        public const int DiceMapLevel = 1064;
        public const int DiceMapMineLevel = 1065;
        public const int DiceMapBarracksLevel = 1066;
        public const int DiceMapScoreShopTimes = 1067;
        public const int DiceMapTurntableTimes = 1068;
        public const int DiceMapMysteryTimes = 1069;
        public const int DiceMapPvpTimes = 1070;
        public const int PartBuildNum = 1071;
        public const int DiceMapMatch = 1072;
        public const int DiceMapArrested = 1073;
        public const int DiceMapMatchFlawless = 1074;
        public const int DiceMapBomb = 1075;
        public const int DiceMapOccupation = 1076;
        public const int DiceMapUpgradeEvent = 1077;
        public const int ShapeDrawCount = 1078;
        public const int ZodiacGiftPack = 1079;
        public const int GloryJourneyGiftPack = 1080;
        public const int AssistantCount = 1081;
        public const int ChargerMaxLevel = 1082;
        public const int GainUnitSSS = 1083;
        public const int DroneGiftPack = 1084;
        public const int StoreComment = 1085;
        public const int ResonanceDust = 1086;
        public const int HeroSpiritGiftPack = 1087;
        public const int HeroSpiritFirstDraw = 1088;

        /// <summary>
        /// Sub-keyed values start at 1501 and continue at 1547 below. CollectionStarAmount is the
        /// key AddStar writes a collection's star total to.
        /// </summary>
        public const int GlobalAttr = 1501;
        public const int EquipQuality = 1502;
        public const int DailyKey = 1504;
        public const int TaskKey = 1505;
        public const int BossKillCount = 1506;
        public const int UnitTopQuality = 1507;
        public const int UnitGain = 1509;
        public const int UnitMaxLevel = 1510;
        public const int SpeedNewFlag = 1511;
        public const int MonsterAppear = 1512;
        public const int ShapeNewFlag = 1513;
        public const int UnitMaxAdvance = 1514;
        public const int RaceTower = 1516;
        public const int HeroQualityAmount = 1518;
        public const int EquipLevelAmount = 1519;
        public const int CollectionStarAmount = 1520;
        public const int ShapeReinforceAmount = 1521;
        public const int JobMageQuality = 1522;
        public const int JobArcherQuality = 1523;
        public const int JobGuardianQuality = 1524;
        public const int JobSummonerQuality = 1525;
        public const int JobVanguardQuality = 1526;
        public const int HeroPictureLv = 1527;
        public const int GuardMaxQuality = 1528;
        public const int LeaderMaxQuality = 1529;
        public const int LinkUnitTopQuality = 1530;
        public const int TrialTimes = 1531;
        public const int PartQuality = 1532;
        public const int ShapeUpgradeStar = 1533;
        public const int TaskAppendRewards = 1534;
        public const int ZodiacFreeReset = 1535;
        public const int UnlockActivityPopup = 1536;
        public const int UseBox = 1537;
        public const int EmblemQualityAmount = 1538;
        public const int OriginDrawPool = 1539;
        public const int BattleLevelCache = 1540;
        public const int UnitAwakenGiftPack = 1541;
        public const int ChainGiftPopup = 1542;
        public const int HeroBoostGiftPopup = 1543;
        public const int RewardBoardQuality = 1544;
        public const int PictureQualityNum = 1546;

        /// <summary>
        /// Daily keys overlap the single-value block: DailyActiveBonus 1004 equals DrawCount, and
        /// DailyRedDotKey 1011 equals CastleMaxLevel. RaceTowerBattle starts a 16xx range.
        /// </summary>
        public const int DailyTask = 1003;
        public const int DailyActiveBonus = 1004;
        public const int DailyBuyDrawToken = 1005;
        public const int DailyBuyDrawTokenTen = 1006;
        public const int DailyRedDotKey = 1011;
        public const int DailyRemnantOne = 1012;
        public const int DailyRemnantTen = 1013;
        public const int DailyUnlockRaceDraw = 1014;
        public const int DailyShapeDrawCount = 1015;
        public const int DailyRemnantDrawCount = 1016;
        public const int DailyGoldPresentNum1 = 1017;
        public const int DailyGoldPresentNum2 = 1018;
        public const int DailyGoldPresentNum3 = 1019;
        public const int DailyGoldPresentRefresh = 1020;
        public const int YummyDailyDraw = 1021;
        public const int IceSnowDailyDraw = 1022;
        public const int SpringOutingDailyDraw = 1027;
        public const int HalloweenDrawDaily = 1028;
        public const int RaceTowerBattle = 1601;
        public const int RaceTowerBattleCount = 1602;
        public const int DailyLegionRedPacketTask = 1603;

        /// <summary>
        /// Weekly keys reuse 1001 and 1002, so WeeklyTask has the same number as MaxQualityEquip.
        /// </summary>
        public const int WeeklyTask = 1001;
        public const int WeeklyActiveBonus = 1002;

        /// <summary>
        /// Names the role extension uses for keys defined above.
        /// </summary>
        public const int DailyTaskActiveBonus = DailyActiveBonus;
        /// <summary>
        /// Each alias is a compile-time copy of the constant it names. Reading or writing through
        /// either name reaches the same record, and changing the base value moves both.
        /// </summary>
        public const int WeeklyTaskActiveBonus = WeeklyActiveBonus;
        public const int GoldPresent1UsedNum = DailyGoldPresentNum1;
        public const int GoldPresent2UsedNum = DailyGoldPresentNum2;
        public const int GoldPresent3UsedNum = DailyGoldPresentNum3;
        public const int BattleLevelWeakIndex = BattleLevelCache;
        public const int MaxEquipQuality = MaxQualityEquip;
        public const int TaskReturnBonus = TaskAppendRewards;
        public const int EquipQualityGain = EquipQuality;
        public const int Tasks = TaskKey;
        public const int UnitQualityMax = UnitTopQuality;
        public const int LodeBossLevel = LodeMaxLv;

        /// <summary>
        /// Keys the role extension reads that have no number above, numbered after the last one of
        /// their group: flags, single values, values per sub key.
        /// </summary>
        public const int WorldTreeStart = 511;
        public const int RelicSafeStart = 512;
        // Resonance reads the quality a guard or charger was unlocked at, per unit id; fixed by no file.
        public const int UnlockUnitGuard = 513;
        public const int UnlockUnitCharger = 514;

        /// <summary>
        /// Continues the single-value block after HeroSpiritFirstDraw at 1088.
        /// </summary>
        public const int MainStageChapter = 1089;
        public const int ClearDaysRecord = 1090;
        public const int ClearFHuoKongCount = 1091;
        public const int SecretMapMaxLevel = 1092;
        public const int AllHeroSeasonLevel = 1093;
        public const int NightmareMapMaxLevel = 1094;
        public const int HarassTimes = 1095;
        public const int Sell = 1096;
        public const int ResonanceUnitLV = 1097;
        public const int HarassThroneTimes = 1098;

        /// <summary>
        /// Continues the sub-keyed block after PictureQualityNum at 1546.
        /// </summary>
        public const int PartUnitGain = 1547;
        public const int Emblem = 1548;
        public const int Explore = 1549;
        public const int UnitQualityRecord = 1550;
        public const int GmbMaxLevel = 1551;
        public const int ChargerQualityRecord = 1552;
        public const int BeSold = 1553;
        public const int ThroneHarassTimes = 1554;
        public const int GetTreasure = 1555;
        public const int RaceTowerBuy = 1556;

        /// <summary>
        /// Sub keys of BattleLevelWeakIndex: each boss battle keeps its level at the sub key and the
        /// server day it was reached at the sub key + 1, so they are two apart.
        /// </summary>
        public const int BattleLevelAdventure = 1;
        /// <summary>
        /// Example: the fountain battle keeps its level at sub key 3 and its day at 4, just below
        /// BattleLevelSeason at 5.
        /// </summary>
        public const int BattleLevelFountain = 3;
        public const int BattleLevelSeason = 5;

        /// <summary>
        /// Forwards to IsStatusM in ETModel, so the status rule for a key is decided there.
        /// </summary>
        public static bool IsStatus(int type)
        {
            return ETModel.RecordKey.IsStatusM(type);
        }
        
        /// <summary>
        /// 提供常用key定义
        /// </summary>
        /// <param name="type"></param>
        /// <returns></returns>
        public static string GetKey(int type)
        {
            return ETModel.RecordKey.GetKey(type);
        }

        /// <summary>
        /// The two-argument form builds the string for one sub key of a sub-keyed record. For
        /// example, GetKey(BattleLevelWeakIndex, BattleLevelSeason + 1) gives the key for the day
        /// the season battle level was reached.
        /// </summary>
        public static string GetKey(int type, int subType)
        {
            return ETModel.RecordKey.GetKey(type, subType);
        }

        /// <summary>
        /// Returns the BitFlagValue the model layer defines for the key; nothing is computed here.
        /// </summary>
        public static BitFlagValue GetFlagValue(int type)
        {
            return ETModel.RecordKey.GetFlagValue(type);
        }

        /// <summary>
        /// Keys that IsClient reports as client-side when daily is false. Daily lookups use the
        /// other set, so a daily key sharing one of these numbers does not match.
        /// </summary>
        private static HashSet<int> s_Clients = new HashSet<int>()
        {
            MonsterAppear,
            Prologue,
            AutoDismiss,
            ReportCreated,
            FriendUnlockRed,
            ShapeNewFlag,
            SpeedNewFlag,
            UnlockActivityPopup,
            ChainGiftPopup,
            AssistantCount,
            HeroBoostGiftPopup,
            ReddotFlag,
            StoreComment
        };

        /// <summary>
        /// Created empty; the daily branch of IsClient reads only this set.
        /// </summary>
        private static HashSet<int> s_DailyClients = new HashSet<int>();

        /// <summary>
        /// The daily flag picks which set is tested, keeping overlapping daily numbers apart from
        /// the other groups.
        /// </summary>
        public static bool IsClient(int type, bool daily = false)
        {
            if (!daily)
                return s_Clients.Contains(type);
            else
                return s_DailyClients.Contains(type);
        }
    }
}
