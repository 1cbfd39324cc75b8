/*
 * Numeric codes for the kinds of progress condition a goal can require, each labelled in Chinese
 * through a System.ComponentModel Description that reflection can read back. An enum converts to
 * and from int by cast, so a number held elsewhere keeps its meaning only while its member keeps
 * that value; renaming a member does not change it. The numbering has gaps: 8, 9, 32 and 37 to 40
 * have no member. The reserved ranges are documented at Color1Collect and Artifact2Qualicatopm.
 */
using System.ComponentModel;

namespace ETHotfix
{
    public enum GlobalAttrRequire
    {
        /// <summary>
        /// None (0) is also what an unset GlobalAttrRequire field or array slot holds.
        /// </summary>
        [Description("无")]
        None = 0,
        [Description("召唤十四倍权重要素英雄")]
        ElementHero = 1,
        [Description("完成一次秘境征战")]
        PassSecretMap = 2,
        [Description("获得热门诗人")]
        GainCharge = 3,
        [Description("获得高蒙诗人")]
        GainMage = 4,
        [Description("获得比尔诗人")]
        GainArcher = 5,
        [Description("获得芙兰诗人")]
        GainSummoner = 6,
        [Description("获得罗兰诗人")]
        GainGuardian = 7,
        /// <summary>
        /// StrengthEquip restarts at 10, so 8 and 9 have no member; Enum.IsDefined is false for
        /// either of them.
        /// </summary>
        [Description("英雄装备强化一次")]
        StrengthEquip = 10,
        [Description("遗弃城堡（第N✪章）")]
        PassChapter = 11,
        [Description("全员/所有英雄都战力达到*****万（不含OrderIn5英雄）/(若未获得指定英雄)")]
        MaxPower = 12,
        [Description("击杀XX种族的敌人数量达到N")]//单击杀
        KillMonster = 13,
        [Description("击杀XX种族的建筑数量达到N")]//建筑
        DestoryTower = 14,
        [Description("累计次数达到xx次/统一降级为迅捷或神速")]
        UseSpeed = 15,
        [Description("XX品质英雄达成N个/限制数据consts=>品质")]
        PurpleCollect = 16,
        [Description("橙色英雄无限制")]
        OrangeCollect = 17,
        [Description("红色英雄无限制")]
        RedCollect = 18,
        [Description("获得军团支援站点（第十七章第二个独特站点）")]
        AssistSite = 19,
        [Description("获得军团支援站点（第十七章第一个独特站点）")]
        ReinforcementsSite = 20,
        [Description("瓮熟点派遣/~~累计`派遣`x次（派遣开始执行即累计1）/领取一次探索采集任务")]
        UseQuickExplore = 21,
        [Description("累计开启初级宝箱达到N")]
        OpenLowBox = 22,
        [Description("累计开启中级宝箱达到N")]
        OpenMidBox = 23,
        [Description("累计开启高级宝箱达到N")]
        OpenHighBox = 24,
        [Description("收集度达到N点")]
        CollectDegree = 25,
        [Description("今日日常任务完成N项")]
        FinishDailyTask = 26,
        [Description("累计派遣英雄达到N个")]
        AssignTask = 27,
        [Description("累计部件增幅次数达到N/")]
        AdvancedPart = 28,
        [Description("开启过载结晶商店/获得神器/")]
        GetShape = 29,
        [Description("获得固定应征人物1")]
        FreeDraw = 30,
        [Description("开启军团探索至少一个隐藏站点")]
        UnclokSite = 31,
        /// <summary>
        /// 32 is skipped between UnclokSite (31) and ArenaBattle (33).
        /// </summary>
        [Description("累计累计竞技场战斗N次")]
        ArenaBattle = 33,
        [Description("累计天梯战N次")]
        LadderBattle = 34,
        [Description("累计探索获得N个装备（含极品）")]
        ExploreGetEquip = 35,
        [Description("累计矿区采集N次")]
        MineQuick = 36,
        /// <summary>
        /// 37 to 40 have no member; from WatchAds (41) the values run without gaps up to
        /// OpenHeroUpgradeBox (73).
        /// </summary>
        [Description("获得限定英雄XX(或秘境中某个种族英雄例如（魔族）)")]
        WatchAds = 41,
        [Description("累计使用代金券N次")]
        UseDrawToken = 42,
        [Description("完成秘境N次/完成猎场“采集5次无法急迅以上跳关”的X次")]
        PassLevel = 43,
        [Description("累计召唤）N次/累计召唤x次（召唤召唤一次即累计1次）")]
        DrawUnit = 44,
        [Description("击杀矿区BOSSX只/矿区击杀来袭的部落领袖N+个")]
        KillBoss = 45,
        [Description("击杀XX种族的深渊图腾数量达到N")]
        DestoryAbyssTotems = 46,
        [Description("累计击败日常讨伐的X个BOSS，击败即累计1")]
        KillDayBoss = 47,
        [Description("K级商店累计购买装备N次")]
        ShopBuyEquip = 48,
        [Description("获得一个采集队长或大亨")]
        GainMiner = 49,
        [Description("累计爬塔通关N层/累计挑战文迪歌戈大陆（第十章）N层试炼")]
        PassTowerLevel = 50,
        [Description("获得一个炮台")]
        GainTurret = 51,
        [Description("获得一个飞艇装备")]
        GainArmor = 52,
        [Description("获得一个飞艇拓展舱")]
        GainAmplifier = 53,
        [Description("击杀亡灵时获得的独特遗迹（获得也算，不用真的击杀）")]
        RemnantExplore = 54,
        [Description("累计英雄图鉴等极（收集英雄肖像）X次")]//掠过，需要解析
        HeroAtlasLevel = 55,
        /// <summary>
        /// GainDemigod to GainOtherWorld (56 to 62) name races in the same order as ExtAttrType
        /// Race_Demigod to Race_OtherWorld (100001 to 100007), so value - 55 gives the race offset:
        /// GainElf is 59, 59 - 55 = 4, and 100000 + 4 = 100004 is Race_Elf.
        /// </summary>
        [Description("获得一个炽天使")]
        GainDemigod = 56,
        [Description("获得一个人类")]
        GainHuman = 57,
        [Description("获得一个魔族")]
        GainDemon = 58,
        [Description("获得一个精灵")]
        GainElf = 59,
        [Description("获得一个暗矮人")]
        GainDarkin = 60,
        [Description("获得一个机械族")]
        GainMachinery = 61,
        [Description("获得一机械族")]
        GainOtherWorld = 62,
        [Description("累计开启探索宝箱X次/累计探索关卡宝箱x次")]
        OpenExploreBox = 63,
        [Description("训练营累计开启臻品宝箱N次/累计开启训练营臻品宝箱x次")]
        OpenExerciseBox = 64,
        [Description("累计开启深渊宝箱N次/累计开启深渊宝箱x次")]
        OpenAbyssBox = 65,
        [Description("芯片强度达到X")]
        UpgradePowerChip = 66,
        [Description("累计捐献N个指定物品")]
        LegionDonateCount = 67,
        [Description("通关第 十一 座考验神殿（第一座为1）（第二座为2）")]
        PassTrial = 68,
        [Description("击杀第XX座矿区的首领（第二座为2）（第三座为3）")]
        PassLodeBoss = 69,
        [Description("累计膜拜王者X次（限制为一日只能膜拜一次）")]
        RankWorship = 70,
        [Description("登录X天")]
        LoginDay = 71,
        [Description("开启级钻石宝箱（B）N次")]
        OpneDiamondBox = 72,
        [Description("开启进阶宝箱")]
        OpenHeroUpgradeBox = 73,//开启银色以上级宝箱(统计开启所有银色以上品质宝箱的次数)
        /// <summary>
        /// One value per collection quality, from quality 1 up (callers add quality - 1); 74 to 81
        /// are kept for qualities 1 to 8.
        /// </summary>
        Color1Collect = 74,
        /// <summary>
        /// One value per activated artifact quality, from quality 2 up (callers add quality - 2);
        /// 82 to 89 are kept for qualities 2 to 9.
        /// </summary>
        Artifact2Qualicatopm = 82,
        /// <summary>
        /// LegionBossRank starts right after the 82 to 89 artifact range, so the reserved ranges do
        /// not overlap these values. These three members, like the two range bases above, carry no
        /// Description attribute, so reflection finds no label for them.
        /// </summary>
        LegionBossRank = 90,
        GainGuide = 91,
        GainDiceBetGamble = 92,
        /// <summary>
        /// Max has the same value as the highest condition, GainDiceBetGamble (92). Name lookups such
        /// as ToString or Enum.GetName on 92 can return either name. A new condition needs Max
        /// raised with it for Max to stay the highest value.
        /// </summary>
        Max= 92,//开启银色以上级宝箱(统计开启所有银色以上品质宝箱的次数)
    }
}
