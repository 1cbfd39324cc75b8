/*
 * Defines integer codes for unlockable features and for exploration item types, and maps a few
 * exploration types to player attribute names. UnlockKind is a flat set of constants whose values
 * are fixed codes with gaps, not a dense sequence, and MaxUnlock sits above them all.
 * ExploreItemType pairs its codes with two private static tables that GetSpeedAttrib and
 * GetDoubleAttrib read by type code. The speed table stores nameof strings of PlayerAttrType
 * members, so its values are the member identifiers rather than enum numbers. Nothing in these
 * classes changes either table after static initialization.
 */
using ETModel;
using PlayerAttribute = ETModel.PlayerAttrType;

namespace ETHotfix
{
    /// <summary>
    /// 解锁类型
    /// </summary>
    public class UnlockKind
    {
        /// <summary>
        /// None is 0, the same value an unset int field or default(int) holds, so a kind that was
        /// never assigned reads as None.
        /// </summary>
        public const int None = 0;     // 无
        public const int Lode = 1;     // 征服之地
        public const int Task = 2;     // 试炼之手
        /// <summary>
        /// Values are not contiguous: 4 is skipped between Draw and Explore, and 17 to 19, 21, 29,
        /// 39, 54 and 72 are skipped later. Never renumber or fill a gap by shifting existing
        /// constants, because every comparison against these constants would then match a different
        /// feature.
        /// </summary>
        public const int Draw = 3;
        public const int Explore = 5;     // 暗藏商店
        public const int ArkLab = 6;    // 寻道实验室
        public const int Collections = 7; // 收藏馆
        public const int SevenLogin = 8;  // 欢乐签到
        public const int GoblinBox = 9;   // 哥布林宝箱
        public const int FieldShop = 10;   //战地商店
        public const int SystemRank = 11;  // 战力排行
        public const int ZoneRank = 12;   // 领地排行
        public const int RewardBoard = 13;  // 悬赏面板
        public const int CrossChat = 14;  // 跨服聊天
        public const int Rebirth = 15;    // 重生
        public const int Ladder = 16;    // 天路
        public const int Tower = 20;    // 天空擂台/试练塔
        public const int BattleSpeed = 22;   // 2倍战斗
        public const int AutoBattle = 23;   // 自动战斗
        public const int QuickUpgrade = 24;  //快捷升级
        public const int BattleHalo = 25;  //战斗镜头
        public const int QuickExplore = 26;   //快捷探索
        public const int BattleSpeed3 = 27;  // 3倍战斗
        public const int SecretMap = 28;   // 秘境
        public const int DailyBoss = 30;   // Boss挑战
        public const int Supply = 31;   // 补充征兵
        public const int Welfare = 32;    // 福利领取
        public const int Home = 33;  // 我的家园
        public const int BackBattle = 34;  // 取消战斗
        public const int AutoNext = 35;  // 自动下一关
        public const int Resonance = 36; //  圣物共鸣
        public const int HeroAtlas = 37;  // 英雄图鉴
        public const int Soul = 38;  // 英雄图鉴
        public const int Chat = 40;  // 聊天
        public const int GrowthGift = 41;  // 成长礼包
        public const int Remnant = 42;  // 信物
        public const int FirstCharge = 43;  // 首充
        public const int AutoTower = 44;  // 自动秘境
        public const int BackTower = 45;  // 取消战斗秘境
        public const int PassBonus = 46;  // 通行证
        public const int GiftPack = 47;  // 礼包
        public const int RaceDraw = 48; // 竞技场抽卡
        public const int Adventurer = 49;  // 冒险者管理
        public const int DailySign = 50;  // 每日签到
        public const int RaceTower = 51;  //种族秘境
        public const int Preview = 52;  //预览
        public const int Equip = 53;  //装备系统
        public const int Question = 55;  //猜图系统
        public const int SourceStone = 56;  //源石
        public const int Recommend = 57;  // 推荐
        public const int EquipResolve = 58;  // 装备分解
        public const int LadderJump = 59;  // 天路跳转
        public const int Wild = 60;     // 熔岩
        public const int Arena = 61;  //试炼 竞技场
        public const int Handbook = 62;  // 图鉴
        public const int MonsterAtlas = 63;  // 魔物记
        public const int Legion = 64;    // 军团
        public const int LadderHall = 65;  // 天路大结局
        public const int BattleSpeed4 = 66;  // 4倍战斗
        public const int TowerSweep = 67; //挑战塔扫荡
        public const int HeroPicture = 68; //英雄图鉴新
        public const int DrawWish = 69; //英雄抽卡
        public const int AdvanceDraw = 70; //自选寻道
        public const int Throne = 71; //自选寻道
        public const int Trial = 73;     //试炼战场
        public const int Zodiac = 74;     //星座系统
        public const int ResonanceMax = 75; //圣物共鸣满级
        public const int Rollback = 76;  //回溯
        public const int Exercise = 77;  //镜像演武
        public const int Relic = 78;  //遗物系统
        public const int PowerChip = 79;  //核能碎片
        public const int Library = 80;  //圣殿图书馆
        public const int ProvingGround = 81;  //圣殿试炼场
        public const int CastleFactory = 82;  //领地加工厂
        public const int CastleEngine = 83;  //领地引擎室
        public const int PartBulid = 84;  //部件建造
        public const int Displace = 85;  //独立机械
        public const int R_BattleSpeed4 = 86;  // 预约4倍战斗
        public const int Friend = 87;  // 好友
        public const int Tohno = 88;  // 亚托努
        public const int LegionWar = 89;  //军团战
        public const int BackRaceTower = 90;  // 取消种族秘境战斗
        public const int BagAllUse = 91;  //背包一键使用
        public const int MysticalShop = 92;  //神秘商人
        public const int DrawFeedback = 93;  //共鸣
        public const int NormalContinue = 94;  // 普通关卡一键战斗
        public const int TowerContinue = 95;  // 试炼塔一键战斗
        public const int HeroRank = 96;  // 英雄排行榜
        public const int DiamondAdventure = 97;  // 强力冒险者
        public const int CastlePeak = 98;  // 领地之巅
        public const int RaceDrawAccu = 99;  // 竞技场抽卡累计
        public const int NormalDraw = 100;  // 普通抽卡
        public const int LegionCreate = 101; //创建军团
        public const int CaptionFoundry = 102; //军衔铸造厂
        public const int ZoneDan = 103; //领地段位
        public const int CastleTrainCamp = 104;  // 训练场
        public const int LegionWars = 105; //军团战S
        public const int LegionBoss = 106; //军团Boss
        public const int FantasyAdventure = 107; //塔罗牌
        public const int HolyItem = 108; //圣物 觉醒
        public const int ZoneDanJump = 109; //领地段位跳转
        public const int CastlePeakJump = 110; //领地之巅
        public const int TohnoJump = 111; //亚托努跳转
        public const int CastleTrainCampJump = 112; //训练场跳转
        public const int LegionBossJump = 113; //军团Boss跳转
        public const int QuickQualityUp = 114; //快速进阶
        public const int Awaken = 115; //觉醒
        public const int Emblem = 116; //徽章
        public const int HomeGuard = 117; //守家
        public const int HomeGuardEndless = 118;  // 无尽他
        public const int DiceMap = 119;    // 幸运地图
        public const int TrialTower = 120;    // 基地试炼
        public const int LodeJump = 121;  // 征服之地跳转
        public const int PvPJump = 122;  // 竞技场跳转
        public const int PvEJump = 123;  // 试炼关卡跳转
        public const int DiceMapAuto = 124;    // 幸运地图自动推进
        public const int QuickDismiss = 125;  //快速分解
        public const int GoldPresent = 126;  //金币狂欢
        public const int HolyEmblem = 127; //圣物共鸣
        public const int ZoneCupDan = 128; //领地奖杯段位
        public const int UseSet = 129; //加点
        public const int WorldTree = 130; //世界树
        public const int Assistant = 131; //助理
        public const int GloryJourney = 132; //荣耀之旅
        public const int GloryJourneySweep = 133; //荣耀之旅扫荡
        public const int OnlineReward = 134; //在线奖励
        public const int Abyss = 135; //深渊
        public const int EmblemShop = 136; //徽章商店
        public const int QuickEmblem = 137; //徽章快捷
        public const int ShowRoom = 138; //图鉴展厅
        public const int ShapeGuide = 139; //魔宠引导
        public const int HeroPoetry = 140; //英雄史诗
        public const int NormalJump = 141; //简易战斗关卡跳转
        public const int LegionCup = 142; //军团赛季
        public const int HandBook2 = 143; // 图鉴
        public const int Reinforcements = 144;  // 神选驰援
        public const int PlayerCompare = 145;  // 玩家对比
        public const int Fishing = 146;  // 钓鱼
        public const int Drone = 147;  // 无人机
        public const int ChallengeDungeon = 148;  // 地下城
        public const int HandBook3 = 149;  // 图鉴3.0
        public const int HolyVault = 150;  // 圣物仓库
        public const int ChallengeDungeonJump = 151;  // 地下城
        public const int HeroPoetryJump = 152; //英雄史诗跳转
        public const int SupplyWelfare = 153; //补充征兵，支持配置
        public const int Community = 154;  // 社区
        public const int HeroSpirit = 155; //英雄之魂
        public const int ResonanceHoly = 156; // 圣物共鸣2
        public const int GodFallShop = 157; //宇宙遗物商店
        public const int CollectionStele = 158;      //图鉴展示台
        public const int Maze = 159;       //沉浸式迷宫
        public const int JobTrial = 160;  //职业试炼场
        public const int CollectionDecompose = 161;  // 收藏馆神选分解
        public const int OriginAltar = 162; //源启祭坛
        /// <summary>
        /// Artifact through Book, 163 to 172, carry no label, so their meaning rests on the names
        /// alone.
        /// </summary>
        public const int Artifact = 163;
        public const int ArtifactCrown = 164;
        public const int ArtifactAttr = 165;
        public const int GodFall = 166;
        public const int Freedom = 167;
        public const int FogWeek = 168;
        public const int Shape = 169;
        public const int SoulStone = 170;
        public const int PowerTitle = 171;
        public const int Book = 172;
        // Kinds that only UnlockHelper.HideInReview names; no feature above uses them.
        public const int UnlockSupportArcade = 173;
        public const int UnlockGuard = 174;
        public const int UnlockFairyGoldExplore = 175;
        public const int UnlockFairyFeatherExplore = 176;
        public const int UnlockWrothMission = 177;
        public const int UnlockLadderChallenge = 178;
        public const int UnlockAbyss = 179;
        public const int UnlockProvestAlter = 180;
        public const int UnlockWish = 181;
        public const int CryptBookCondition = 182;
        public const int UnlockCryptBook = 183;
        public const int UnlockMail = 184;
        public const int UnlockFriend = 185;
        public const int UnlockCastleWorship = 186;
        public const int UnlockRankMilitaryRank = 187;
        public const int UnlockReinforcement = 188;
        public const int UnlockMagicLab = 189;
        public const int UnlockLegacyStone = 190;
        public const int UnlockStarDisk = 191;
        public const int UnlockSupportZone = 192;
        public const int UnlockArtifact = 193;
        public const int UnlockTrialTower = 194;
        public const int UnlockNewYearDay = 195;
        public const int UnlockArkLab = 196;
        public const int UnlockEndless = 197;
        public const int UnlockTheaterFlag = 198;
        public const int UnlockLT13 = 199;
        public const int UnlockLC14 = 200;
        // Feature kinds numbered after the review-only ones.
        public const int DiceBalance = 201;
        public const int Diviner = 202;
        public const int Theme = 203;

        /// <summary>
        /// MaxUnlock is one past the highest kind, Theme at 203, so the range from 0 up to but not
        /// including MaxUnlock covers every code here. A new kind numbered 204 or above needs
        /// MaxUnlock raised to keep that true.
        /// </summary>
        public const int MaxUnlock = 204;
    }

    /// <summary>
    /// 背包中某一类路线信息
    /// </summary>
    public class ExploreItemType
    {
        /// <summary>
        /// As in UnlockKind, 0 means no type and matches the default of an unset int.
        /// </summary>
        public const int None = 0;
        public const int Gold = 1;
        public const int Exp = 2;
        public const int HeroExp = 3;
        public const int HeroDust = 4;
        public const int Diamond = 5;
        public const int BoxChip = 6;
        public const int Equip = 7;     //探索随机获得装备
        public const int Crystal = 8;     //探索刷响应结晶速度
        public const int UnitSteal = 9;     //探索刷初始建筑绘制速度(绘制速度)
        public const int UnitSteal2 = 10;     //探索刷远程建筑绘制速度(盗窃速度)
        public const int IronSheet = 11;     //探索刷寻道铁片速度
        public const int HeavyOil = 12;     //探索刷进阶重油速度
        public const int StarCore = 13;     //探索刷晋阶核心速度
        public const int Part = 14;     //探索随机掉落部件
        public const int Random = 15;     //探索随机获得属性
        public const int SoulStone = 16;     //探索随机英雄信物
        /// <summary>
        /// Codes skip 17 after SoulStone at 16, so ThemeIce sits at 18. Keep existing values as
        /// they are, since they are codes and not positions.
        /// </summary>
        public const int ThemeIce = 18;     //寒霜之旅
        public const int ThemeSpringOuting = 19;     //踏青之旅
        public const int RandomBoardChip = 20;
        /// <summary>
        /// The stardust types use a separate band starting at 101 instead of continuing after
        /// RandomBoardChip at 20. Of the three, only GreenStardust has an entry in the speed table
        /// below.
        /// </summary>
        public const int GreenStardust = 101;     //探索刷绿色星尘速度 
        public const int BlueStardust = 102;     //探索刷蓝色星尘速度
        public const int PurpleStardust = 103;     //探索刷紫色星尘速度

        /// <summary>
        /// Maps an exploration type code to the name of the PlayerAttrType member that holds its
        /// speed. nameof makes each value the member's identifier string, checked at compile time,
        /// so renaming a PlayerAttrType member changes the stored string along with it. Only five
        /// types have entries: Equip (7), Crystal (8), UnitSteal (9), UnitSteal2 (10) and
        /// GreenStardust (101).
        /// </summary>
        private static readonly System.Collections.Generic.Dictionary<int, string> s_SpeedAttrs = new()
        {
            { Equip , nameof(PlayerAttrType.ExploreEquipSpeed) }, 
            { GreenStardust , nameof(PlayerAttrType.ExploreGreenStardustSpeed) }, 
            { Crystal , nameof(PlayerAttrType.ExploreResponateCrystal) }, 
            { UnitSteal, nameof(PlayerAttrType.ExploreOriginalSeal) }, 
            { UnitSteal2 , nameof(PlayerAttrType.ExplorepRomotionSeal)}, 
        };

        /// <summary>
        /// Keyed by the same exploration type codes as s_SpeedAttrs and read only by
        /// GetDoubleAttrib.
        /// </summary>
        private static readonly System.Collections.Generic.Dictionary<int, string> s_DoubleAttrs = new();

        /// <summary>
        /// Example: GetSpeedAttrib(ExploreItemType.Crystal), that is 8, finds the Crystal entry and
        /// returns "ExploreResponateCrystal". A type with no entry, such as Gold (1) or
        /// BlueStardust (102), gets whatever GetValue returns for an absent key.
        /// </summary>
        public static string GetSpeedAttrib(int type)
        {
            // GetValue is not an instance method of Dictionary, so it is an extension method from
            // an imported namespace, and the result for a missing key is decided by that helper.
            return s_SpeedAttrs.GetValue(type);
        }

        /// <summary>
        /// Works like GetSpeedAttrib but reads s_DoubleAttrs, so its result for a type depends on
        /// that table's entries and on how GetValue handles an absent key.
        /// </summary>
        public static string GetDoubleAttrib(int type)
        {
            return s_DoubleAttrs.GetValue(type);
        }
    }
}
