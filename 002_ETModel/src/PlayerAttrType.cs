/*
 * String keys for player attributes. Each value is the exact text of its constant's name. The
 * names share prefixes such as Explore, RewardBoard, DailyTask, Weekly, Ladder, Lode, Arena,
 * Trial, TrainCamp and GodRegion.
 */
namespace ETModel
{
    public class PlayerAttrType
    {
        /// <summary>
        /// Each value is a separate key compared as plain text. Changing a value changes the key,
        /// while renaming only the constant leaves the stored text the same.
        /// </summary>
        public const string ExploreGold = "ExploreGold";
        public const string ExploreExp = "ExploreExp";
        public const string ExploreUnitExp = "ExploreUnitExp";
        public const string ExploreDust = "ExploreDust";
        public const string ExploreMaxTime = "ExploreMaxTime";
        public const string ExploreMaxTimeValue = "ExploreMaxTimeValue";
        public const string ExploreBox = "ExploreBox";
        public const string ExploreDiamond = "ExploreDiamond";
        public const string ExploreQuickDiamond = "ExploreQuickDiamond";
        public const string ExploreQuickPayNum = "ExploreQuickPayNum";
        public const string RewardBoardFirstPurple = "RewardBoardFirstPurple";
        public const string RewardBoardThirtOrange = "RewardBoardThirtOrange";
        public const string RewardBoardMaxPoints = "RewardBoardMaxPoints";
        public const string MonthCardDiamond = "MonthCardDiamond";
        public const string SeasonCardDiamond = "SeasonCardDiamond";
        public const string PassDiamond = "PassDiamond";
        public const string FreeDayDiamondInc = "FreeDayDiamondInc";
        public const string FreeWeekDiamondInc = "FreeWeekDiamondInc";
        public const string LadderExtCount = "LadderExtCount";
        public const string LadderPayCount = "LadderPayCount";
        public const string DrawFreeMore = "DrawFreeMore";
        public const string DailyTaskFinalDiamond = "DailyTaskFinalDiamond";
        public const string DailyBossPayCount = "DailyBossPayCount";
        public const string HeroBagExpansion = "HeroBagExpansion";
        public const string LodeAllReceive = "LodeAllReceive";
        public const string LodePayCount = "LodePayCount";
        public const string ArenaBoxCoin = "ArenaBoxCoin";
        public const string ArenaMaxBoxCoin = "ArenaMaxBoxCoin";
        /// <summary>
        /// The Num variants such as ExploreGoldNum are separate keys from ExploreGold, ExploreExp,
        /// ExploreUnitExp and ExploreDust above.
        /// </summary>
        public const string ExploreGoldNum = "ExploreGoldNum";
        public const string ExploreExpNum = "ExploreExpNum";
        public const string ExploreUnitExpNum = "ExploreUnitExpNum";
        public const string ExploreDustNum = "ExploreDustNum";
        public const string ExploreEquipSpeed = "ExploreEquipSpeed";
        public const string DailyTaskSixty = "DailyTaskSixty";
        public const string DailyTaskEighty = "DailyTaskEighty";
        public const string DailyTaskHundred = "DailyTaskHundred";
        public const string WeeklySixty = "WeeklySixty";
        public const string WeeklyEighty = "WeeklyEighty";
        public const string WeeklyHundred = "WeeklyHundred";
        public const string ExploreGreenStardustSpeed = "ExploreGreenStardustSpeed";
        public const string ExploreGreenStardustToBlue = "ExploreGreenStardustToBlue";
        public const string ExploreResponateCrystal = "ExploreResponateCrystal";
        public const string ResponateSpeed = "ResponateSpeed";
        public const string ExploreOriginalSeal = "ExploreOriginalSeal";
        /// <summary>
        /// The value keeps the exact casing of the name, lowercase p and capital R included.
        /// </summary>
        public const string ExplorepRomotionSeal = "ExplorepRomotionSeal";
        public const string TrialShopRefresh = "TrialShopRefresh";
        public const string TrialPrint = "TrialPrint";
        public const string PowerChipUpgradeTime = "PowerChipUpgradeTime";
        public const string NormalDrawFreeMore = "NormalDrawFreeMore";
        public const string TrainCampAddition = "TrainCampAddition";
        public const string TrainCampVipBuyNum = "TrainCampVipBuyNum";
        public const string RewardBoardAutoQuality = "RewardBoardAutoQuality";
        public const string GodRegionAddition = "GodRegionAddition";
        public const string GodRegionRequest = "GodRegionRequest";
        public const string GoldPresentAddition = "GoldPresentAddition";
        public const string ExtUnlock = "ExtUnlock";
        public const string ExtBonus = "ExtBonus";
    }
}
