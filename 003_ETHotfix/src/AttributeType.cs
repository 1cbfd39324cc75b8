/*
 * Numeric codes that tag where an attribute contribution comes from, such as team, battle,
 * collection, pets, equipment, buffs and home defence. The constants carry no behaviour; other
 * code compares attribute sources against them. Some are declared long and some int, so comparing
 * an int code with a long value widens the int to long implicitly.
 */
namespace ETHotfix
{
    public class AttributeType
    {
        public const long Team = 1;    // 只有队伍
        public const int Collection = 11;   // 图鉴
        public const long Battle = 12;    // 只有战斗
        public const long VipLevel = 13;     // vip特权
        public const int BlessLevel = 14;    // 共鸣属性
        public const int Shape = 15;     // 魔宠属性
        public const int Appellation = 16;     // 称号属性
        public const long Kuroshio = 17;    // 黑潮属性
        public const int Zodiac = 18;    // 黑潮属性

        /// <summary>
        /// Values 19 to 49 continue the sequence from 11 to 18 without gaps. A new source needs an
        /// unused number, because two sources sharing one code could not be told apart by value.
        /// </summary>
        public const long UnitToTeam = 19;    // 英雄武力值(下限)
        public const long Abyss = 20;    // 深渊属性
        public const long CastlePeakGod = 21;    // 领地之巅诸神契约
        public const long Picture = 22;    // 英雄图鉴
        public const int RaceBonus = 23;    // 种族加成
        public const int PlayerImage = 24;    // 玩家形象
        public const long LegionBoss = 25;    // 军团Boss
        public const long PartAddtion = 26;           // 部件附加属性
        public const long EngineAddtion = 27;           // 部件附加属性
        public const long ShapeFetter = 28;           // 部件附加属性

        public const long Other = 29;       //额外参数
        public const long Unit = 30;       //角钱才人属性
        public const long TeamDress = 31;           //套装
        public const long HomeGuardTeam = 32;     // 守家默认队伍数值

        public const long TeamInit = 33;     // 角色阵容加点
        public const long RaceTower = 34;    // 种族秘境;
        public const long TrialRemains = 35;    // 试炼残章;
        public const long SecretMap = 36;    // 秘境;
        public const long BattleField = 37;    // 战地商店;
        public const long WorldTree = 38;    // 世界树;
        public const long ThroneFetter = 39;     //神座羁绊
        public const long EngineTalent = 40;    // 部件天赋;

        public const long Fishing = 41;    // 钓鱼属性
        public const long Fishs = 42;    // 鱼
        public const long FishRod = 43;    // 鱼竿
        public const long Drone = 44;    // 无人机
        public const int TitleLevel = 45;    // 段位
        public const int HeroSpirit = 46;    // 英雄之魂
        public const int CollectionStele = 47;    // 图鉴展示台
        public const int JobTrial = 48;    // 职业试炼场
        public const int OriginAltar = 49;    // 源启祭坛

        /// <summary>
        /// Skill (100) and Buff (101) sit outside the 1–49 block and below the 110–118 unit range,
        /// so neither falls inside a test bounded by UnitMinType and UnitMaxType.
        /// </summary>
        public const int Skill = 100;      // 技能
        public const int Buff = 101;      // Buff

        /// <summary>
        /// UnitMinType (110) and UnitMaxType (118) bracket UnitEquip through HolyCore (111–117). A
        /// strict range test against these two bounds takes in exactly those seven codes. A new
        /// unit-level source placed between them needs UnitMaxType moved up if the range is full.
        /// </summary>
        public const long UnitMinType = 110;           // 领地属性起始类型

        public const long UnitEquip = 111;           // 部件附加属性
        public const long HolyItem = 112;           // 圣物附加属性
        public const long Throne = 113;           // 神座属性
        public const long Dress = 114;           // 领地属性起始类型

        public const long Awaken = 115;           // 觉醒
        public const long Emblem = 116;           // 圣物附加属性
        public const long HolyCore = 117;           // 圣核附加属性

        public const long UnitMaxType = 118;           // 领地属性起始类型

        //英雄信物属性
        public const int HomeGuard = 201;           //英雄守城
        public const int HomeGuardEquip = 202;           //装备属性
        public const int HomeGuardBase = 203;           //通用属性
    }
}
