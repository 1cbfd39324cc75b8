/*
 * Supplies string constants whose values are readable text naming game features and actions; the
 * class has no methods and no state. LogRecordType uses short p-number codes, but these values are
 * full phrases. A field here and a field of the same name in LogRecordType, such as Tower,
 * RaceTower, ShapeDraw, ZoneDan, CastlePeak, ZoneCup or GodRegion, therefore hold unrelated values
 * and cannot replace each other. Every member is const, so another assembly that reads one
 * compiles the text into itself and sees a changed value only after it is rebuilt. Many texts are
 * prefixes or substrings of others, which matters to any code that matches them by anything other
 * than equality.
 */
namespace ETHotfix
{
    /// <summary>
    /// Callers compare these values as strings, so two fields with identical text cannot be told
    /// apart once stored; UnitReplacement is such a case.
    /// </summary>
    public class LogFrom
    {
        /// <summary>
        /// GM is the only value here that equals its own member name; every other value is
        /// different text.
        /// </summary>
        public const string GM = "GM";

        /// <summary>
        /// Repair's two-character text also appears inside DiceMapRepair's text, so a substring
        /// search for it returns both labels.
        /// </summary>
        public const string Repair = "修复";

        public const string AD = "广告";

        public const string Admin = "管理员";

        public const string Recovery = "系统收回";

        public const string Buy = "购买";

        public const string CreateRole = "创角";

        /// <summary>
        /// Levelup's text is a short word that appears inside many other labels, such as UnitLevel,
        /// CastleLevel and LabLevel. It only identifies this label reliably with an exact-equality
        /// match.
        /// </summary>
        public const string Levelup = "升级";

        public const string Unlock = "解锁";

        public const string Charge = "充值";

        public const string Rebate = "返利";

        public const string Reservation = "预约礼包";

        /// <summary>
        /// MonthCard's text ends the texts of SeasonCard, ExploreMonthCard and DiamondMonthlyCard,
        /// and it begins VipCardReward's text. A substring search for it therefore returns five
        /// labels.
        /// </summary>
        public const string MonthCard = "月卡";

        public const string SeasonCard = "超级月卡";

        public const string ExploreMonthCard = "探索月卡";

        public const string ExploreWeekCard = "探索周卡";

        /// <summary>
        /// WeekCard's text also ends ExploreWeekCard's text, so a suffix match on it returns both.
        /// </summary>
        public const string WeekCard = "周卡";

        public const string BagOverflow = "背包溢出";

        public const string Expired = "活动过期";

        public const string MainTask = "主线任务";

        /// <summary>
        /// LadderShopRefresh's text is this text plus two more characters, so a StartsWith test on
        /// LadderShop also matches the refresh label.
        /// </summary>
        public const string LadderShop = "竞技商店";
        
        public const string LadderShopRefresh = "竞技商店刷新";

        public const string Shop = "商店";

        public const string DailyActive = "每日活跃";

        public const string WeeklyActive = "每周活跃";

        public const string SevenLogin = "七日登录";

        public const string Tutorial = "指引";

        public const string Balance = "关卡结算";

        /// <summary>
        /// Tower, TowerAchieve, TowerCompetition and Kuroshio share a leading word, so a match on
        /// that word alone catches all four. A match on Tower's full text catches only Tower.
        /// </summary>
        public const string Tower = "黑潮之路";

        public const string SecretMap = "秘境战斗";

        public const string UseItem = "道具使用";

        public const string UseCustomBox = "自选宝箱使用";

        public const string UseBox = "打开宝箱";

        public const string UseALLBox = "打开所有宝箱";

        public const string UseUnitChip = "使用英雄碎片";

        public const string BuyToken = "购买招募令";

        public const string ExchangeLadder = "兑换挑战令";

        public const string GiftCode = "兑换码";

        public const string RewardBoard = "悬赏任务";

        public const string RewardBoardSpeedUp = "悬赏任务加速";

        /// <summary>
        /// Explore's text ends the texts of ExploreQuick and ExploreAhead and begins
        /// ExploreMonthCard and ExploreWeekCard. A substring search for it returns five labels.
        /// </summary>
        public const string Explore = "探索";

        public const string ExploreQuick = "快速探索";

        public const string ExploreAhead = "超前探索";

        /// <summary>
        /// Compound's text is a common word that also occurs in UnitCompose, EquipCompose,
        /// EmblemCompose, StardustCompose and other labels. It only identifies this label reliably
        /// with an exact-equality match.
        /// </summary>
        public const string Compound = "合成";

        public const string NormalDraw = "普通抽卡";

        /// <summary>
        /// Draw's text occurs inside NormalDraw, RaceDraw, ShapeDraw and RaceDrawUnlock, so a
        /// substring search for it returns five labels. FriendDraw, ScoreDraw, RaceDrawAccu and
        /// AccuDraw use a different word and are not matched.
        /// </summary>
        public const string Draw = "抽卡";

        public const string RaceDraw = "势力抽卡";

        public const string RaceDrawAccu = "晶核招募";

        public const string FriendDraw = "友情招募";

        public const string ScoreDraw = "积分招募";

        public const string ShapeDraw = "形态抽卡";

        public const string ShapeGuide = "堡垒组装";

        public const string RaceDrawUnlock = "势力抽卡解锁";

        public const string AccuDraw = "累计招募奖励";

        public const string ArkShapeActive = "形态解锁";

        public const string ArkShapeUpgrade = "形态升星";

        /// <summary>
        /// Unlike the other ArkShape labels, ArkShapeLevel's text does not begin with their shared
        /// leading word. ShapeDraw's text does begin with it, so grouping by that word picks up
        /// ShapeDraw and leaves out ArkShapeLevel.
        /// </summary>
        public const string ArkShapeLevel = "堡垒工匠升级";

        public const string ArkShapeBox = "形态积分宝箱";

        /// <summary>
        /// 形态满星 转化 通用碎片 消耗道具
        /// </summary>
        public const string ArkStarFull = "形态满星转化通用碎片";

        public const string ArkDecompose = "形态碎片分解";

        public const string LabLevel = "实验室升级";

        public const string LabQuickLevel = "快速实验室";

        /// <summary>
        /// Every Collection label from CollectionActive to CollectionSteleReset begins with the
        /// same three characters. CollectAchieve shares only the first two of them, so a
        /// three-character prefix match leaves it out.
        /// </summary>
        public const string CollectionActive = "收藏品激活";

        public const string CollectionStar = "收藏品升星";

        public const string CollectionUpgrade = "收藏品升级";

        public const string CollectionCompound = "收藏品合成";

        public const string CollectionAttr = "收藏品属性";

        public const string CollectionChangePool = "收藏品切换";

        public const string CollectionDecompose = "收藏品分解";

        public const string CollectionAutoDecompose = "收藏品自动分解";

        /// <summary>
        /// CollectionSteleNode and CollectionSteleReset differ only in their last two characters.
        /// OriginAltarNode and OriginAltarReset follow the same pattern.
        /// </summary>
        public const string CollectionSteleNode = "收藏品节点激活";

        public const string CollectionSteleReset = "收藏品节点重置";

        public const string LadderBattle = "竞技场";

        /// <summary>
        /// The Unit fields from UnitUnlock to UnitBagCapacity all begin with the same two-character
        /// word. Several later Unit fields do not, including UnitDisLink, UnitUpGiftPack,
        /// UnitReplacement and UnitResonateBreakThrough, so grouping by that prefix misses them.
        /// </summary>
        public const string UnitUnlock = "单位解锁";

        public const string UnitLevel = "单位升级";

        public const string CastleLevel = "堡垒升级";

        public const string UnitPromotion = "单位进价";

        public const string UnitQuality = "单位升品";

        public const string UnitStep = "单位突破";

        public const string UnitQuickQuality = "单位一键升品";

        public const string UnitRebirth = "单位重生";

        public const string UnitCompose = "单位合成";

        public const string UnitSkillSwitch = "单位技能";

        public const string UnitBiography = "单位传记";

        public const string UnitBagCapacity = "单位背包扩容";

        /// <summary>
        /// All six Achieve labels end with the same final word, and DiceMapAchieve ends with it
        /// too. A suffix match on that word groups seven labels.
        /// </summary>
        public const string TowerAchieve = "黑潮成就";

        public const string PowerAchieve = "战力成就";

        public const string LevelAchieve = "关卡成就";

        public const string LadderAchieve = "竞技成就";

        public const string ServerAchieve = "全服成就";

        public const string CollectAchieve = "收藏价值成就";

        public const string TeamLevel = "队伍升级";

        /// <summary>
        /// Rename's text ends LegionRename's text, so a suffix match on it returns both labels.
        /// </summary>
        public const string Rename = "改名";

        /// <summary>
        /// DailyBoss, ThemeBoss and LodeChallengeBoss end in Boss with a capital B, while
        /// LegionBoss ends in lowercase boss. An ordinal, case-sensitive match on Boss therefore
        /// misses LegionBoss.
        /// </summary>
        public const string DailyBoss = "每日Boss";

        public const string PassLevel = "通关奖励";

        /// <summary>
        /// LadderDailyMail's text is this text plus a trailing letter m. A StartsWith or prefix
        /// match on LadderDaily also matches LadderDailyMail, so only equality tells the two apart.
        /// </summary>
        public const string LadderDaily = "竞技每日奖励";

        public const string LadderDailyMail = "竞技每日奖励m";

        /// <summary>
        /// LadderWeeklyEx's text is this text plus one more character, so the prefix overlap
        /// described for LadderDaily applies here too.
        /// </summary>
        public const string LadderWeekly = "竞技每周奖励";

        /// <summary>
        /// 英雄继承
        /// </summary>
        public const string UnitInherit = "单位继承";

        /// <summary>
        /// 英雄共鸣
        /// </summary>
        public const string UnitResonate = "单位共鸣";

        /// <summary>
        /// 英雄遣散
        /// </summary>
        public const string UnitDismiss = "单位遣散";

        /// <summary>
        /// 英雄遣散商店
        /// </summary>
        public const string DismissShop = "遣散商店";
        
        /// <summary>
        /// 解锁共鸣槽位
        /// </summary>
        public const string UnitResonateUnlock = "解锁共鸣槽位";
        
        /// <summary>
        /// 英雄共鸣槽位冷却
        /// </summary>
        public const string UnitResonateHeroCool= "英雄共鸣槽位冷却";
        
        /// <summary>
        /// 圣物共鸣槽位冷却
        /// </summary>
        public const string UnitResonateHolyCool= "圣物共鸣槽位冷却";

        public const string StarDistPageUnlock = "星盘解锁页签";
        public const string HomeHeroBonus = "场景英雄气泡奖励";

        /// <summary>
        /// 槽位解锁
        /// </summary>
        public const string UnlockSlot = "槽位解锁";

        /// <summary>
        /// 排行榜点赞
        /// </summary>
        public const string RankWorship = "排行榜点赞";

        /// <summary>
        /// 遗迹抽取
        /// </summary>
        public const string Remnant = "遗迹抽奖";

        /// <summary>
        /// 遗迹抽取购买
        /// </summary>
        public const string RemnantBuy = "遗迹抽奖购买";

        /// <summary>
        /// 遗迹积分宝箱
        /// </summary>
        public const string RemnantBox = "遗迹积分宝箱";

        /// <summary>
        /// 遗迹商店
        /// </summary>
        public const string RemnantShop = "遗迹商店";

        /// <summary>
        /// 分解装备
        /// </summary>
        public const string EquipDecompose = "装备分解";

        /// <summary>
        /// 一键分解装备
        /// </summary>
        public const string EquipAllDecompose = "装备一键分解";

        /// <summary>
        /// 合成装备
        /// </summary>
        public const string EquipCompose = "装备合成";

        /// <summary>
        /// 合成金装
        /// </summary>
        public const string EquipGCompose = "金装合成";

        /// <summary>
        /// 一键合成装备
        /// </summary>
        public const string EquipAllCompose = "装备一键合成";

        /// <summary>
        /// 合成星尘
        /// </summary>
        public const string StardustCompose = "星尘合成";

        /// <summary>
        /// 冒险家属性
        /// </summary>
        public const string AdventurerAttr = "冒险家属性";

        /// <summary>
        /// boss每日奖励
        /// </summary>
        public const string BossDaily = "魔物每日奖励";

        /// <summary>
        /// 圣物升级
        /// </summary>
        public const string HolyItemUpgrade = "圣物升级";

        /// <summary>
        /// 势力塔
        /// </summary>
        public const string RaceTower = "势力塔";

        /// <summary>
        /// 冒险特权每日奖励
        /// </summary>
        public const string VipDailyBonus = "冒险特权每日奖励";

        /// <summary>
        /// 问卷奖励
        /// </summary>
        public const string QuestionBonus = "问卷奖励";

        /// <summary>
        /// 推荐阵容奖励
        /// </summary>
        public const string RecommendBonus = "推荐阵容奖励";

        /// <summary>
        /// 定制化装备
        /// </summary>
        public const string EquipOptional = "装备定制";

        /// <summary>
        /// 装备穿戴
        /// </summary>
        public const string HeroTakeOnEquip = "装备穿戴";

        /// <summary>
        /// 怪物图鉴收集奖励
        /// </summary>
        public const string MonsterAtlasDiscoveryReward = "收集新怪物奖励";


        /// <summary>
        /// 绘卷激活升级
        /// </summary>
        public const string GetPictureScore = "绘卷激活升级";

        /// <summary>
        /// 绘卷评分奖励
        /// </summary>
        public const string GetPictureScoreReward = "绘卷评分奖励";

        /// <summary>
        /// 指挥官手册
        /// </summary>
        public const string GetHandBookReward = "指挥官手册";

        /// <summary>
        /// 指挥官手册任务
        /// </summary>
        public const string GetHandBookTaskReward = "指挥官手册任务";

        /// <summary>
        /// 玩法手册
        /// </summary>
        public const string HandBook2 = "玩法手册";

        /// <summary>
        /// 矿脉领取
        /// </summary>
        public const string LodeRec = "矿脉领取";

        /// <summary>
        /// 矿脉领取所有
        /// </summary>
        public const string LodeRecAll = "矿脉领取所有";

        /// <summary>
        /// 矿脉挑战
        /// </summary>
        public const string LodeChallenge = "矿脉挑战";

        /// <summary>
        /// 矿脉Boss
        /// </summary>
        public const string LodeChallengeBoss = "矿脉Boss";

        /// <summary>
        /// 英雄解除共鸣
        /// </summary>
        public const string UnitDisLink = "英雄解除共鸣";

        /// <summary>
        /// 创建军团
        /// </summary>
        public const string LegionCreate = "创建军团";

        /// <summary>
        /// 军团宣言
        /// </summary>
        public const string LegionSlogan = "军团宣言";

        /// <summary>
        /// 军团改名
        /// </summary>
        public const string LegionRename = "军团改名";

        /// <summary>
        /// 公会捐献
        /// </summary>
        public const string LegionDonate = "公会捐献";

        /// <summary>
        /// 公会boss
        /// </summary>
        public const string LegionBoss = "公会boss";

        /// <summary>
        /// 军团互助
        /// </summary>
        public const string LegionAid = "军团互助";

        /// <summary>
        /// 军团战
        /// </summary>
        public const string LegionWar = "军团战";

        /// <summary>
        /// 契物升级
        /// </summary>
        public const string ThroneUpgrade = "契物升级";

        /// <summary>
        /// 契物升星
        /// </summary>
        public const string ThroneStarUp = "契物升星";

        /// <summary>
        /// 契物合成
        /// </summary>
        public const string ThroneCompose = "契物合成";

        /// <summary>
        /// 契物重生
        /// </summary>
        public const string ThroneRebirth = "契物重生";

        /// <summary>
        /// 契物碎片分解
        /// </summary>
        public const string ThroneDecompose = "契物碎片分解";

        /// <summary>
        /// 试炼山谷
        /// </summary>
        public const string Trial = "试炼山谷";

        /// <summary>
        /// 动力芯片
        /// </summary>
        public const string PowerChip = "动力芯片";

        /// <summary>
        /// 动力芯片加速
        /// </summary>
        public const string PowerChipLevel = "动力芯片加速";

        /// <summary>
        /// 星座重置
        /// </summary>
        public const string ZodiacReset = "星座重置";
        /// <summary>
        /// 星座升级
        /// </summary>
        public const string ZodiacUpgrade = "星座升级";
        /// <summary>
        /// 星碑升级
        /// </summary>
        public const string ZodiacSteleUpgrade = "星碑升级";

        /// <summary>
        /// 英雄共鸣突破
        /// </summary>
        public const string UnitResonateBreakThrough = "共鸣突破";

        /// <summary>
        /// 英雄回退
        /// </summary>
        public const string UnitRollback = "单位回退";
        
        /// <summary>
        /// 战斗演习
        /// </summary>
        public const string Exercise = "战斗演习";

        /// <summary>
        /// 至宝升星
        /// </summary>
        public const string RelicLevel = "至宝升星";

        /// <summary>
        /// 至宝使用
        /// </summary>
        public const string RelicUse = "至宝使用";

        /// <summary>
        /// 至宝抽取
        /// </summary>
        public const string RelicDraw = "至宝探宝";

        /// <summary>
        /// 至宝保底
        /// </summary>
        public const string RelicDrawGuard = "至宝保底";

        /// <summary>
        /// 至宝累抽
        /// </summary>
        public const string RelicDrawAccu = "至宝累抽";

        /// <summary>
        /// 堡垒引擎
        /// </summary>
        public const string Engine = "堡垒引擎";

        /// <summary>
        /// 组件
        /// </summary>
        public const string Part = "组件";

        /// <summary>
        /// 英雄置换
        /// </summary>
        public const string UnitDisplace = "英雄置换";

        /// <summary>
        /// 好友礼物
        /// </summary>
        public const string FriendPoint = "好友礼物";

        /// <summary>
        /// 远野之战
        /// </summary>
        public const string Tohno = "远野之战";

        public const string Awaken = "英雄觉醒";

        public const string HeroBless = "英雄祝福";

        public const string Kuroshio = "黑潮挑战";

        public const string ChapterPassReward = "冒险嘉奖";

        public const string UnitUpGiftPack = "英雄升级升阶每日礼包";

        public const string DiamondAdventure = "钻石大冒险";

        public const string CastlePeak = "堡垒之巅";

        public const string HeroAtlasBonus = "英雄图鉴奖励";

        public const string ZoneDan = "跨服段位赛";

        public const string ZoneCup = "巅峰王者";

        public const string CastleTrainCamp = "堡垒训练营";

        public const string ShareDraw = "十连分享";

        public const string GodRegion = "跨服神域";

        /// <summary>
        /// 圣物回退
        /// </summary>
        public const string HolyItemRollback = "圣物回退";

        public const string EmblemCompose = "纹章合成";

        public const string EmblemDecompose = "纹章分解";

        public const string EmblemReset = "纹章重置";

        public const string EmblemUpgrade = "纹章精炼";

        public const string EmblemSkill = "纹章技能选择";

        public const string EmblemBox = "纹章宝箱";

        /// <summary>
        /// EmblemStar and EmblemBack begin with a different word from the rest of the Emblem
        /// labels. A prefix match on the word shared by EmblemCompose and the others skips these
        /// two.
        /// </summary>
        public const string EmblemStar = "圣痕升星";

        public const string EmblemBack = "圣痕回退";

        public const string EmblemQuick = "纹章一键合成";

        public const string HomeGuard = "家园守卫";

        /// <summary>
        /// DiceMap's text begins the texts of DiceMapEvent, DiceMapCost and DiceMapEventShop.
        /// DiceMapRepair, DiceMapScoreShop, DiceMapAchieve and DiceMapDaily share only its first
        /// two characters, so a prefix match on the full DiceMap text finds four labels, not eight.
        /// </summary>
        public const string DiceMap = "骰子玩法";
        
        /// <summary>
        /// Despite the field names, DiceMapEvent's text is not a prefix of DiceMapEventShop's text,
        /// because the order of their words differs.
        /// </summary>
        public const string DiceMapEvent = "骰子玩法事件";

        public const string DiceMapCost = "骰子玩法消耗";

        public const string DiceMapRepair = "骰子修复消耗";
        
        public const string DiceMapEventShop = "骰子玩法商店事件消耗";

        public const string DiceMapScoreShop = "骰子积分商店";
        
        public const string DiceMapAchieve = "骰子成就";
        
        public const string DiceMapDaily = "骰子每日刷新";

        /// <summary>
        /// TrialTower's text begins both TrialTowerRank and TrialTowerRankAll. Those two differ in
        /// their final two characters, so neither is a prefix of the other.
        /// </summary>
        public const string TrialTower = "试炼塔";

        public const string DrawLuck = "欧气榜";

        public const string GoldPresent = "金币馈赠";

        /// <summary>
        /// 发送红包
        /// </summary>
        public const string RedPacketSend = "发送红包";
        
        /// <summary>
        /// 领取红包
        /// </summary>
        public const string RedPacketReward = "领取红包";

        public const string ThemeHero = "新英雄活动";

        public const string YummySynthesis = "美味2048";

        public const string ThemeBoss = "活动Boss";

        public const string ConvUnitDress = "转化皮肤";

        public const string WorldTree = "世界树";

        /// <summary>
        /// GloryJourney's text begins the texts of GloryJourneyCrush, GloryJourneySneak and
        /// GloryJourneyQuick, so a prefix match on it returns all four.
        /// </summary>
        public const string GloryJourney = "荣耀征途";

        public const string GloryJourneyCrush = "荣耀征途碾压";

        public const string GloryJourneySneak = "荣耀征途奇袭";

        public const string GloryJourneyQuick = "荣耀征途小助手";

        /// <summary>
        /// 装备强化
        /// </summary>
        public const string EquipStrength = "装备强化";

        /// <summary>
        /// 装备强化返还
        /// </summary>
        public const string EquipStrengthBack = "装备强化返还";

        /// <summary>
        /// 装备精炼
        /// </summary>
        public const string EquipRefine = "装备精炼";

        /// <summary>
        /// 装备升星
        /// </summary>
        public const string EquipStar = "装备升星";

        /// <summary>
        /// 装备觉醒
        /// </summary>
        public const string EquipAwake = "装备觉醒";

        public const string OnlineReward = "在线奖励";

        public const string Abyss = "深渊裂隙";

        /// <summary>
        /// ChallengeDungeon's text begins the texts of ChallengeDungeonSweep and
        /// ChallengeDungeonAssist, so a prefix match on it returns all three.
        /// </summary>
        public const string ChallengeDungeon = "挑战之境";

        public const string ChallengeDungeonSweep = "挑战之境扫荡";

        public const string ChallengeDungeonAssist = "挑战之境小助手";

        public const string DressChange = "皮肤兑换";

        /// <summary>
        /// Dress's text begins DressChange's text and ends ConvUnitDress's text, so a substring
        /// search for it matches all three.
        /// </summary>
        public const string Dress = "皮肤";

        /// <summary>
        /// This text extends LadderWeekly's text by one character, as noted there.
        /// </summary>
        public const string LadderWeeklyEx = "竞技每周奖励新";

        public const string HeroPoetry = "英雄诗篇";

        public const string ZoneLegionCup = "军团争霸";

        public const string FirstChargeBattle = "首充演习";

        public const string DiamondMonthlyCard = "钻石月卡";

        /// <summary>
        /// Holds exactly the same text as UnitDisplace, so a stored label cannot show which of the
        /// two fields produced it.
        /// </summary>
        public const string UnitReplacement  = "英雄置换";

        /// <summary>
        /// Fishing's text begins the texts of FishingBuy, FishingRodLv, FishingRodStar, FishingBait
        /// and FishingTask. FishingSell uses other wording and does not start with it.
        /// </summary>
        public const string Fishing  = "钓鱼";
        
        public const string FishingSell   = "卖鱼";

        public const string FishingBuy   = "钓鱼购买鱼饵";

        public const string FishingRodLv   = "钓鱼升级鱼竿";

        public const string FishingRodStar = "钓鱼升星鱼竿";
        
        public const string FishingBait = "钓鱼免费鱼饵";

        public const string FishingTask = "钓鱼任务";

        public const string TitleTask = "头衔任务";

        public const string TitleUpgrade = "头衔升级";

        public const string Drone = "无人机";

        public const string WildRoar = "荒野狂飙";

        public const string HolyVault = "圣物宝库";

        /// <summary>
        /// The word shared by RedPacketSend and RedPacketReward also ends LegionRedPacket and
        /// begins RedPacketRain. A substring search for that word returns four labels.
        /// </summary>
        public const string LegionRedPacket = "军团红包";

        public const string LegionBargain = "军团砍价";

        public const string Rift = "时空裂隙";

        public const string TowerCompetition = "黑潮竞逐";

        public const string LadderWorship = "竞技膜拜"; 

        /// <summary>
        /// Shares its first three characters with TrialTowerRankAll and TrialTower, so only an
        /// exact-equality match picks out this label alone.
        /// </summary>
        public const string TrialTowerRank = "试炼塔前十";

        public const string TrialTowerRankAll = "试炼塔全服";

        public const string PropSynthesis = "新道具合成";
        
        public const string LimitBox = "限制宝箱";

        public const string Emall = "离线商城";
        
        public const string RedPacketRain = "红包雨";

        public const string VipCardReward = "月卡头像框气泡";

        public const string BubbleDragon = "泡泡龙";

        /// <summary>
        /// HeroSpirit's text begins the texts of HeroSpiritReset, HeroSpiritAuto, HeroSpiritDraw
        /// and HeroSpiritSwitch, so a prefix match on it returns five labels.
        /// </summary>
        public const string HeroSpirit = "英魂";

        public const string HeroSpiritReset = "英魂重置";

        public const string HeroSpiritAuto = "英魂自动合成";

        public const string HeroSpiritDraw = "英魂招募";
        
        public const string HeroSpiritSwitch = "英魂方案切换";

        public const string GodFall = "神之陨落";

        public const string ResonanceHeroCore = "圣物共鸣核心";

        public const string Maze = "迷宫";

        public const string WelcomeBack = "回归活动";

        public const string JobTrial = "职业试炼";

        public const string JumpMapGmae = "跳一跳";

        public const string NewSpringSign = "新春签到";

        public const string OriginAltarNode = "起源圣坛节点激活";

        /// <summary>
        /// Shares everything except its last two characters with OriginAltarNode, so a prefix match
        /// on that shared part returns both labels.
        /// </summary>
        public const string OriginAltarReset = "起源圣坛节点重置";

        public const string VoidClash = "魔渊鏖战";
    }
}
