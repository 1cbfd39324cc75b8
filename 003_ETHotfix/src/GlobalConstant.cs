/*
 * Shared constants and static defaults for the hotfix layer: separators, sentinel vectors, time
 * spans, sound and music ids, team slot numbers, battle layout offsets and log colours. The static
 * non-const fields are mutable and shared by every reader, so changing one at runtime changes it
 * for all code that reads it afterwards. The two helpers map a part quality code to a skill level
 * and an armour addition through PartQuality and PartAddition. Both list the same eight codes in
 * the same order.
 */
using ETModel;
using System;
using System.Collections.Generic;
using UnityEngine;

namespace ETHotfix
{
    public static class GlobalConstant
    {
        /// <summary>
        /// Splits parameter strings; for example, "a|b|c" split on this character yields three
        /// fields.
        /// </summary>
        public const char ParameteSeparator = '|';
        public const float OriginViewScale = 1.2f;
        public const string EmptyString = "";
        public const string BossPrefix = "Boss:";
        public const string Record = "Record";

        public const string SpriteHalfGray = "SpriteHalfGray";
        public const string UIBaseGray = "UIBaseGray";
        public const string UIBaseHalfGray = "UIBaseHalfGray";

        /// <summary>
        /// Default animation clip names, the same strings as MotionType.
        /// </summary>
        public const string Idle = MotionType.Idle;
        public const string Move = MotionType.Move;
        public const string Attack = MotionType.Attack;
        public const string Skill = MotionType.Skill;
        public const string Die = MotionType.Die;

        public const int Thousand = 1000;
        /// <summary>
        /// 600 seconds, that is, ten minutes.
        /// </summary>
        public const int SecondOneTenMinute = 600;
        /// <summary>
        /// Day and week lengths in seconds come from ConstTime, so these stay equal to its values.
        /// </summary>
        public const int SecondOneDay = ConstTime.SecsOfDay;
        public const int SecondOneWeek = ConstTime.SecsOfWeek;

        /// <summary>
        /// No level cap of its own: a unit's level is capped by its quality row's LvUpper.
        /// </summary>
        public const int MaxLevel = int.MaxValue;

        public const string UIFog = "UIFog";
        public const string UIBlur = "UIBlur";

        /// <summary>
        /// Sentinel positions far outside normal coordinates, which code can compare against to
        /// mean "no position". DefaultFix2 is built by calling Fix3.New with two arguments.
        /// </summary>
        public static Vector3 DefaultVector3 = new Vector3(99999, 99999, 99999);
        public static Vector2 DefaultVector2 = new Vector2(99999, 99999);
        public static Fix3 DefaultFix3 = Fix3.New(99999, 99999, 99999);
        public static Fix3 DefaultFix2 = Fix3.New(99999, 99999);
        /// <summary>
        /// DefaultList is one shared instance, so anything added to it is seen by every holder of
        /// the reference.
        /// </summary>
        public static List<long> DefaultList = new List<long>();

        public static Fix3 SmallFix3 = Fix3.New(0.000001f, 0.000001f, 0.000001f);
        public static Vector3 SmallVec = new Vector3(0.000001f, 0.000001f, 0.000001f);
        public static Vector3 FarVec = new Vector3(99999, 99999, 0);
        /// <summary>
        /// TOLERANCE (0.00001) is ten times the 0.000001 components of SmallFix3 and SmallVec, so a
        /// comparison using TOLERANCE treats those components as zero.
        /// </summary>
        public const float TOLERANCE = 0.00001f;

        public static int LevelGroup = 20;
        public static int LevelGroupTrialTower = 60;
        public static int QuestionDay = 7;
        public const int CustomValue = 99000;
        public const int SkillKeyworkd = 10001;
        public const int SkillKeyworkdEnd = 20000;
        public const float LRDistance = 1.2f;
        public static float Frame = 0.00001f;

        public static float ArchieveQueryInteval = 5f;
        public const int MaxUnitSkill = 5;
        public const int MaxPartSkill = 8;
        public const int MaxUnitStarlet = 10;

        public const int FloatFill = 10000;
        public static int SecretMapFogDist = 4;

        /// <summary>
        /// Eight entries in a fixed order: None first, then seven races.
        /// </summary>
        public static List<UnitRace> RaceTags = new List<UnitRace> { UnitRace.None, UnitRace.Human, UnitRace.Demon, UnitRace.Machinery, UnitRace.Elf, UnitRace.Demigod, UnitRace.Darkin, UnitRace.OtherWorld };

        public static int Music_Start = 1000;
        public static int Music_Main = 1001;
        public static int Music_Battle = 1059;

        public const int MailTargetTypeEveryone = 0;
        public const int MailTargetTypeAppointed = 1;
        public static int Sound_UnitQualityUp = 1077;
        public static int Sound_UnitAdvance = 1078;
        public static int Sound_UnitLevelUp = 1068;
        public static int Sound_ArmyLevelUp = 1008;
        public static int Sound_CastleLevelUp = 1009;
        public static int Sound_GoldCollect = 1079;

        public static Fix64 Fix64TOLERANCE = Fix64.New(0.00008f);

        public const int DailyLadderCount = 5;      // 每日挑战次数
        public const int DailyLadderBuyCount = 50;      // 最大购买次数
        public const int LadderChallengeCost = 20;  // 挑战消耗行动力
        /// <summary>
        /// Every third level from 3 to 15, five entries in all.
        /// </summary>
        public static List<int> EquipExtLevel = new List<int> { 3, 6, 9, 12, 15 };      // 可锻造等级

        public const int OpenBoxMaxCount = 10;
        /// <summary>
        /// Item ids kept as strings, so they compare against string ids, not ints.
        /// </summary>
        public const string Gold = "1001";
        public const string Diamond = "1002";

        public const int EquipComposeCount = 3;
        public const Quality EquipMinGroup = Quality.Purple3;

        /// <summary>
        /// Ladder levels run 1–6 and child levels 1–5, giving 30 level and child pairs.
        /// </summary>
        public const int MinLadderLevel = 1;
        public const int MaxLadderLevel = 6;
        public const int MinLadderChildLevel = 1;
        public const int MaxLadderChildLevel = 5;

        public const int FireBuff = 201;
        public const int PoisonBuff = 202;
        public const int FrozenBuff = 203;
        public const int ElectricBuff = 204;

        /// <summary>
        /// MaxFloor and MaxColumn are both 3, so a floor-by-column grid built on them has 9 cells.
        /// </summary>
        public const int MaxFloor = 3;
        public const int MaxColumn = 3;
        /// <summary>
        /// 999999999 stays below int.MaxValue (2147483647), so it fits in an int without overflow.
        /// </summary>
        public const int KillDamage = 999999999;
        /// <summary>
        /// Holds only the opening rich-text colour tag, with an alpha byte. Text using it needs its
        /// own closing tag to end the colour.
        /// </summary>
        public const string Log_GrayFull = "<color=#4B4A46FF>";

        /// <summary>
        /// 镜头状态下的摄像机远近程度
        /// </summary>
        public static float ViewCameraDeep = -200;

        /// <summary>
        /// 默认领地
        /// </summary>
        public const string DefaultCastle = "90001";

        public const float UIViewScale = 0.7f;

        /// <summary>
        /// 分解数量
        /// </summary>
        public static int[] DisposeNum = new int[] { 1, 5, 25, 1, 3, 9 };

        /// <summary>
        /// 可装备的装备类型
        /// </summary>
        public static ETModel.EquipType[] EquipTypes = new ETModel.EquipType[] { EquipType.Clothes, EquipType.Weapon, EquipType.Shoes, EquipType.Helmet };

        /// <summary>
        /// 英雄可在部署界面所有英雄
        /// </summary>
        public static int[] GuardRoboteSlot = new int[] { 101, 102, 103, 104, 105, 106 };
        /// <summary>
        /// Slots 101–106 appear in every hero list. AllGuardRoboteSlot adds 501, AllHeroSlot adds
        /// 201 and 501, and AllTrialSlot adds 201 and 202. These are mutable statics, so editing an
        /// element changes it for every reader.
        /// </summary>
        public static int[] AllGuardRoboteSlot = new int[] { 101, 102, 103, 104, 105, 106, 501 };
        public static List<int> AllHeroSlot = new List<int> { 101, 102, 103, 104, 105, 106, 201, 501 };
        /// <summary>
        /// ChargerRoboteSlot holds 201 and 202, while TurretRoboteSlot is a single int rather than
        /// an array.
        /// </summary>
        public static int[] ChargerRoboteSlot = new int[] { 201, 202 };
        public static int TurretRoboteSlot = 302;
        public static int[] TrialArmy = new int[] { 91011, 91005, 91013, 91006, 91015 };
        public static int[] AllTrialSlot = new int[] { 101, 102, 103, 104, 105, 106, 201, 202 };
        public static UnitJob[] ZodiacJobs = new UnitJob[] { UnitJob.Guardian, UnitJob.Mage, UnitJob.Vanguard, UnitJob.Archer, UnitJob.Summoner };

        public static int[] HomeGuardSlotGuard = new int[] { 101, 102, 103, 104, 105, 106 };
        public static int[] HomeGuardSlotCharger = new int[] { 201 };

        /// <summary>
        /// HomeGuardSlot equals HomeGuardSlotGuard followed by HomeGuardSlotCharger but is written
        /// as its own literal, so editing one of them does not change it.
        /// </summary>
        public static int[] HomeGuardSlot = new int[] { 101, 102, 103, 104, 105, 106, 201 };

        public static int[] TrialTowerSingleSlot = new int[] { 101, 102, 103, 304 };

        /// <summary>
        /// Fifteen requirement kinds in a fixed order.
        /// </summary>
        public static List<GlobalAttrRequire> AttrRequires = new List<GlobalAttrRequire>
        {
            GlobalAttrRequire.PassSecretMap,
            GlobalAttrRequire.UseSpeed,
            GlobalAttrRequire.PassChapter,
            GlobalAttrRequire.MaxPower,
            GlobalAttrRequire.PurpleCollect,
            GlobalAttrRequire.OrangeCollect,
            GlobalAttrRequire.RedCollect,
            GlobalAttrRequire.CollectDegree,
            GlobalAttrRequire.GetShape,
            GlobalAttrRequire.PassTowerLevel,
            GlobalAttrRequire.LadderBattle,
            GlobalAttrRequire.GainMiner,
            GlobalAttrRequire.UnclokSite,
            GlobalAttrRequire.PassLevel,
            GlobalAttrRequire.ReinforcementsSite,
        };

        /// <summary>
        /// Eight quality codes in ascending order. A code's position in this list, counted from 1,
        /// is its part skill level.
        /// </summary>
        public static List<int> PartQuality = new List<int> { 2, 3, 31, 32, 41, 42, 43, 44 };
        /// <summary>
        /// Contains and then IndexOf scan the list twice. Quality 31 sits at index 2, so the result
        /// is 3; code 2 gives 1, code 44 gives 8, and an unlisted code such as 4 gives 0.
        /// </summary>
        public static int GetPartSkillLevel(int quality)
        {
            if (PartQuality.Contains(quality))
                return PartQuality.IndexOf(quality) + 1;
            return 0;
        }

        /// <summary>
        /// Maps the same eight codes as PartQuality to 0–7. Each value is one less than that code's
        /// result from GetPartSkillLevel; for example, 31 gives 2 here and 3 there.
        /// </summary>
        public static Dictionary<int, int> PartAddition = new Dictionary<int, int>
        {
            { 2,0 },
            { 3,1 },
            { 31,2 },
            { 32,3 },
            { 41,4 },
            { 42,5 },
            { 43,6 },
            { 44,7 },
        };

        /// <summary>
        /// Returns the mapped value, or 0 when the code is absent. The listed code 2 also maps to
        /// 0, so a result of 0 does not separate quality 2 from an unlisted code.
        /// </summary>
        public static int GetArmorAddition(int quality)
        {
            if (PartAddition.ContainsKey(quality))
                return PartAddition[quality];
            return 0;
        }

        /// <summary>
        /// 沉浸式迷宫可携带英雄
        /// </summary>
        public static int[] AllMazeSlot = new int[] { 101, 102, 103, 104, 105, 106, 201, 501 };

        /// <summary>
        /// Static and writable, so setting it at runtime switches battle logging for all readers.
        /// </summary>
        public static bool PrintBattleLog = false;

        /// <summary>
        /// Vertical start values in Fix64: land, middle and air start at -3.3, -1.7 and 0.5. Land
        /// to middle is 1.6 and middle to air is 2.2.
        /// </summary>
        public static Fix64 LandSkillY = Fix64.New(-2.55f);
        public static Fix64 LandStart = Fix64.New(-3.3f);
        public static Fix64 MiddleStart = Fix64.New(-1.7f);
        public static Fix64 AirStart = Fix64.New(0.5f);
        public static Fix64 RowInteval = Fix64.New(0.15f);
        public static Fix64 ColInteval = Fix64.New(0.03f);
        public static Fix64 CloseYOffset = Fix64.New(0.24f);
        public static Fix64 DefaultBody = Fix64.New(0.248f);
        public static Fix64 RandomBirthOffsetY = Fix64.New(0.1f);
        public static Fix64 PlayerBattleOffsetY = Fix64.New(-0.16f);
        public static Fix64 CastleAtkArea = Fix64.New(10);
        public static Fix64 ChainLightningTime = Fix64.New(0.15f);

        /// <summary>
        /// Bare six-digit hex colours without tags or alpha, unlike Log_GrayFull above.
        /// </summary>
        public static string Log_Purple = "#8a5bba";
        public static string Log_Green = "#7CFC00";
        public static string Log_Red = "#FF3030";
    }
}
