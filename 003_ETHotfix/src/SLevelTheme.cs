using System.ComponentModel;

namespace ETHotfix
{
    /// <summary>
    /// How units enter a level. Custom sits at 99, apart from the built-in layouts 0 to 8.
    /// </summary>
    public enum LevelBirthType
    {
        Random = 0,//随机进场
        // A choice: an entry with no birth type holds the default 0, the same number as Random.
        None = 0,
        Avg = 1,//均分战场
        Upper = 2,//上路战场
        Middle = 3,//中路战场
        Lower = 4,//下路战场
        Front = 5,//前排
        Snake = 6,//蛇形
        Yoke = 7,//轭形
        Rect = 8,//矩形
        Custom = 99,//自定义
    }

    /// <summary>
    /// Implicit values 0 to 4 in declaration order.
    /// </summary>
    public enum LevelBirthDirect
    {
        None,
        Left,
        Right,
        MiddleLeft,
        MiddleRight,
        DLeft,
        DUpLeft,
    }

    /// <summary>
    /// Config row for a themed present. Group and Weight drive weighted selection, and MinDraw is a
    /// draw count threshold.
    /// </summary>
    public interface IThemePresentConfig
    {
        int No { get; }
        int Group { get; }
        int Weight { get; }
        int MinDraw { get; }
    }
    /// <summary>
    /// Item and count consumed per draw.
    /// </summary>
    public interface IThemePresentDrawConfig
    {
        int DrawItem { get; }
        int DrawNum { get; }
    }

    /// <summary>
    /// Level buffs. The implicit values run MonsterFire 1 through MonsterHpPercent 9.
    /// SummonerDamageDec restarts at 51, so Mage is 52, Archer 53 and Guardian 54. LeaderDamageDec
    /// is pinned at 58, so Car, Comp and Army are 59, 60 and 61, and 55 to 57 are unused.
    /// </summary>
    public enum LevelBuffType
    {
        None,//无
        //怪物强化
        [Description("怪物强化-火焰")]
        MonsterFire,//-火焰
        [Description("怪物强化-寒冰")]
        MonsterFrozen,//-寒冰
        [Description("怪物强化-电击")]
        MonsterElectric,//-电击
        [Description("怪物强化-毒素")]
        MonsterPoison,//-毒素
        [Description("怪物强化-抗性")]
        MonsterToughness,//-抗性
        [Description("怪物强化-迅捷")]
        MonsterSpeed,//-迅捷
        [Description("怪物强化-攻坚")]
        MonsterDamage,//-攻坚
        [Description("怪物强化-热血")]
        MonsterAtkSpeed,//-热血
        [Description("怪物强化-命数")]
        MonsterHpPercent,//-命数
        //对兵种降低伤害
        [Description("伤害削弱-召唤师")]
        SummonerDamageDec = 51,//-召唤师
        [Description("伤害削弱-魔法师")]
        MageDamageDec,//-魔法师
        [Description("伤害削弱-射手")]
        ArcherDamageDec,//-射手
        [Description("伤害削弱-铁卫")]
        GuardianDamageDec,//-铁卫
        [Description("伤害削弱-辅助")]
        LeaderDamageDec = 58,//辅助
        [Description("伤害削弱-炮台")]
        CarDamageDec,//炮台
        [Description("伤害削弱-机甲")]
        CompDamageDec,//机甲
        [Description("伤害削弱-军队")]
        ArmyDamageDec,//军队
        // Past the last buff (62); BaseBattleField also uses it as the attribute group of the
        // level buffs, a number no AttributeType group takes.
        Max,
    }

    /// <summary>
    /// Base number of each level family. A level id falls in the band starting at its base; for
    /// example, RaceTower1 runs from 56000 up to 56999, just before RaceTower2 at 57000. Bands have
    /// different widths, so check the gap to the next base before adding levels.
    /// </summary>
    public enum LevelType
    {
        [Description("第几关")]
        Normal = 0,
        [Description("教程")]
        Other = 49999,  
        [Description("爬塔")]
        Tower = 50000, 
        [Description("秘境")]
        SecretMap = 55000,
        [Description("英雄种族挑战塔")]
        RaceTower1 = 56000,
        [Description("英雄种族挑战塔")]
        RaceTower2 = 57000,
        [Description("英雄种族挑战塔")]
        RaceTower3 = 58000,
        [Description("英雄种族挑战塔")]
        RaceTower4 = 59000,
        [Description("英雄种族挑战塔")]
        RaceTower5 = 60000,
        [Description("英雄种族挑战塔")]
        RaceTower6 = 61000,
        [Description("矿区大作战")]
        Lode = 70000,
        [Description("军团实战考验")]
        Challenge = 75000,
        [Description("军团实战考验")]
        ChallengeSingle = 76000,
        [Description("主线PVE")]
        ExercisePve = 80000,
        [Description("主线PVP")]
        ExercisePvp = 81000,
        [Description("荣耀之路")]
        GloryJourney = 82000,   
        [Description("矿区BOSS")]
        LodeBoss = 90000,
        [Description("铸造厂")]
        Dungeon = 91000,
        [Description("亡域堡垒")]
        Tohno = 95000,
        //钻石世界-高级钻石挑战
        [Description("钻石挑战-高级钻石挑战")]
        DiamondAdv = 100000,
        //订制献礼关卡
        [Description("王者竞技场")]
        CastlePeak = 105000,
        [Description("主题展示关卡")]
        ThemeDisplay = 110000,
        [Description("主城防守")]
        HomeGuard = 115000,
        [Description("妙妙妙骰子-PVP")]
        DicePvp=120000,
        [Description("希德塔当局")]
        TrialTowerSingle=125000,
        /// <summary>
        /// TrialTowerAll starts at 180000, which leaves a wide band after TrialTowerSingle at
        /// 125000.
        /// </summary>
        [Description("希德塔联合挑战")]
        TrialTowerAll=180000,
        [Description("阿迦莎的试炼")]
        TohnoTower = 250000,
        [Description("英雄开局—冲锋")]
        ThemeHeroPVP=260000,
        [Description("裂隙—冲锋")]
        Rift = 270000,
        [Description("诗人闯关PvE挑战")]
        HeroPoetry = 280000,
        [Description("法宝初试锋芒")]
        HolyVault = 290000,
        [Description("试炼一")]        
        JobTrial1 = 300000,
        [Description("试炼二")]
        JobTrial2 = 320000,
        [Description("试炼三")]
        JobTrial3 = 340000,
        [Description("试炼四")]
        JobTrial4 = 360000,
        /// <summary>
        /// The nine VoidClash maps are 1000 apart, from 380000 to 388000.
        /// </summary>
        [Description("4V4PVP地图1")]
        VoidClash1 = 380000,
        [Description("4V4PVP地图2")]
        VoidClash2 = 381000,
        [Description("4V4PVP地图3")]
        VoidClash3 = 382000,
        [Description("4V4PVP地图4")]
        VoidClash4 = 383000,
        [Description("4V4PVP地图5")]
        VoidClash5 = 384000,
        [Description("4V4PVP地图6")]
        VoidClash6 = 385000,
        [Description("4V4PVP地图7")]
        VoidClash7 = 386000,
        [Description("4V4PVP地图8")]
        VoidClash8 = 387000,
        [Description("4V4PVP地图9")]
        VoidClash9 = 388000,
        /// <summary>
        /// Display is the highest base, 900000.
        /// </summary>
        [Description("主题展示")]
        Display = 900000,
    }

    public enum MonsterSortType
    {
        None = 0,
        Power = 1, // 战力排序
        Random = 2, // 随机排序
    }

    public enum MagicPlace
    {
        None = 0,
        Center = 1,//敌方阵营中心
        Offset = 2,//带一个delay距离
        CastleTrans = 3,//城堡位置
        Hited = 4,//被击位置
        Land = 5,//被击位置投射地面
        ObliqueLine2X = 6,//自己斜线2列
        Position = 7,//根据config.position发射
        ShootOffset = 8,//带一个camp距离
        MapCenter = 9,//城堡位置
        Floor = 10,
        UnderCastle = 11, //城堡下方阵营
        NearFloor = 12, //离自己最近
    }

    /// <summary>
    /// Monster rank. 1 to 3 match the order of the MonsterType_* tags in ExtAttrType (100211 to
    /// 100213).
    /// </summary>
    public enum MonsterType
    {
        None = 0,
        Orchin = 1,
        Elite = 2,
        Boss = 3,
        // Choices, kept in the order the callers compare: Insect and below are not advanced
        // monsters (SkillHelper), HighMonster7 and above are high monsters (NPCondUnitType),
        // Tower and above ignore true damage (SubUnit).
        Insect = 4,
        HighMonster7 = 7,
        Tower = 8,
    }
}
