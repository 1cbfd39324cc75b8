/*
 * Codes and thresholds for broadcast horn messages: FinishType int constants, HornType message
 * kinds, level limits in HornConstant, and HornTargetType scopes. HornType is numbered in blocks:
 * notice 1, draws 11 to 12, race tower passes 21 to 26, camp draws 31 to 32, then single codes at
 * 41 and 51, theme-style draws 101 to 108, and 111 to 124 for the rest.
 */
using System.ComponentModel;

namespace ETHotfix
{
    public static class FinishType
    {
        public const int Common = 0;
        public const int SpeedUp = 1;
    }

    /// <summary>
    /// 喇叭类型
    /// </summary>
    public enum HornType
    {
        //通用
        [Description("通用")]
        None = 0,

        //通知
        [Description("通知")]
        Notice = 1,

        //召唤
        [Description("召唤")]
        DrawPurple = 11,

        //自己召唤
        [Description("自己召唤")]
        DrawSelfPurple = 12,

        //塔通关
        [Description("塔通关")]
        RaceTower1Pass = 21,
        /// <summary>
        /// Passes 2 to 6 follow as 20 + n, so tower 4 is 24. Only RaceTower1Pass carries a
        /// Description; reflection finds none for these five.
        /// </summary>
        RaceTower2Pass = 22,
        RaceTower3Pass = 23,
        RaceTower4Pass = 24,
        RaceTower5Pass = 25,
        RaceTower6Pass = 26,

        //训练营抽奖
        [Description("训练营抽奖低级")]
        CastleTrainCampDrawLow = 31,
        [Description("训练营抽奖高级")]
        CastleTrainCampDrawHight = 32,

        [Description("通关第0座英雄塔")]
        TowerPass = 41,

        [Description("通关第X座亡域堡垒")]
        TohnePass = 51,

        [Description("主题召唤")]
        ThemeDraw = 101,

        [Description("心愿召唤")]
        WishDraw = 102,

        [Description("遗迹召唤")]
        DrawRelic = 103,

        [Description("扭蛋召唤")]
        ShapeDraw = 104,

        [Description("遗迹召唤")]
        RemnantDraw = 105,

        [Description("心愿召唤-守护池")]
        WishDrawGuard = 106,
        [Description("冰雪季召唤")]
        IceSnowDraw = 107,
        [Description("外出游玩召唤")]
        SpringOutingDraw = 108,

        /// <summary>
        /// HeroGrow (111), LadderBest (123) and LadderStart (124) carry no Description either.
        /// </summary>
        HeroGrow = 111,
        //擂台比赛挑战者

        [Description("擂台比赛挑战方")]
        RallyMatchChallenger = 120,
        //擂台比赛防守方

        [Description("擂台比赛防守方")]
        RallyMatchReplace = 121,

        [Description("宝物大师")]
        SoulStone = 122,
        LadderBest = 123,
        LadderStart = 124,
    }

    public static class HornConstant//随便改
    {
        /// <summary>
        /// HeroSSLevel and HeroSSSLevel are the same numbers as HeroGrowLimitLevel_0 and _1 (50 and
        /// 80), but they are separate constants, so editing one does not change the other.
        /// </summary>
        public const int HeroSSLevel = 50;
        public const int HeroSSSLevel = 80;
        public const int HeroMinHornStar = 43;

        public const int RemnantMinHorn = 3;

        public const int ShapeMinHorn = 2;

        public const int RaceTowerLevel = 10;

        /// <summary>
        /// Each _0, _1, _2 series rises in step: 50, 80, 100 for hero grow, 20, 50, 100 for shape
        /// draw, and 80, 100 for remnant.
        /// </summary>
        public const int HeroGrowLimitLevel_0 = 50;
        public const int HeroGrowLimitLevel_1 = 80;
        public const int HeroGrowLimitLevel_2 = 100;

        public const int ShapeDrawLimitLevel_0 = 20;
        public const int ShapeDrawLimitLevel_1 = 50;
        public const int ShapeDrawLimitLevel_2 = 100;

        public const int RemnantLimitLevel_0 = 80;
        public const int RemnantLimitLevel_1 = 100;
    }

    /// <summary>
    /// None (0) is also what an unset field holds; the scopes run 0 to 4 with no gaps.
    /// </summary>
    public enum HornTargetType
    {
        //无目标
        None = 0,
        //自身
        Self = 1,
        //家园
        Dist = 2,
        //玩玩
        Zone = 3,
        //世界
        Area = 4,
    }
}
