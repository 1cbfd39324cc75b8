/*
 * Numeric codes for hero recommendation categories and for the sources an item can come from, each
 * labelled through a Description attribute. ItemSourceType fills 1 to 124, 131 to 142, 151 to 192,
 * 194 to 201 and 210 to 229 with no gaps inside each run, and ends with Max at 10000. Many of its
 * names also occur in JumpType under other numbers, so values of the two enums correspond by name
 * and not by number.
 */
using System.ComponentModel;

namespace ETHotfix
{
    /// <summary>
    /// The categories run 0 to 4 in declared order; MainKind (0) is also what an unset field holds.
    /// </summary>
    public enum HeroRecommendType
    {
        //主类
        [Description("主类")]
        MainKind = 0,
        //爬塔
        [Description("爬塔")]
        Tower = 1,
        //打怪
        [Description("打怪")]
        Monster = 2,
        //天梯
        [Description("天梯")]
        Ladder = 3,
        //综合
        [Description("综合")]
        Together = 4,
    }
    /// <summary>
    /// A cast from JumpType keeps the number but not the meaning. JumpType.Explore is 3 while
    /// Explore here is 4, and LadderShopPro is 110 there against 8 here. TrainCampLow (57) and
    /// TrainCampHigh (58) line up, while many others do not.
    /// </summary>
    public enum ItemSourceType
    {
        /// <summary>
        /// None (0) is the unset default; its label is the generic word for a source.
        /// </summary>
        [Description("来源")]
        None = 0,
        [Description("每日任务")]
        DailyTask = 1,
        /// <summary>
        /// RaceDraw (2), Draw (13) and RaceDraws (51) share one Description, so the label alone
        /// cannot tell them apart.
        /// </summary>
        [Description("种族召唤")]
        RaceDraw = 2,
        [Description("商城")]
        FieldShop = 3,
        [Description("主线")]
        Explore = 4,
        [Description("矿区采集")]
        Lode = 5,
        [Description("限时宝箱")]
        TimeGiftPack = 6,
        [Description("好友交换")]
        Friend = 7,
        [Description("天梯商店PRO")]
        LadderShopPro = 8,
        [Description("快速探索")]
        QuickExplore = 9,
        [Description("盟友召唤")]
        FriendDraw = 10,
        [Description("首冲礼包")]
        FromFirstCharge = 11,
        [Description("七日签到")]
        SevenLogin = 12,
        [Description("种族召唤")]
        Draw = 13,
        [Description("英雄塔")]
        Tower = 14,
        [Description("部落歷险")]
        SecretMap = 15,
        [Description("遗迹宝箱")]
        Remnant = 16,
        [Description("天梯商店")]
        LadderShop = 17,
        [Description("军规商店")]
        DismissShop = 18,
        [Description("过载结晶")]
        ComposeStardust = 19,
        [Description("魔兽贪婪陷阱")]
        DailyBossKind = 20,
        [Description("天赐宝箱")]
        DailyPack = 21,
        [Description("活动预览")]
        ActivityPreview = 22,
        [Description("折扣礼包")]
        WeelyPack = 23,
        [Description("城堡魔兽攻城")]
        CastleGrow = 24,
        [Description("天赐奇物")]
        DailyDeal = 25,
        [Description("白银福利")]
        ActivityAdventure = 26,
        [Description("军团活跃奖励")]
        LegionHelp = 27,
        [Description("种族挑战")]
        RaceTower = 28,
        [Description("试炼塔")]
        Trial = 29,
        [Description("烟雾森林")]
        Tohno = 30,
        /// <summary>
        /// Ladder (31) and Arena (32) also share one label.
        /// </summary>
        [Description("竞技场")]
        Ladder = 31,
        [Description("竞技场")]
        Arena = 32,
        [Description("扭蛋召唤")]
        ShapeDraw = 33,
        [Description("军团BOSS结算奖励")]
        LegionBoss = 34,
        [Description("军团捐献奖励")]
        LegionDonate = 35,
        [Description("钻石宝箱")]
        DiamondPack = 36,
        [Description("军团战")]
        LegionWar = 37,
        [Description("美德解雇")]
        HeroDismiss = 38,
        [Description("秘法商店")]
        MysticalShop = 39,
        [Description("种族商店")]
        RaceShop = 40,
        [Description("遗迹商店")]
        RemnantShop = 41,
        [Description("冒险")]
        Adventure = 42,
        [Description("试炼商店")]
        TrialShop = 43,
        [Description("军团商店")]
        LegionShop = 44,
        [Description("秘术召唤")]
        DrawSenior = 45,
        [Description("月卡援助")]
        MonthlyCard = 46,
        [Description("周常任务")]
        WeeklyTask = 47,
        [Description("矿区BOSS")]
        LodeBoss = 48,
        [Description("城堡军械")]
        EngineToExplore = 49,
        [Description("VIP商店")]
        VipToShop = 50,
        [Description("种族召唤")]
        RaceDraws = 51,
        [Description("十全十美")]
        RewardBoard = 52,
        [Description("限定英雄")]
        LimitHero = 53,
        [Description("军械回归")]
        CastleEngine = 54,
        [Description("狂战竞技场战斗")]
        CastlePeak = 55,
        [Description("城堡候车室")]
        ZoneDan = 56,
        [Description("城堡训练营(低)")]
        TrainCampLow = 57,
        [Description("城堡训练营(高)")]
        TrainCampHigh = 58,
        [Description("英雄塔商店")]
        RaceTowerShop = 59,
        [Description("候车室商店")]
        ZoneDanShop = 60,
        [Description("传奇自选召唤")]
        NormalDraw = 61,
        [Description("心愿召唤-30抽")]
        ThemeWishDraw3 = 62,
        [Description("主题日常礼包")]
        ThemeDailyGift = 63,
        [Description("主题充值礼包")]
        ThemeChargeGift = 64,
        [Description("主题至尊礼包")]
        ThemeDiamondGift = 65,
        [Description("狂欢签到")]
        CarnivalSign = 66,
        [Description("狂欢礼包")]
        CarnivalGift = 67,
        [Description("狂欢通行证")]
        CarnivalPass = 68,
        [Description("狂欢召唤")]
        CarnivalDraw = 69,
        [Description("狂欢展示")]
        CarnivalDisplay = 70,
        [Description("狂欢能力卡")]
        CarnivalCard = 71,
        [Description("宝藏路线")]
        CarnivalDungeon = 72,
        [Description("冲冲冲签到")]
        RallySign = 73,
        [Description("冲冲冲礼包")]
        RallyGift = 74,
        [Description("冲冲冲通行证")]
        RallyPass = 75,
        [Description("转盘指派")]
        RallyAssign = 76,
        [Description("全家福拼图")]
        RallyPuzzle = 77,
        [Description("冲锋商店")]
        RallyRush = 78,
        [Description("武力值对决")]
        RallyMatch = 79,
        [Description("转盘领令牌")]
        RallyDraw = 80,
        [Description("遗迹礼包")]
        RemnantGift = 81,
        [Description("神域诸神寺")]
        GodRegion = 82,
        [Description("候车室商店")]
        CastlePeakShop = 83,
        [Description("凡夫俗子的月卡")]
        MonthlyPack = 84,
        [Description("妙妙妙骰子")]
        DiceMap = 85, 
        [Description("妙妙妙骰子")]
        DiceMapBuy = 86,
        [Description("部件献礼")]
        Part = 87,
        [Description("希德塔")]
        TrialTower = 88,
        [Description("余妙妙商店")]
        DiceShop = 89,
        [Description("部件商店")]
        PartShop = 90,
        [Description("希德塔商店")]
        TrialTowerShop = 91,
        [Description("金额个性化定制礼包")]
        GoldPresent = 92,
        [Description("开学第一练")]
        YummyFlappy = 93,
        [Description("开学签到")]
        YummySign = 94,
        [Description("开学礼包")]
        YummyGift = 95,
        [Description("开学课程")]
        YummyPass = 96,
        [Description("开学课程")]
        YummyShop = 97,
        [Description("压轴选拔")]
        YummyPuzzle = 98,
        [Description("课间抽抽乐")]
        YummyDraw = 99,
        [Description("夺冠烘培会")]
        YummyChef = 100,
        [Description("夺冠烘培会")]
        YummySynthesis = 101,
        [Description("夺冠烘培会")]
        YummyDungeon = 102,
        [Description("赛区杯商店")]
        ZoneCupShop = 103,
        [Description("赛区杯")]
        ZoneCup = 104,
        /// <summary>
        /// The Market entries run 105 to 114 in the same order as in JumpType (177 to 186), so the
        /// JumpType value equals the value here plus 72. For example, MarketBoss is 112 here and
        /// 112 + 72 = 184 there.
        /// </summary>
        [Description("繁盛集市签到")]
          MarketSign = 105,
        [Description("繁盛集市礼包")]
        MarketGift = 106,
        [Description("繁盛集市通行证")]
        MarketPass = 107,
        [Description("繁盛集市商店")]
        MarketShop = 108,
        [Description("繁盛集市　拼图挑战")]
        MarketPuzzle = 109,
        [Description("卡池")]
        MarketDraw = 110,
        [Description("亿点点池")]
        MarketStarDraw = 111,
        [Description("神秘矿商")]
        MarketBoss = 112,
        [Description("能力卡")]
        MarketCard = 113,
        [Description("繁盛集市英雄展示")]
        MarketDisplay = 114,
        [Description("徽章商店")]
        EmblemShop = 115,
        [Description("灵魂七日签到")]
        Soul = 116,
        [Description("开学第一课展示")]
        YummyDisplay = 117,
        [Description("荣耀之路")]
        GloryJourney = 118,
        [Description("粉尘商店")]
        GloryJourneyShop = 119,
        [Description("技能升级卡")]
        GloryJourneyCard = 120,
        [Description("深渊活动")]
        Abyss = 121,
        [Description("深渊商店")]
        AbyssShop = 122,
        [Description("无尽挑战")]
        ChallengeDungeon = 123,
        /// <summary>
        /// ChapterAchieve (124) ends the first run; 125 to 130 have no member, and IceSnowSign
        /// restarts the numbering at 131.
        /// </summary>
        [Description("成就活动")]
        ChapterAchieve = 124,
        /// <summary>
        /// 131 to 141 hold the IceSnow entries, with DodgeBall at 137. JumpType orders them
        /// differently (212 to 222), so no single offset converts between the two: Sign is 131
        /// against 213, but DodgeBall is 137 against 212.
        /// </summary>
        [Description("冰雪季每日签到")]
        IceSnowSign = 131,
        [Description("冰雪季累计签到")]
        IceSnowGift = 132,
        [Description("冰雪季通行证")]
        IceSnowPass = 133,
        [Description("冰雪市集商店")]
        IceSnowShop = 134,
        [Description("拼图活动")]
        IceSnowPuzzle = 135,
        [Description("抽抽抽")]
        IceSnowDraw = 136,
        [Description("冰雪id")]
        DodgeBall = 137,
        [Description("冰雪id男人")]
        IceSnowMan = 138,
        [Description("冰雪召唤积分")]
        IceSnowWish = 139,
        [Description("冰雪id小屋")]
        IceSnowHouse = 140,
        [Description("冰雪idvip")]
        IceSnowVip = 141,
        /// <summary>
        /// 143 to 150 are unused; SpringSign restarts the numbering at 151.
        /// </summary>
        [Description("魔耀投影")]
        DressGift = 142,
        [Description("春季限时鼓励签到")]
        SpringSign = 151,
        [Description("春季节日累计礼包")]
        SpringGift = 152,
        [Description("春季通行证")]
        SpringPass = 153,
        [Description("春季节日商店")]
        SpringShop = 154,
        [Description("春季抽抽抽")]
        SpringDraw = 155,
        [Description("春季种族展示")]
        SpringDisplay = 156,
        [Description("春季幻想礼包")]
        SpringDungeon = 157,
        [Description("春季小小鸟")]
        SpringBird = 158,
        [Description("军团杯")]
        LegionCup = 159,
        [Description("自动晃晃悠")]
        Fishing = 160,
        [Description("钓鱼商店")]
        FishShop = 161,
        [Description("宝物大师商店")]
        HolyVaultShop = 162,
        [Description("宝物大师")]
        HolyVault = 163,
        [Description("狮鹫商店")]
        DailyChargeShop = 164,
        /// <summary>
        /// KRMarket (165 to 174) keeps Market's order from 105 to 114, so a KRMarket value equals
        /// the Market value plus 60. For example, MarketBoss is 112 and 112 + 60 = 172, which is
        /// KRMarketBoss.
        /// </summary>
        [Description("消消伙伴签到")]
        KRMarketSign = 165,
        [Description("消消伙伴礼包")]
        KRMarketGift = 166,
        [Description("消消伙伴通行证")]
        KRMarketPass = 167,
        [Description("消消伙伴商店")]
        KRMarketShop = 168,
        [Description("消消伙伴　拼图挑战")]
        KRMarketPuzzle = 169,
        [Description("卡池")]
        KRMarketDraw = 170,
        [Description("亿点点池")]
        KRMarketStarDraw = 171,
        [Description("神秘矿商")]
        KRMarketBoss = 172,
        [Description("能力卡")]
        KRMarketCard = 173,
        [Description("消消伙伴英雄展示")]
        KRMarketDisplay = 174,
        /// <summary>
        /// The Halloween entries keep JumpType's order (234 to 243), so the value here equals the
        /// JumpType value minus 59. For example, HalloweenBubble is 243 there and 243 - 59 = 184
        /// here.
        /// </summary>
        [Description("万圣夜璀璨刷新")]
        HalloweenSign = 175,
        [Description("万圣夜璀璨礼包")]
        HalloweenGift = 176,
        [Description("万圣夜璀璨通行证")]
        HalloweenPass = 177,
        [Description("万圣夜璀璨商店")]
        HalloweenShop = 178,
        [Description("万圣夜璀璨卡池")]
        HalloweenDraw = 179,
        [Description("万圣夜璀璨展示")]
        HalloweenDisplay = 180,
        [Description("万圣夜璀璨拼图")]
        HalloweenPuzzle = 181,
        [Description("万圣夜璀璨名男")]
        HalloweenMan = 182,
        [Description("万圣夜璀璨总抽")]
        HalloweenWish = 183,
        [Description("万圣夜璀璨吃糖果")]
        HalloweenBubble = 184,
        [Description("神陨秘宝商店")]
        GodFallShop = 185,
        [Description("神陨秘宝")]
        GodFall = 186,
        [Description("秘境入侵商店")]
        MazeShop = 187,
        [Description("限定种族")]
        LimitShape = 188,
        [Description("秘境入侵")]
        Maze = 189,
        [Description("仙裙启航礼包")]
        DressShopGift = 190,
        [Description("元素抽取")]
        HeroSpiritDraw = 191,
        [Description("元素抽取")]
        HeroSpiritShop = 192,
        /// <summary>
        /// 193 is skipped between HeroSpiritShop (192) and DressShopGiftTip (194).
        /// </summary>
        [Description("英雄自选")]
        DressShopGiftTip = 194,
        [Description("拆解回收")]
        CollectDecompose = 195,
        [Description("职业试炼")]
        JobTrial = 196,
        [Description("英雄转仙裙商店")]
        UnitToDressShop = 197,
        [Description("英雄转化")]
        UnitToDressShopEx = 198,
        [Description("仙裙puzzle")]
        ThemeDressPuzzle = 199,
        [Description("七福礼包")]
        SevenJoyGift = 200,
        [Description("仙裙首冲")]
        FromFirstChargeDress = 201,
        /// <summary>
        /// 202 to 209 are unused; SpringLuck restarts the numbering at 210.
        /// </summary>
        [Description("春季礼包")]
        SpringLuck = 210,
        [Description("春季兑换")]
        SpringExchange = 211,
        [Description("春季拼图")]
        SpringPuzzle = 212,
        [Description("春季莉莉婕选妃")]
        SpringAppointment = 213,
        [Description("春季VIP排期")]
        SpringVip = 214,
        [Description("春季沙丘精灵")]
        SpringLamp = 215,
        [Description("春季跳圈圈")]
        SpringJumpMapGame = 216,
        /// <summary>
        /// NewSpringSign (217) sits between the Spring and SpringOuting blocks.
        /// </summary>
        [Description("手机仙桃")]
        NewSpringSign = 217,
        /// <summary>
        /// The SpringOuting entries fill 218 to 229, except HeroPicture at 228. Their order differs
        /// from JumpType's 223 to 233, so there is no fixed offset between the two enums.
        /// </summary>
        [Description("外出游玩签到")]
        SpringOutingSign = 218,
        [Description("外出游玩礼包")]
        SpringOutingGift = 219,
        [Description("外出游玩通行证")]
        SpringOutingPass = 220,
        [Description("外出游玩商店")]
        SpringOutingShop = 221,
        [Description("外出游玩拼图")]
        SpringOutingPuzzle = 222,
        [Description("外出游玩英雄池")]
        SpringOutingDraw = 223,
        [Description("外出游玩抽卡")]
        SpringOutingGame = 224,
        [Description("外出游玩许愿")]
        SpringOutingWish = 225,
        [Description("外出游玩小屋")]
        SpringOutingHouse = 226,
        [Description("外出游玩VIP")]
        SpringOutingVip = 227,
        [Description("英雄肖像")]
        HeroPicture = 228,
        [Description("外出游玩寻找汉姆")]
        SpringOutingMan = 229,
        /// <summary>
        /// Max (10000) is far past the last source (229), and Enum.IsDefined is false for every
        /// number from 230 to 9999.
        /// </summary>
        Max = 10000,
    }
}
