/*
 * Codes for extra draw pools and qualities, a banded set of extended unit attributes, effect kind
 * strings, and the moments at which a skill effect can fire, each labelled through a Description
 * attribute where one is given. ExtAttrType packs its categories into number bands, so the range a
 * value falls in tells its category. The ImpactType strings equal their constant names.
 */
using System.ComponentModel;

namespace ETHotfix
{
    //爆炸系统
    /// <summary>
    /// 码农请注意 严格按照文档进行修改
    /// </summary>
    public enum ExDrawType
    {
        [Description("无奖池")]
        None = 0,
        [Description("普通池")]
        SS = 1,
        [Description("神秘池")]
        SSS = 2,
        [Description("必中计数器")]
        Dimming = 3,
        [Description("特殊池")]
        Special = 4,
        /// <summary>
        /// All (99) stands apart from the pool values 0 to 4.
        /// </summary>
        [Description("全目标计数器")]
        All = 99,
    }

    /// <summary>
    /// 码农请注意 严格按照文档进行修改 
    /// </summary>
    public enum ExQuality
    {
        [Description("无品质")]
        None = 0,
        /// <summary>
        /// SS (1) and SSS (2) have the same numbers as ExDrawType.SS and ExDrawType.SSS, so a cast
        /// between the two enums keeps them paired.
        /// </summary>
        [Description("SS")]
        SS = 1,
        [Description("SSS")]
        SSS = 2
    }

    //扩展属性类型
    public enum ExtAttrType
    {
        [Description("无")]
        None = 0,
        /// <summary>
        /// The race codes run 100001 to 100025, with 100008 unused. Dividing by 100 names the band:
        /// 100012 / 100 = 1000 for races, 100102 / 100 = 1001 for jobs, 1002 for sex and monster
        /// kinds, and on up to 1006 for attack types.
        /// </summary>
        [Description("种族.神话")]
        Race_Demigod = 100001,
        [Description("种族.人类")]
        Race_Human = 100002,
        [Description("种族.魔族")]
        Race_Demon = 100003,
        [Description("种族.精灵")]
        Race_Elf = 100004,
        [Description("种族.暗矮人")]
        Race_Darkin = 100005,
        [Description("种族.机械族")]
        Race_Machinery = 100006,
        [Description("种族.异界")]
        Race_OtherWorld = 100007,
        [Description("种族.海拉")]
        Race_Giant = 100009,
        [Description("种族.天使")]
        Race_Angel = 100010,
        [Description("种族.沙丘")]
        Race_Duster = 100011,
        [Description("种族.魔兽")]
        Race_Warcraft = 100012,
        [Description("种族.兽人")]
        Race_Orc = 100013,
        [Description("种族.哥布林")]
        Race_Goblin = 100014,
        [Description("种族.仙灵")]
        Race_Fairy = 100015,
        [Description("种族.元素")]
        Race_Element = 100016,
        [Description("种族.恶魔")]
        Race_Devil = 100017,
        [Description("种族.龙族")]
        Race_Dragon = 100018,
		[Description("种族.机械")]
        Race_Machine = 100019,
        [Description("种族.蜘蛛")]
        Race_Spider = 100020,
        [Description("种族.深渊图腾")]
        Race_AbyssTotems = 100021,
        [Description("种族.城墙")]
        Race_Wall = 100022,
        [Description("种族.随机")]
        Race_Random = 100023,
        [Description("种族.预设")]
        Race_Prefab = 100024,
        [Description("种族.道具")]
        Race_Item = 100025,

        /// <summary>
        /// Job codes run 100101 to 100106.
        /// </summary>
        [Description("职业.召唤师")]
        Job_Summoner = 100101,
        [Description("职业.魔法师")]
        Job_Mage = 100102,
        [Description("职业.射手")]
        Job_Archer = 100103,
        [Description("职业.铁卫")]
        Job_Guardian = 100104,
        [Description("职业.战士")]
        Job_Vanguard = 100105,
        [Description("职业.辅助")]
        Job_Supply = 100106,

        [Description("性别.男")]
        Sex_Male = 100201,
        [Description("性别.女")]
        Sex_Female = 100202,
        /// <summary>
        /// These equal 100210 plus the MonsterType value of the same name (Orchin 1, Elite 2, Boss
        /// 3), so 100210 + 3 = 100213 is MonsterType_Boss.
        /// </summary>
        [Description("部落类型.杂兵")]
        MonsterType_Orchin = 100211,
        [Description("部落类型.精锐")]
        MonsterType_Elite = 100212,
        [Description("部落类型.BOSS")]
        MonsterType_Boss = 100213,

        /// <summary>
        /// 100304 is unused between Type_Guard and Type_Castle.
        /// </summary>
        [Description("目标类型.怪物")]
        Type_Monster = 100301,
        [Description("目标类型.补兵")]
        Type_Charger = 100302,
        [Description("目标类型.哨兵")]
        Type_Guard = 100303,
        [Description("目标类型.城堡")]
        Type_Castle = 100305,
        [Description("目标类型.军队")]
        Type_Army = 100306,
        [Description("目标类型.单兵")]
        Type_Single = 100307,
        [Description("目标类型.炮台")]
        Type_Turret = 100308,
        [Description("目标类型.装甲")]
        Type_Armor = 100309,
        [Description("目标类型.拓展舱")]
        Type_Amplifier = 100310,
        [Description("目标类型.英雄")]
        Type_Hero = 100311,
        [Description("目标类型.军旗")]
        Type_Flag = 100312,
        [Description("目标类型.部件")]
        Type_Part = 100313,
        [Description("目标类型.军队 编成基础部队")]
        Type_ArmyBase = 100314,
        [Description("目标类型.军队 编成战车部队")]
        Type_ArmyWarc = 100315,
        [Description("目标类型.军队 编成机械部队")]
        Type_ArmyMach = 100316,
        [Description("目标类型.军队 编成炸弹部队")]
        Type_ArmyGoblin = 100317,

        [Description("攻击模式.近战")]
        AtkKind_Close = 100401,
        [Description("攻击模式.远程")]
        AtkKind_Remote = 100402,

        [Description("环境.陆地")]
        US_Land = 100501,
        [Description("环境.空中")]
        US_Air = 100502,

        [Description("攻击类型.物理")]
        UAT_Physics = 100601,
        [Description("攻击类型.魔法")]
        UAT_Magic = 100602,

        /// <summary>
        /// SP_Summon (109001) is the highest single-unit kind. MaxSingle (109999) sits above every
        /// named value up to SP_Summon and below every later one.
        /// </summary>
        [Description("召唤物.召唤物")]
        SP_Summon = 109001,

        [Description("单位种类上限")]
        MaxSingle = 109999,

        /// <summary>
        /// The floor bands step by 10000 (110000, 120000, 130000), and the column bands do the same
        /// from 160000 to 190000.
        /// </summary>
        [Description("单位特征.英雄格.一线")]
        UF_Floor1 = 110000,
        [Description("单位特征.英雄格.二线")]
        UF_Floor2 = 120000,
        [Description("单位特征.英雄格.三线")]
        UF_Floor3 = 130000,

        [Description("单位特征.英雄格.近战")]
        UC_Column1 = 160000,
        [Description("单位特征.英雄格.物魔")]
        UC_Column2 = 170000,
        [Description("单位特征.英雄格.远程")]
        UC_Column3 = 180000,
        [Description("单位特征.英雄格.通用")]
        UC_Other = 190000,

        /// <summary>
        /// The shape skins step by 1000 from 201000 to 216000; ShapeMax (217000) is the next step,
        /// one past ShapeFrozen.
        /// </summary>
        [Description("种族皮肤.战兵")]
        ShapeWarfare = 201000,
        [Description("种族皮肤.泰坦")]
        ShapeShip = 202000,
        [Description("种族皮肤.战狮")]
        ShapeLion = 203000,
        [Description("种族皮肤.战车")]
        ShapeTank = 204000,
        [Description("种族皮肤.乌托邦")]
        ShapeDream = 205000,
        [Description("种族皮肤.战象")]
        ShapeElephant = 206000,
        [Description("种族皮肤.大力鼓")]
        ShapeTooth = 207000,
        [Description("种族皮肤.灾厄")]
        ShapeDemon = 208000,
        [Description("种族皮肤.产业")]
        ShapeMachinery = 209000,
        [Description("种族皮肤.凛冬")]
        ShapeElf = 210000,
        [Description("种族皮肤.护国")]
        ShapeHuman = 211000,
        [Description("种族皮肤.钢铁")]
        ShapeDarkin = 212000,
        [Description("种族皮肤.战争")]
        ShapeViolence = 213000,
        [Description("种族皮肤.圣所")]
        ShapeSanctuary = 214000,
        [Description("种族皮肤.神圣")]
        ShapeDragon = 215000,
        [Description("种族皮肤.冰雪")]
        ShapeFrozen = 216000,

        [Description("种族皮肤.上限")]
        ShapeMax = 217000,
    }
    /// <summary>
    /// Effect kind names as string constants, each equal to its own name, so a comparison is by
    /// exact text.
    /// </summary>
    public static class ImpactType
    {
        public const string Summon = "Summon";
        public const string MagicEffect = "MagicEffect";
        public const string MagicEffectTarget = "MagicEffectTarget";
        public const string Damage = "Damage";
        public const string UnlockSkill = "UnlockSkill";
        public const string Feature = "Feature";
        public const string ShootTarget = "ShootTarget";
        public const string ResetCd = "ResetCd";
        public const string ShakeCamera = "ShakeCamera";
    }

    /// <summary>
    /// The triggers run 0 to 48 with no gaps, continue at 51 to 54, and end with StarBattle at 99;
    /// None is -1.
    /// </summary>
    public enum MethodTriggerType
    {
        [Description("主动技能")]
        Active = 0,
        [Description("单体攻击")]
        Attack = 1,
        [Description("单体击中")]
        Hit = 2,
        [Description("单体被击")]
        Hited = 3,
        [Description("濒临死亡")]
        Dying = 4,
        [Description("单体死亡")]
        Dead = 5,
        [Description("杀死目标")]
        Kill = 6,
        [Description("目标HP变化")]
        ChangeHp = 7,
        [Description("目标命数变化")]
        ChangeLife = 8,
        [Description("投射")]
        Shoot = 9,
        [Description("攻击前")]
        BeforeAttack = 10,
        [Description("死亡前")]
        BeforeDead = 11,
        [Description("暴击")]
        Crit = 12,
        [Description("护盾")]
        Shield = 13,
        [Description("技能释放")]
        SkillRelease = 14,
        [Description("复活")]
        Cure = 15,
        [Description("召唤者行动")]
        SummonerChgHp = 16,
        [Description("控制护盾受击召唤物")]
        Damage=17,
        [Description("召唤前")]
        Summon=18,
        [Description("非暴击时触发")]
        NoCrit=19,
        [Description("单体受击无论是否击杀")]
        AnyHited=20,
        [Description("物理攻击")]
        AtkPhysics=21,
        [Description("魔法攻击")]
        AtkMagic=22,
        [Description("任意受到物理")]
        AnyHitedPhysics=23,
        [Description("任意受到魔法")]
        AnyHitedMagic=24,
        [Description("近战攻击")]
        AtkClose=25,
        [Description("远程攻击")]
        AtkRemote=26,
        //魔法技能释放
        [Description("魔法技能释放击中")]
        SkillHit=27,
        [Description("添加临时受击")]
        AddShield=28,
        [Description("主动变换攻击目标时")]
        ChgAtkTarget=29,
        [Description("技能释放者")]
        SkillSelf=30,
        [Description("技能攻击者")]
        SkillTarget=31,
        [Description("添加临时受击")]
        RemoveShield=32,
        [Description("受击目标复活后自身触发 生命恢复 技能")]
        CureTarget=33,
        [Description("单位通过主技能或ARTS技能释放任意攻击后")]
        AfterSkillRelease=34,
        [Description("受到物理伤害")]
        HitedPhysics=35,
        [Description("受到魔法伤害")]
        HitedMagic=36,
        [Description("造成物理伤害")]
        DamagePhysics=37,
        [Description("造成魔法伤害")]
        DamageMagic=38,
        [Description("召唤物死亡")]
        SummonDie=39,
        [Description("主目标受到攻击")]
        MainHited=40,
        [Description("单位等待行动时(适用所有buff)")]
        Dazy=41,
        [Description("计算真实伤害")]
        CalRealDamage=42,
        [Description("计算当前buff的剩余时间")]
        CalBuffLastTime=43,
        [Description("添加buff时计算当前需要添加的剩余时间")]
        BeforeAddBuff=44,
        [Description("激活buff")]
        AfterActiveBuff=45,
        [Description("受到攻击前")]
        PreHited = 46,
        [Description("技能攻击前")]
        AtkAndSkill = 47,
        [Description("技能爆发时前")]
        BeforeMainSkill = 48,
        /// <summary>
        /// 49 and 50 have no member; EnemyDie restarts the numbering at 51.
        /// </summary>
        [Description("被击杀时")]
        EnemyDie = 51,
        [Description("守护者被打破时触发")]
        GuardianShieldRemove = 52,   
        // Choices: None below every trigger (0 is Active); Passive and Auto take the next free
        // numbers after 52.
        None = -1,
        Passive = 53,
        Auto = 54,
        /// <summary>
        /// StarBattle (99) sits alone above the 0 to 54 range.
        /// </summary>
        [Description("战星模式战斗")]
        StarBattle = 99,
    }
}
