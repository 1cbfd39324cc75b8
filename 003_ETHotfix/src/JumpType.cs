/*
 * Numeric targets for jumping to a screen or feature, each labelled with Chinese Description text
 * that reflection can read. Every number from 0 to 259 names exactly one member. The values are
 * grouped by area: adventure screens, the main city and its sub-screens, battle modes, a region of
 * system screens and shops, and then timed events and paid packs. Max (10000) is a marker far past
 * the last target. Several members share the same Description text, so the text labels a target
 * but does not identify it.
 */
using System.ComponentModel;

namespace ETHotfix
{
    /// <summary>
    /// A cast from int accepts any number. Enum.IsDefined is true for 0 to 259 and for 10000, and
    /// false for every number from 260 to 9999.
    /// </summary>
    public enum JumpType
    {
        /// <summary>
        /// None (0) is what an unset JumpType field holds, so an entry with no target configured
        /// reads as None.
        /// </summary>
        [Description("无")]
        None = 0,
        /// <summary>
        /// 1 to 7 are the adventure targets; all seven descriptions name the adventure screen.
        /// </summary>
        [Description("冒险奖励（今日进度）界面")]
        Adventure = 1,
        [Description("冒险界面主线")]
        Battle = 2,
        [Description("冒险界面探索")]
        Explore = 3,        
        [Description("冒险界面快速探索")]
        QuickExplore = 4,
        [Description("冒险界面十全十美进度")]
        RewardBoard = 5,
        [Description("冒险界面成就活动")]
        ChapterAchieve = 6, 
        [Description("冒险界面七日签到+一级礼包")]
        OnlineReward = 7,

        /// <summary>
        /// 8 to 15 are the main city and its summon pages, from the plain summon entry to race,
        /// ally and accumulated draws.
        /// </summary>
        [Description("主城界面")]
        Home = 8,
        [Description("主城界面召唤")]      
        NormalDraw = 9,  
        [Description("主城界面召唤-种族召唤")]
        Draw = 10,
        [Description("主城界面召唤-盟友召唤")]
        FriendDraw = 11,
        [Description("主城界面召唤-种族召唤-选择英雄池")]
        RaceDraw = 12,
        [Description("选择英雄池-种族召唤x3")]
        RaceDraws = 13,
        [Description("主城界面召唤-秘术召唤")]
        DrawSenior = 14,
        [Description("选择英雄池-累积召唤")]
        RaceDrawAccu = 15, 


        /// <summary>
        /// 16 to 18 belong to the reserve bench screens.
        /// </summary>
        [Description("主城界面预备席-轩")]
        HeroQuality = 16,
        [Description("预备席-军规")]
        HeroDismiss = 17,
        [Description("预备席-共鸣")]
        HeroResonate = 18,

        [Description("系统-排行榜")]
        SystemRank = 19,       

        /// <summary>
        /// 20 and 21 are foundry tabs; 22 and 23 follow for the airship.
        /// </summary>
        [Description("铸造厂-徽章")]
        CaptionFoundryEmblem = 20,
        [Description("铸造厂-装备")]
        CaptionFoundryEquip = 21,


        [Description("主城界面飞艇-军械")]
        CastleEngine = 22,
        [Description("飞艇-领悟")]
        ArkLab = 23,

        /// <summary>
        /// ShapeDraw and PowerChip carry the same Description, so the text alone cannot tell them
        /// apart.
        /// </summary>
        [Description("主城界面扭蛋召唤")]
        ShapeDraw = 24,
        [Description("主城界面扭蛋召唤")]
        PowerChip = 25,
        [Description("主城界面选秀")]
        Picture = 26,
        [Description("主城界面诸神寺院")]
        HeroBless = 27,
        [Description("主城界面猎场属性")]
        MonsterAtlas = 28,
        /// <summary>
        /// 29 to 34 are the legion screens, with the legion entry first.
        /// </summary>
        [Description("主城界面军团-军团")]
        Legion = 29,
        [Description("军团界面需求")]
        LegionDonate = 30,
        [Description("军团界面支援")]
        LegionHelp = 31,
        [Description("军团界面黄道十二宫")]
        LegionZodiac = 32,
        [Description("军团界面军团BOSS")]
        LegionBoss = 33,
        [Description("军团界面军团战")]
        LegionWar = 34,
        
        [Description("主城界面铸造厂")]
        Artifact = 35,
        [Description("主城界面锻造")]
        Forge = 36,
        /// <summary>
        /// 37 to 42 are world tree pages; HeroSpiritChapter and HeroSpiritDraw share one label.
        /// </summary>
        [Description("世界树")]
        WorldTree = 37,
        [Description("世界树-无人机")]
        Drone = 38,
        [Description("世界树-英雄包")]
        HeroSpirit = 39,
        [Description("世界树唤灵")]
        HeroSpiritChapter = 40,
        [Description("世界树唤灵")]
        HeroSpiritDraw = 41,
        [Description("世界树讨伐边境")]
        Wild = 42,

        /// <summary>
        /// 43 and 44 are mine area targets; battle modes, towers and event screens follow from 45
        /// up to 83.
        /// </summary>
        [Description("矿区采集")]
        Lode = 43,
        [Description("矿区矿山首领")]
        LodeBoss = 44,         
        [Description("爬塔")]
        Tower = 45,
        [Description("秘图选择")]
        SecretMap = 46,
        [Description("秘图里水晶界面（勾选极品主动触发秘境水晶）")]
        SecretMapArchive = 47,
        [Description("候车室")]
        ZoneDan = 48,
        [Description("钻石冒险界面")]
        DiamondAdventure = 49,
        [Description("种族挑战（英雄塔）")]
        RaceTower = 50,
        [Description("遗弃城堡")]
        Remnant = 51,
        [Description("考验神殿")]
        Trial = 52,
        [Description("训练营")]
        Exercise = 53,
        [Description("亡域堡垒")]
        Tohno = 54,
        [Description("魔兽贪婪陷阱")]
        DailyBoss=55,
        [Description("城破追归")]
        CastleTrain=56,
        /// <summary>
        /// TrainCampLow and TrainCampHigh share the label of Exercise (53), so these three targets
        /// read the same and only their numbers separate them.
        /// </summary>
        [Description("训练营")]
        TrainCampLow = 57,
        [Description("训练营")]
        TrainCampHigh = 58,
        [Description("竞技场-天梯")]
        LadderHall = 59,
        [Description("进入天梯")]
        Ladder = 60,        
        [Description("进入竞技场")]
        Arena = 61,
        [Description("开启狂战竞技场")]
        CastlePeak = 62,
        [Description("城堡候车室")]
        RemnantGift = 63,
        [Description("遗迹选择英雄")]
        RemnantGShop = 64,
        [Description("城堡诸神避难所")]
        GodRegion = 65,
        [Description("家园-卫兵")]
        HomeGuard = 66,
        [Description("考验神殿")]
        ProvingGround = 67,
        [Description("妙妙妙骰子")]
        DiceMap = 68,
        [Description("妙妙妙骰子")]
        DiceMapBuy = 69,
        [Description("希德塔")]
        TrialTower = 70,
        [Description("城堡决斗场")]
        ZoneCup = 71,
        [Description("城堡决斗场")]
        ZoneCupVote = 72,
        [Description("荣耀之路")]
        GloryJourney = 73,
        [Description("荣耀之路")]
        GloryJourneyCard = 74,
        [Description("军团杯界面强度")]
        LegionCup = 75,
        [Description("军团杯界面进行投票")]
        LegionCupVote = 76,
        [Description("无尽挑战-能力卡")]
        ChallengeDungeon = 77,
        [Description("自动晃晃悠界面")]
        Fishing  = 78,
        [Description("选诗人界面")]
        HeroPoetry = 79,
        [Description("宝物大师界面")]
        HolyVault = 80,
        [Description("秘境入侵界面")]
        Maze = 81,
        [Description("种族试炼")]
        JobTrial = 82,
        /// <summary>
        /// MaxWild (83) is an ordinary target and not a bound; the values continue at 84.
        /// </summary>
        [Description("选择英雄池-讨伐边境")]
        MaxWild = 83,
        
        #region 系统功能
        /// <summary>
        /// 84 to 131 are system screens: hero, team, task, part, friend and mail pages first, then
        /// the shops.
        /// </summary>
        [Description("英雄界面")]
        Hero = 84,
        [Description("英雄强化")]
        HeroEquip = 85,
        [Description("英雄王座")]
        HeroThrone = 86,
        [Description("队伍配置")]
        Team = 87,
        [Description("任务界面(每日任务)")]
        DailyTask = 88,
        [Description("任务界面(主线任务)")]
        MainTask = 89,
        [Description("任务界面(周常任务)")]
        WeeklyTask = 90,
        [Description("合金唱诗班")]
        GoblinBox = 91,
        [Description("英雄助战")]
        Supply = 92,
        [Description("折扣礼包")]
        WeelyPack = 93,
        [Description("十全十美")]
        PassBonusTwo = 94,
        [Description("聊天")]
        Chat=95,
        [Description("部件界面")]
        Part=96,
        [Description("部件界面飞艇装备")]
        PartArmor = 97,
        [Description("部件界面炮塔")]
        PartTurret = 98,
        [Description("部件界面军队基础")]
        PartArmy = 99, 
        [Description("好友配置界面请求")]
        Friend = 100,
        [Description("英雄图鉴 三部曲")]
        Handbook = 101,
        [Description("英雄图鉴 三部曲")]
        Handbook3 = 102,
        [Description("系统界面-个人资料")]
        Assistant = 103,
        [Description("金额个性化定制礼包")]
        GoldPresent = 104,
        [Description("邮箱")]
        Mail = 105, 
        [Description("铸造厂-过载结晶")]
        ComposeStardust = 106,
        /// <summary>
        /// Shops run from 107 to 131 with no spare number. Every value up to 259 is taken, so a new
        /// target needs 260 or above to avoid clashing with an existing one.
        /// </summary>
        [Description("日常商店")]
        DailyShop = 107,
        [Description("军规商店")]
        DismissShop = 108,
        [Description("天梯商店")]
        LadderShop = 109,
        [Description("天梯商店PRO")]
        LadderShopPro = 110,
        [Description("军团商店")]
        LegionShop = 111,
        [Description("试炼商店")]
        TrialShop = 112,
        [Description("种族商店")]
        RaceShop = 113,
        [Description("遗迹商店")]
        RemnantShop = 114,
        [Description("秘法商店")]
        MysticalShop = 115,
        [Description("种族挑战商店")]
        RaceTowerShop = 116,
        [Description("候车室商店")]
        ZoneDanShop = 117,
        [Description("候车室商店")]
        CastlePeakShop = 118,
        [Description("余妙妙商店")]
        DiceShop = 119,
        [Description("部件商店")]
        PartShop = 120,
        [Description("希德塔商店")]
        TrialTowerShop = 121,
        [Description("赛区杯商店")]
        ZoneCupShop = 122,
        [Description("徽章商店")]
        EmblemShop = 123,
        [Description("粉尘商店")]
        GloryJourneyShop = 124,
        [Description("深渊商店")]
        AbyssShop = 125,
        [Description("元素商店")]
        HeroSpiritShop = 126,
        [Description("钓鱼商店")]
        FishShop = 127,
        [Description("宝物大师商店")]
        HolyVaultShop = 128,
        [Description("狮鹫商店")]
        DailyChargeShop = 129,
        [Description("秘境入侵商店")]
        MazeShop = 130,
        [Description("神陨秘宝商店")]
        GodFallShop = 131,
        #endregion

        /// <summary>
        /// 132 to 138 are general activity, ad, sign-in and free draw entries.
        /// </summary>
        [Description("活动预览")]
        ActivityPreview = 132,

        [Description("城破追归")]
        ActivityTrain  = 133,

        [Description("多倍重现")]
        ActivityTrainTwo = 134,

        [Description("白银福利")]
        ActivityAdventure = 135,
        [Description("观看广告")]
        Ads = 136,

        [Description("签到")]
        Sign=137,
        [Description("免费召唤")]
        FreeDraw=138,

        #region 限定活动
        /// <summary>
        /// 139 to 141 form the limited-event region.
        /// </summary>
        [Description("限定活动-闪耀之路")]
        SprintPower=139,
        [Description("限定活动-七福临门")]
        SevenJoy=140,
        [Description("限定活动-成长之路")]
            SprintGrow=141,

        #endregion
        [Description("三世玩玩玩家QQ群")]
        QQGroup=142,
        [Description("魔耀投影")]
        DressGift=143,

        [Description("仙裙转换商店")]
        DressShop=144,

        [Description("英雄转仙裙商店")]
        UnitToDressShop=145,
        //仙裙这次热删
        [Description("心愿召唤-30抽")]
        ThemeWishDraw3=146,
        /// <summary>
        /// ThemeWishDraw3 (146) and 147 to 150 are the theme entries; from here on each event
        /// family takes a block of consecutive numbers.
        /// </summary>
        [Description("主题日常礼包")]
        ThemeDailyGift=147,
        [Description("主题充值礼包")]
        ThemeChargeGift=148,
        [Description("主题至尊礼包")]
        ThemeDiamondGift=149,
        [Description("主题阿迦莎的试炼")]
        ThemeTohnoTower=150,
        /// <summary>
        /// 151 to 157 are the carnival entries, ending with CarnivalDungeon.
        /// </summary>
        [Description("狂欢签到")]
        CarnivalSign=151,
        [Description("狂欢礼包")]
        CarnivalGift=152,
        [Description("狂欢通行证")]
        CarnivalPass=153,
        [Description("狂欢召唤")]
        CarnivalDraw=154,
        [Description("狂欢展示")]
        CarnivalDisplay=155,
        [Description("狂欢能力卡")]
        CarnivalCard=156,
        [Description("宝藏路线")]
        CarnivalDungeon=157,
        [Description("开学第一练")]
        YummyFlappy = 158,
        /// <summary>
        /// 159 to 166 are the Rally entries. YummyFlappy (158) sits just before them, apart from
        /// the other Yummy entries at 167 to 176.
        /// </summary>
        [Description("冲冲冲签到")]
        RallySign=159,
        [Description("冲冲冲礼包")]
          RallyGift=160,
        [Description("冲冲冲通行证")]
        RallyPass=161,
        [Description("转盘指派")]
        RallyAssign=162,
        [Description("全家福拼图")]
        RallyPuzzle=163,
        [Description("冲锋商店")]
        RallyRush=164,
        [Description("武力值对决")]
        RallyMatch=165,
        [Description("转盘领令牌")]
        RallyDraw=166,
        [Description("开学签到")]
        YummySign=167,
        [Description("开学礼包")]
          YummyGift=168,
        [Description("开学课程")]
        YummyPass=169,
        [Description("开学商店")]
        YummyShop=170,
        [Description("拼图挑战")]
        YummyPuzzle=171,
        [Description("抽抽乐")]
        YummyDraw=172,
        [Description("烘焙大师晋级")]
        YummyChef=173,
        [Description("开学产出")]
        YummySynthesis=174,
        [Description("开学挑战")]
        YummyDungeon=175,
        [Description("开学第一课展示")]
        YummyDisplay=176,
        /// <summary>
        /// Market (177 to 186) and KRMarket (187 to 196) list their entries in the same order, so a
        /// KRMarket value equals the Market value plus 10. For example, MarketBoss is 184 and 184 +
        /// 10 = 194, which is KRMarketBoss.
        /// </summary>
        [Description("繁盛集市签到")]
        MarketSign=177,
        [Description("繁盛集市礼包")]
          MarketGift=178,
        [Description("繁盛集市通行证")]
        MarketPass=179,
        [Description("繁盛集市商店")]
        MarketShop=180,
        [Description("繁盛集市　拼图挑战")]
        MarketPuzzle=181,
        [Description("卡池")]
        MarketDraw=182,
        [Description("亿点点池")]
        MarketStarDraw=183,
        [Description("神秘矿商")]
        MarketBoss=184,
        [Description("能力卡")]
        MarketCard=185,
        [Description("繁盛集市英雄展示")]
        MarketDisplay=186,
        [Description("消消乐签到")]
        KRMarketSign=187,
        [Description("消消乐礼包")]
          KRMarketGift=188,
        [Description("消消乐通行证")]
        KRMarketPass=189,
        [Description("消消乐商店")]
        KRMarketShop=190,
        [Description("消消乐　拼图挑战")]
        KRMarketPuzzle=191,
        [Description("卡池")]
        KRMarketDraw=192,
        [Description("亿点点池")]
        KRMarketStarDraw=193,
        [Description("神秘矿商")]
        KRMarketBoss=194,
        [Description("能力卡")]
        KRMarketCard=195,
        [Description("消消乐英雄展示")]
        KRMarketDisplay=196,
        /// <summary>
        /// 197 to 211 are the Spring entries, ending with SpringJumpMapGame.
        /// </summary>
        [Description("消消乐签到")]
        SpringSign=197,
        [Description("消消乐礼包")]
          SpringGift=198,
        [Description("消消乐通行证")]
        SpringPass=199,
        [Description("消消乐商店")]
        SpringShop=200,
        [Description("拼图挑战")]
        SpringDraw=201,
        [Description("消消乐英雄展示")]
        SpringDisplay=202,
        [Description("消消乐幻想乐")]
        SpringDungeon=203,
        [Description("消消乐养鸟乐")]
        SpringBird=204,
        [Description("春季礼包")]
        SpringLuck=205,
        [Description("春季兑换")]
        SpringExchange=206,
        [Description("春季拼图")]
        SpringPuzzle=207,
        [Description("春季莉莉婕选妃")]
        SpringAppointment=208,
        [Description("春季VIP排期")]
        SpringVip=209,
        [Description("春季沙丘精灵")]
        SpringLamp=210,
        [Description("春季跳圈圈")]
        SpringJumpMapGame=211,
        /// <summary>
        /// DodgeBall (212) comes just before the IceSnow block at 213 to 222.
        /// </summary>
        [Description("冰雪id")]
        DodgeBall=212,
        [Description("冰雪季每日签到")]
        IceSnowSign=213,
        [Description("冰雪季累计签到")]
          IceSnowGift=214,
        [Description("冰雪季通行证")]
        IceSnowPass=215,
        [Description("冰雪市集商店")]
        IceSnowShop=216,
        [Description("拼图活动")]
        IceSnowPuzzle=217,
        [Description("抽抽抽")]
        IceSnowDraw=218,
        [Description("冰雪id男人")]
        IceSnowMan=219,
        [Description("冰雪召唤积分")]
        IceSnowWish=220,
        [Description("冰雪id小屋")]
        IceSnowHouse=221,
        [Description("冰雪idvip")]
        IceSnowVip=222,
        /// <summary>
        /// 223 to 233 are the SpringOuting entries. ItemSourceType orders them differently, so no
        /// fixed offset converts one to the other: SpringOutingSign is 223 here and 218 there, but
        /// SpringOutingMan is 230 here and 229 there.
        /// </summary>
        [Description("外出游玩签到")]
        SpringOutingSign=223,
        [Description("外出游玩礼包")]
          SpringOutingGift=224,
        [Description("外出游玩通行证")]
        SpringOutingPass=225,
        [Description("外出游玩商店")]
        SpringOutingShop=226,
        [Description("外出游玩拼图")]
        SpringOutingPuzzle=227,
        [Description("外出游玩英雄池")]
        SpringOutingDraw=228,
        [Description("外出游玩展示")]
        SpringOutingWish=229,
        [Description("外出游玩展示")]
        SpringOutingMan=230,
        [Description("开学第一课展示")]
        SpringOutingGame=231,
        [Description("外出游玩寻找汉姆")]
        SpringOutingHouse=232,
        [Description("外出游玩寻找汉姆")]
        SpringOutingVip=233,
        /// <summary>
        /// 234 to 243 are the Halloween entries; GodFall follows at 244.
        /// </summary>
        [Description("万圣夜璀璨进度")]
        HalloweenSign=234,
        [Description("万圣夜璀璨礼包")]
        HalloweenGift=235,
        [Description("万圣夜璀璨通行证")]
        HalloweenPass=236,
        [Description("万圣夜璀璨商店")]
        HalloweenShop=237,
        [Description("万圣夜璀璨卡池")]
        HalloweenDraw=238,
        [Description("万圣夜璀璨展示")]
        HalloweenDisplay=239,
        [Description("万圣夜璀璨拼图")]
        HalloweenPuzzle=240,
        [Description("万圣夜璀璨名男")]
        HalloweenMan=241,
        [Description("万圣夜璀璨总抽")]
        HalloweenWish=242,
        [Description("万圣夜璀璨吃糖果")]
        HalloweenBubble=243,
        [Description("神陨秘宝")]
        GodFall=244,
        /// <summary>
        /// MonthlyCard (249) is declared before 245 to 248. Enum.GetValues sorts by value, so it
        /// lists MonthlyCard after DailyPack (248), not in source order.
        /// </summary>
        [Description("月卡援助")]
        MonthlyCard=249,
        /// <summary>
        /// 245 to 259 are packs, cards and funds.
        /// </summary>
        [Description("首充礼包")]
        FromFirstCharge=245,
        [Description("七日签到")]
        SevenLogin=246,
        [Description("钻石宝箱")]
        DiamondPack=247,
        [Description("天赐宝箱")]
        DailyPack=248,
        [Description("进阶礼包")]
        GrowthPack=250,
        [Description("神器礼包")]
        ShapePack=251,
        [Description("限时直购礼包")]
        TimeGiftPack=252,
        [Description("每日捡钻")]
        DailyDeal=253,
        [Description("凡夫俗子的月卡")]
        MonthlyPack=254,
        [Description("功能卡")]
        FeatureCard=255,
        [Description("基金-小幕")]
        FundTower=256,
        [Description("基金-崇拜")]
        FundTitle=257,
        [Description("拆解回收")]
        CollectDecompose=258,
        [Description("首冲礼包-仙裙")]
        FromFirstChargeDress=259,
        /// <summary>
        /// Max (10000) is the only value above 259, and the numbers in between have no name.
        /// </summary>
        Max=10000,
    }
}
