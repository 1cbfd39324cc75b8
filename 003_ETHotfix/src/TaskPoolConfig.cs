/*
 * Task pool rows, whose Id doubles as the task type that main and fish task configs pass as Type.
 * The constants name those ids in three ranges: up to 1000 for daily counters, 1001 to 1999 for
 * cumulative totals, and 2000 upward for weekly counters. OnInitialized classifies each row as
 * daily or weekly from its Id alone. The generated part reads the description and the unlock id.
 */
using ETModel;

namespace ETHotfix
{
	public class TaskPoolConfig : IConfig
	{
		/// <summary>
		/// Ids at or below this are daily; IsDaily is computed from this bound.
		/// </summary>
		public const int MaxDailyTask = 1000;
		/// <summary>
		/// Ids at or above this are weekly. Ids strictly between the two bounds, such as the Total
		/// range, are neither daily nor weekly.
		/// </summary>
		public const int MinWeekkyTask = 2000;
		
		/// <summary>
		/// Daily counters. Each is an Id at or below MaxDailyTask, so its pool row gets IsDaily
		/// true.
		/// </summary>
		public const int DailyLogin = 1 ;// 每日登录
		public const int DailyBattle = 2; // 通关X次副本
		public const int DailyShopBuy = 3; // 商店购买X次
		public const int DailyEquipUpgrade = 4; // 装备强化X次
		public const int DailyExploreQuick = 5; // 快速完成X次冒险
		public const int DailyDraw = 6; // 召唤X次
		public const int DailyBattleLadder = 7; // 通关X次天梯
		public const int DailyExploreBonus = 9; // 冒险中触发X次奖励点
		public const int DailyHeroUpgrade = 10; // 英雄升级X次
		public const int DailyMineQuick = 11; // 快速完成X次挂机收获
		public const int DailyRewardBoardAccept = 12; // 完成X次每日悬赏
		public const int DailyAdsReward = 13; // 领取X次广告奖励
		public const int DailyShapeReinforce = 14; // 碎片强化X次
		public const int DailyTower = 15; // 进行X次爬塔
		public const int DailyMineHarvest = 16; // 手动收获X次
		public const int DailyMysticalShopRefresh = 17; // 神秘商店刷新X次
		public const int DailyFriendPointSend = 18; // 赠送X次友情点
		public const int DailyRemnant = 19; // 节点挑战X次
		public const int DailyGoldPresent = 20; // 赠送X次金币
		public const int DailyDice = 21; // 掷骰子地图行动X次
		public const int DailyZoneDan = 22; // 炼丹X次
		/// <summary>
		/// TaskFishConfig.CheckTaskBonused looks at daily record 3 only when the pool row for a
		/// task's Type is daily, as it is for ids in this block.
		/// </summary>
		public const int DailyFish = 23; // 钓鱼X次
		

		/// <summary>
		/// Cumulative totals from 1001 upward. Rows with these ids are neither daily nor weekly, so
		/// TaskPoolConfigCategory files them under history tasks.
		/// </summary>
		public const int TotalLogin = 1001; // 登录X天
		public const int TotalPass = 1002;// 通关主线X关
		public const int TotalLevel = 1003;// 君主达到X级
		public const int TotalDraw = 1004;// 召唤X次
		public const int TotalCollect = 1006;// 收集X个宝箱
		public const int TotalOrangeCollection = 1007;// 收集X件橙收藏
		/// <summary>
		/// TaskMainConfig.CondValue adds 1000 to the target for this type before comparing
		/// progress.
		/// </summary>
		public const int TotalLadderScore = 1009;// 在天梯获得X点积分
		public const int TotalLadderWin = 1010;// 在天梯击败X次玩家
		public const int TotalTowerLevel = 1011;// 爬塔达到X层
		public const int TotalHeroLevel = 1012;// 英雄升级X次
		public const int TotalHeroGain = 1013;// 通过商店获得X名英雄
		public const int TotalQualityHero = 1014;// 拥有X名X品质英雄
		public const int TotalResonateSlot = 1016;// X个阵位拥有满共鸣
		public const int TotalResonateLevel = 1017;// X共鸣全部共鸣临界突破
		public const int TotalUnlockSlot = 1018;// 解锁X个上阵位
		public const int TotalRemnant = 1019;// 通过英雄挑战达到X层
		public const int TotalHeroMaxLevel = 1020;//X个英雄达到X级
		public const int TotalRaceTower = 1021;//在竞技场里击败X名玩家
		public const int TotalLadderTimes = 1022;//进行X次天梯挑战
		public const int TotalDailyBoss = 1023;//击败X次每日Boss
		public const int TotalMineQuick = 1024;//快速完成X次挂机采集
		public const int TotalAssignTimes = 1025;// 派遣X次
		public const int TotalExploreQuick = 1026;//快速完成X次冒险
		public const int TotalDailyShopBuy = 1027;//商店购买X次（仅限常规）
		public const int TotalSecretMapValue = 1028;// 秘境地图滑块超过X（1000表示100%）
		public const int TotalHeroQuality = 1029;// 拥有X名X品质英雄
		public const int TotalEquipLevel = 1030; // 拥有X件X级装备
		public const int TotalCollectionStar = 1031;  // 收集X件X星收藏
		public const int TotalCollectionNum = 1032; // 收集X件收藏
		public const int TotalShape = 1033; // 拥有X碎片
		public const int TotalShapeReinforce = 1034; // 强化X次碎片
		public const int TotalShapeMaxReinforce = 1035;// 达到X碎片强化满级
		public const int TotalRaceDraw = 1036;// 抽取竞技场宝箱X次
		public const int TotalEquip = 1037; // 拥有X件装备
		public const int TotalMineHarvest = 1038; // 手动收获X次
		public const int TotalSecretMapOver = 1039;// 秘境探险达到X阶段
		public const int TotalPlayShopBuy = 1040;// 玩法商店兑换X次
		public const int TotalExplore = 1041;// X次探险
		public const int TotalEquipQuality = 1042; // 拥有X件X品质装备
		public const int TotalPictureNum = 1043;// 图鉴收集X个
		public const int TotalSpeak = 1044;// 聊天X次
		public const int TotalEquipUpgrade = 1045; //X装备升级X次
		public const int TotalAchieveNum = 1046; //成就达到X个
		public const int TotalChapter = 1047; //主线章节达到X
		public const int TotalMineLv = 1048; //X采集功能X级
		public const int TotalTimeDraw = 1049;//召唤包含时装英雄X次
		public const int TotalGainEquip = 1050;//通过X装备获得X件X装备
		public const int TotalZodiacLevel = 1051;//X主线X英雄升到X级
		public const int TotalZodiacEvLevel = 1052;//X推关X英雄达到X级
		public const int TotalPicJobScore = 1057;//图鉴全图鉴评分达到
		public const int TotalTrial = 1058;//通过试炼
		public const int TotalGainPartQuality = 1059;//神器获得X品质神力符文
		public const int TotalPartSyntgesis = 1060; //合成X次神器符文
		public const int TotalPowerChipLevel = 1061;//神力符文强化到X级
		public const int TotalShapeUpgradeStar = 1062;//碎片升X星
		public const int TotalLegionDonate = 1063;//军团捐赠
		public const int TotalLegionBossTimes = 1064;//军团入侵次数
		public const int TotalLegionBossLevel = 1065;//军团入侵通关
		public const int TotalLodeBossFront = 1066;//通关X章秉烛讨，秉烛讨开启
		public const int TotalLodeBossAfter = 1067;//通关X章秉烛讨，秉烛讨结束
		public const int TotalArenaRank = 1068; //竞技场排名
		public const int TotalArenaGold = 1069; //竞技场获得X金币
		public const int TotalZodiacMaxLevel = 1070;// X个主线X英雄升到X级
		public const int TotalPower = 1071; //英雄战力达到X
		public const int TotalDrawRelic = 1072; //累计召唤X次圣物祭坛（0表示任意圣物）
		public const int TotalOrangeThrone = 1073; //获得X个橙色权柄
		public const int TotalLevelThrone = 1074; //X个权柄达到X级
		public const int TotalArtisanLevel = 1075; //积木工匠达到X级
		public const int TotalOrangeShape = 1076; //达成X个橙武解锁
		public const int TotalLodeDailyBoss = 1077; //秉烛讨boss挑战X次
		public const int TotalRedThrone = 1078; //拥有X个红色权柄
		public const int TotalRedShape = 1079; //获得X个红武
		public const int TotalRedCollection = 1080; //拥有X件红色收藏
		public const int TotalShapeDraw = 1081; //累计屠魔X次
		public const int TotalEquipSynthesis = 1082; //进行X次装备分解
		public const int TotalRewardBoardTimes = 1083; // 通过悬赏派遣X次
		public const int TotalQualityEmblem1 = 1084;// X品质红徽章
		public const int TotalQualityEmblem2 = 1085;// X品质橙徽章 
		public const int TotalQualityHero1 = 1086;//获得X名X品质的英雄(武器,服饰,坐骑,翅膀,法阵,足迹)
		public const int TotalQualityHero2 = 1087;//拥有X件X品质英雄(武器,服饰,坐骑,翅膀,法阵,足迹,7种法宝随机)
		public const int TotalQualityHero3 = 1088;//累计X次X召唤(X品质英雄召唤, 1武器召唤, 2服饰召唤, 3坐骑召唤, 4翅膀召唤, 5足迹召唤, 6法阵召唤, 7法宝召唤, 8徽章召唤, 9英灵召唤, 10玩具召唤)
		/// <summary>
		/// TaskMainConfigCategory.HideInReviewType hides this type for players in review-hide mode.
		/// </summary>
		public const int TotalSpecialTenDraw = 1089;//累计11次任意召唤
		public const int TotalWorldTreeLevel = 1090;//世界树等级达到X级
		public const int TotalDailyChargeBuyTimes = 1091;//X日常特惠购买X次商品
		public const int TotalLodeCollect = 1092;//秉烛讨挂机资源X（资源类型1奖励1,资源类型2奖励2）
		public const int TotalExercisePass = 1093;//进阶试炼进行X次
		public const int TotalJoinLegion = 1094;//加入军团
		public const int TotalPartDraw = 1095;//碎片屠魔进行X次
		public const int TotalMysticalShopRefresh = 1096;// 神秘商店刷新X次
		public const int TotalCastlePeak = 1097;// 爬城堡，累计X层
		public const int TotalDiceMapRun = 1098; //掷骰子地图通行X位置
		public const int TotalDiceMapVisit = 1099; //掷骰子地图拜访X位置
		public const int TotalEngine = 1100;//百事达挑战
		public const int TotalLegionBattle = 1101;//军团灵兽战
		public const int TotalDiamondAdv = 1102;//钻石冒险挑战
		public const int TotalTrialTower = 1103;// 进阶试炼争锋X层
		public const int TotalZoneDanCount = 1104;// 进行X次仙丹试验
		public const int TotalTohnoPass = 1105;// 巴别塔通关层数
		public const int TotalCollectionLevel = 1106; // 收藏X个X练度
		public const int TotalTrain = 1107;// 试炼训练场达到X
		public const int TotalThrone = 1108;// 召唤权柄X次
		public const int TotalEquipEmblem = 1109;// 穿戴X件徽章
		public const int TotalEmblemCompose = 1110;// 合成X级徽章
		public const int TotalUnlockHoly = 1111;// 解锁X个神位
		public const int TotalHolyLevel = 1112;// X个神位X级
		public const int TotalHeroAwake = 1113;// 觉醒英雄
		public const int TotalSweep = 1114;// 扫荡X

		public const int TotalGloryJourneyPass = 1115;// 辉煌征途通关
		public const int TotalGEquipLevel = 1118;// 辉煌征途通关

		public const int TotalTrainRob = 1119;// 训练场通关
		public const int TotalGainGEquip = 1120;// 挂机获得X品质装备

		public const int TotalReinforcementsUp = 1121;// 强化碎片累计提升X次

		/// <summary>
		/// For fishing tasks using Total types such as these, TaskFishConfig.CheckTaskBonused skips
		/// daily record 3 and relies only on the role's fishing info.
		/// </summary>
		public const int TotalFishing = 1122;// 钓鱼累计X次
		public const int TotalGainFish = 1123;// 钓鱼累计获得XX数量
		public const int TotalLodeUnlock = 1124;// 秉烛讨挂机解锁X章
		public const int TotalHeroPoetryPass = 1125;// 诗海寻踪累计通过X关
		
		public const int TotalChargerLevel = 1126;// 充能装置达到X级
		public const int TotalAssignQuality = 1127;// 探索/任务派遣使用X装备
		public const int TotalTrialHeroPass = 1128;// 挑战X大队长试炼X次
		public const int TotalTrainCampGold = 1129;// 累计获得X训练资源
		public const int TotalTrainCampCoin = 1130;// 累计获得X突破道具
		public const int TotalTitleLevel = 1131;// 获得X级副城主以上称号
		

		public const int TotalFishLevel = 1132;// 钓鱼达到X级
		public const int TotalCastlePeakRegion = 1133;// 爬城堡可领取X次必得宝箱

		public const int TotalZoneDanRank = 1134; //丹蕴X层
		public const int TotalHolyVault = 1135; //神装宝库解锁X件
		public const int TotalChallengeDungeonLevel = 1136; //无尽阵地总通关进度
		public const int TotalChallengeDungeonChapter = 1137; //无尽阵地结算章节
		public const int TotalChallengeDungeonBattle = 1138; //无尽阵地挑战X次
		public const int TotalDroneMaxLevel = 1139; //X个英雄佣兵达到X级
		public const int TotalDroneMaxStar = 1140; //X个英雄佣兵达到X星
		public const int TotalMazeStorey = 1141; //通关迷宫的任意层
		public const int TotalMazeWin = 1142; //连续通关迷宫X层
		public const int TotalHeroSpiritActive = 1143; //激活英灵
		public const int TotalHeroSpiritDraw = 1144; //累计召唤X名英雄

		public const int TotalJobTraialBox = 1145;//历练X次宝箱
		public const int TotalPictureQualityNum = 1146; //收集X个图鉴英雄（0表示所有）
		
		
		/// <summary>
		/// Weekly counters, all at or above MinWeekkyTask, so their rows get IsWeekly true.
		/// TaskPoolConfigCategory still files them with history tasks because it splits on IsDaily
		/// alone.
		/// </summary>
		public const int WeeklyDraw = 2001; // 召唤英雄
		public const int WeeklySoul = 2002; // 兑换灵魂符文
		public const int WeeklyShopBuy = 2003; // 商店购买X次（仅限常规）
		public const int WeeklySign = 2004; // 领取7次每日签到
		public const int WeeklyLadderWin = 2005; // 在天梯击败X次玩家
		public const int WeeklyDailyBoss = 2006; // 击败X次每日Boss
		public const int WeeklyShapeReinforce = 2007; // 神器强化X次
		public const int WeeklyRemnant = 2008; // 通过英雄挑战达到X层
		public const int WeeklyRaceTower = 2009; // 在竞技场里击败X名玩家

		/// <summary>
		/// Also inside the weekly range, so a row with this id counts as weekly.
		/// </summary>
		public const int WeekDiamondAdventure = 2010;

		/// <summary>
		/// Both flags are derived from Id in OnInitialized, not read from a column.
		/// </summary>
		public bool IsDaily { get; protected set; }
		public bool IsWeekly { get; protected set; }
		protected override void OnInitialized()
		{
			base.OnInitialized();
			// For example, Id 23 gives IsDaily true, Id 1122 leaves both flags false, and Id 2001
			// gives IsWeekly true.
			IsDaily = Id <= MaxDailyTask;
			IsWeekly = Id >= MinWeekkyTask;
		}

        #region 自动生成部分 勿修改

        public string Desc { get { Initialize(); return m_Desc; } protected set { m_Desc = value; } }
        

        protected string m_Desc;
		/// <summary>
		/// Unlock requirement that TaskPoolConfigCategory passes to UnlockHelper.HideInReview to
		/// decide visibility in review mode.
		/// </summary>
		public int UnlockId { get { Initialize(); return m_UnlockId; } protected set { m_UnlockId = value; } }
		
		protected int m_UnlockId;



        public TaskPoolConfig()
        {
            // Pool rows carry no bonus data for the base config class.
            m_HasBonus = false;
        }

        public override bool Initialize()
        {
            // Runs once; repeated calls return false.
            if (m_Initialized) return false;

            Desc = QueryString("Desc");
			UnlockId = QueryInt("UnlockId");


            return base.Initialize();
        }
        #endregion
    }
}
