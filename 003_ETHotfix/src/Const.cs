/*
 * Holds the named constants shared by the battle code. Most are string keys, grouped by what they
 * describe: skills, units, unit attributes, teams, buffs, buff tips, battle data, check points,
 * interrupts, tips, cures and relative positions. The rest are small int code sets: placement, log
 * level, bar type, source scene, damage count, skill kind, level cache and damage-limit unit.
 * Every member is const, so the compiler copies each value into every calling site, and changing
 * one means rebuilding whatever references it. For the string keys, any string comparison sees the
 * value, not the field name.
 */
using System;

namespace ETHotfix
{
    /// <summary>
    /// Three placement codes numbered 0 to 2, from Bottom to Head, declared as plain ints rather
    /// than an enum.
    /// </summary>
    public class UnitPlaceType
    {
        public const int Bottom = 0;
        public const int Center = 1;
        public const int Head = 2;
    }

    /// <summary>
    /// Keys for per-skill settings. Every value here matches its field name exactly, so the text of
    /// the name is also the text being compared.
    /// </summary>
    public class SkillDataField
    {
        public const string Prop = "Prop";
        public const string PropGuaranteed = "PropGuaranteed";//对于5%+5%这种概率是有小概率不走1轮roll点，剑舞这个技能必须配置true
        public const string CommonProp = "CommonProp";
        /// <summary>
        /// Pairs with CommonProp the way PropGuaranteed pairs with Prop; the two pairs are four
        /// distinct strings.
        /// </summary>
        public const string CommonPropGuaranteed = "CommonPropGuaranteed";
        public const string RelativeProp = "RelativeProp";
        /// <summary>
        /// RelativeProp and RelativeProp2 differ only by the trailing 2, so confusing one for the
        /// other still compiles.
        /// </summary>
        public const string RelativeProp2 = "RelativeProp2";
        public const string SummonSkill = "SummonSkill";
        public const string TankDamage = "TankDamage";
        public const string MagicPath = "MagicPath";
        public const string SelfMagicPath = "SelfMagicPath";
        public const string TargetMagicPath = "TargetMagicPath";
        public const string NoMainEffect = "NoMainEffect";
        public const string SameSkillDec = "SameSkillDec";
        public const string CustomRelative = "CustomRelative";
        public const string CheckLowHpLimit = "CheckLowHpLimit";

        /// <summary>
        /// IsSummonSkill is a separate string from SummonSkill, CheckSummonSkill and
        /// AddSummonSkill, even though all four share the SummonSkill stem.
        /// </summary>
        public const string IsSummonSkill = "IsSummonSkill";
        public const string SubTriggerType = "SubTriggerType";
        public const string DieTrigger = "DieTrigger";
        public const string SelectDieTarget = "SelectDieTarget";

        //技能表现-------------------------------------
        public const string FirstEnd = "FirstEnd";
        /// <summary>
        /// RefSkill, RefUpdateSkill, RefAdd, NewRefSkill and NewRefSkillTrigger are five different
        /// strings despite their shared stem.
        /// </summary>
        public const string SkillSort = "SkillSort";
        public const string NewRefSkill = "NewRefSkill";
        public const string NewRefSkillTrigger = "NewRefSkillTrigger";
        public const string AddSkill = "AddSkill";
        public const string AddSummonSkill = "AddSummonSkill";
        public const string RefSkill = "RefSkill";
        public const string RefUpdateSkill = "RefUpdateSkill";
        public const string RefAdd = "RefAdd";//替换的时间早于技能执行
        public const string BuffDisposeSkill = "BuffDisposeSkill";
        public const string UnitDieSkill = "UnitDieSkill";
        // Cure  技能前面伤害为 0，无击退 Buff  ------------------------
        public const string NoRelive = "NoRelive";
        public const string SkillAtkAnimNum = "SkillAtkAnimNum";
        public const string MoveAnim = "MoveAnim";//移动动作路径，未配置则走 Unit 上配置
        public const string DieAnim = "DieAnim";//移动动作路径，未配置则走 Unit 上配置
        // PointAction  技能前面击败时触发
        public const string KillAddLink = "KillAddLink";
        public const string KillAddDamage = "KillAddDamage";

        public const string HoldAnim = "HoldAnim";//目标被主动技击中时的变更
        public const string IsMagicPrefabs = "IsMagicPrefabs";//目标被主动技击中时的变更
        public const string IsSelfPos = "IsSelfPos";//目标被主动技击中时的变更
        public const string SkillBuff = "SkillBuff";
        public const string BackBuff = "BackBuff";

        //多棒槌技能专用数据
        public const string FeatureTarget = "FeatureTarget";
        /// <summary>
        /// FeatureData goes with FeatureTarget above; FeatureType further down is a third key of
        /// the same family.
        /// </summary>
        public const string FeatureData = "FeatureData";

        /// <summary>
        /// Holds the same string, "EffectType", as BuffDataField.EffectType. The two constants
        /// compare equal and cannot appear as separate case labels in one switch.
        /// </summary>
        public const string EffectType = "EffectType";

        public const string DamageBuffs = "DamageBuffs";
        //炮台技能及硬技能伤害触发buff
        public const string ExtendDamage = "ExtendDamage";
        public const string ExtendCauseDamage = "ExtendCauseDamage";

        public const string NoWaitImpacts = "NoWaitImpacts";

        public const string AnimType = "AnimType";

        public const string IsExclusive = "IsExclusive";//互斥，所有技能施放

        public const string FeatureType = "FeatureType";

        public const string IsHighLimit = "IsHighLimit";
        /// <summary>
        /// Inside SkillDataField this field hides the BattleCheckType class of the same name. Code
        /// in this class that names BattleCheckType gets this string and must write
        /// ETHotfix.BattleCheckType to reach the class.
        /// </summary>
        public const string BattleCheckType = "BattleCheckType";
        /// <summary>
        /// Inteval is spelled this way in both the name and the value. Renaming the field is
        /// harmless, but changing the string changes what it matches.
        /// </summary>
        public const string BattleCheckInteval = "BattleCheckInteval";
        public const string BattleCheckSite = "BattleCheckSite";
        public const string CheckSummonSkill = "CheckSummonSkill";
        public const string AvailableLv = "AvailableLv";
        /// <summary>
        /// Like BattleCheckType, this field shares its name with a class in this namespace and
        /// hides that class inside SkillDataField.
        /// </summary>
        public const string InterruptType = "InterruptType";
        public const string InterruptCD = "InterruptCD";

        public const string TutorialType = "TutorialType";
        public const string IsSubSkill = "IsSubSkill";

        public const string SummonTargetDamage = "SummonTargetDamage";
        public const string BossTargetDamage = "BossTargetDamage";
        public const string IsFirstEffect = "IsFirstEffect";
        public const string WaitEffect = "WaitEffect";
        public const string RecordEffect = "RecordEffect";
        public const string BuffMonsterType = "BuffMonsterType";

        public const string DifferTarget = "DifferTarget";
        public const string OnceScatter = "OnceScatter";
        public const string FixedScatter = "FixedScatter";
        public const string NormalAtk = "NormalAtk";

        public const string HitStartOffset = "HitStartOffset";
        public const string MoveCheckW = "MoveCheckW";
        public const string MoveCheckH = "MoveCheckH";

        public const string EffectAddition = "EffectAddition";

        public const string InAbnormalDouble = "InAbnormalDouble";

        public const string SkillScope = "SkillScope";
        public const string NoFilterGuard = "NoFilterGuard";
        public const string BattleKindLimit = "BattleKindLimit";
        public const string TriggerHpLine = "TriggerHpLine";

        //订阅命令
        //1 全屏伤害 Damage为万分数、有Damage表示直接打出Damage值的伤害，没有表示按击败上次攻击源对目标造成的伤害访问打出Damage值得1/10伤害
        public const string MsgEvent = "MsgEvent";
        //2 全体加BUff，加buff保留原始属性
        //3 强制触发部分技能道具
        //4 静音部分技能道具释放为1则为单个技能，为999则为不能释放技能

        public const string ExceptSelf = "ExceptSelf";
        /// <summary>
        /// Holds the same value as BuffDataField.Upper, so the two compare equal.
        /// </summary>
        public const string Upper = "Upper";

        public const string BuffInteval = "BuffInteval";
        public const string SkillPosOffset = "SkillPosOffset";
        public const string Offset = "Offset";
        public const string CustomComb = "CustomComb";
        public const string DisableTime = "DisableTime";
        public const string IsLoopType = "IsLoopType";
        public const string DisplayUpper = "DisplayUpper";
        public const string DisplayOnce = "DisplayOnce";
        public const string ShakeCamera = "ShakeCamera";
        public const string OnceSkill = "OnceSkill";

        public const string FullTime = "FullTime";
        public const string CurePercent = "CurePercent";
        /// <summary>
        /// The value keeps the spelling "NoFloatDamge", so text spelled with "Damage" will not
        /// match it.
        /// </summary>
        public const string NoFloatDamge = "NoFloatDamge";
        public const string IncludeSelfTrigger = "IncludeSelfTrigger";
        public const string NoLog = "NoLog";
        public const string IsPvP = "IsPvP";
        /// <summary>
        /// IsPvP, IsPhysics and IsMagic are independent keys; nothing here makes IsPhysics and
        /// IsMagic exclusive of each other.
        /// </summary>
        public const string IsPhysics = "IsPhysics";
        public const string IsMagic = "IsMagic";
    //只兼容主兵
    public const string OnlyMainArmy = "OnlyMainArmy";
    public const string IsForeverCD = "IsForeverCD";
    public const string StartDelay = "StartDelay";
    }

    /// <summary>
    /// Here Drone is the text "Drone", which has no tie to the int SkillKind.Drone (7), so the two
    /// cannot be compared directly.
    /// </summary>
    public class SkillFeatureType
    {
        public const string Drone = "Drone";
    }

    public class UnitDataField
    {
        //1:近战 0:远程
        public const string Middle = "Middle";
        public const string Row = "Row";

        public const string ExistGuide = "ExistGuide";
        public const string CantSummoned = "CantSummoned";
        public const string SkillAtk = "SkillAtk";
        public const string ExploreMove = "ExploreMove";
        //使用愿望
        public const string CanWish = "CanWish";

        public const string SputColumnAI = "SputColumnAI";//插入那一列优先对策
    }

    /// <summary>
    /// Keys for per-unit attributes. The Motion_ keys form one family; InPreAttack is the only
    /// field in this class whose value differs from its name.
    /// </summary>
    public class UnitAttrField
    {
        public const string Motion_Idle = "Motion_Idle";
        public const string Motion_Move = "Motion_Move";
        public const string Motion_Attack = "Motion_Attack";
        public const string Motion_Skill = "Motion_Skill";
        public const string Motion_Die = "Motion_Die";
        /// <summary>
        /// A separate key from SkillDataField.SkillAtkAnimNum and UnitDataField.SkillAtk.
        /// </summary>
        public const string Motion_SkillAtkNum = "Motion_SkillAtkNum";
        public const string Motion_Appear = "Motion_Appear";
        public const string Motion_AppearX = "Motion_AppearX";//增加特效部分，用于野怪使用刷怪出场动作XX
        public const string Motion_CustomFall = "Motion_CustomFall";
        /// <summary>
        /// Unlike its neighbours, this value ends in an underscore, and the underscore is part of
        /// the string.
        /// </summary>
        public const string CastleBroken_ = "CastleBroken_";
        public const string HitEffectCount = "HitEffectCount";
        public const string HitCritCount = "HitCritCount";

        public const string ControlValue = "ControlValue";
        public const string ExtAtkCount = "ExtAtkCount";
        public const string BattleRecordPos = "BattleRecordPos";
        public const string OnceAtkSkill = "OnceAtkSkill";
        /// <summary>
        /// The name and value differ: the text is "InAttack", so data that uses "InPreAttack" as
        /// text will not match this key.
        /// </summary>
        public const string InPreAttack = "InAttack";

        public const string FightMana = "FightMana";
        /// <summary>
        /// Uses the same Inteval spelling as BattleCheckInteval and the buff keys TriggerInteval
        /// and Inteval.
        /// </summary>
        public const string StealShieldInteval = "StealShieldInteval";
        public const string TriggerSkillAdd = "TriggerSkillAdd";
        public const string AllSite = "AllSite";
        // Birth x 用于某些召唤物的位置问题， Idx: 0 - 10
        public const string BirthX = "BirthX"; // 出生 坐标
        public const string BirthOffsetX = "BirthOffsetX"; // 出生 坐标
        public const string BindId = "BindId";//兵种的绑定计算兵种
        public const string TempSkillBindId = "TempSkillBindId";//兵种的绑定计算兵种
        public const string SkillBindId = "SkillBindId";//技能的绑定计算公式
        public const string InterruptId = "InterruptId";//兵种的绑定计算兵种
        public const string InterruptValue = "InterruptValue";//兵种的绑定计算兵种
        public const string InterruptCostValue = "InterruptCostValue";//兵种的绑定计算兵种

        public const string EffectDisplayId = "EffectDisplayId";//特效美术助手替换后的价干扰
        public const string RelivePos = "RelivePos";//不同位置使用不同的持续时间

        public const string NoShowLife = "NoShowLife";//不显示血量
        public const string DieBody = "DieBody";//设置尸体复制的SpriteRender

        public const string NoShieldEffect = "NoShieldEffect";//播放护盾不渴望特效

        public const string LimitFloor = "LimitFloor";//限制加入楼层

        public const string BossMockCD = "BossMockCD";//防止佛性，计数用到了

        public const string ArmyBindRace = "ArmyBindRace";//兵种绑定合体的技能ID

        public const string DeadDisplay = "DeadDisplay";//兵种Pin消失的时候播放对应行为左    Back右  Out直接消失不管位置
        public const string SummonType = "SummonType";//召唤类型，只对召唤兵生效
        public const string CantMutiny = "CantMutiny";//召唤不可叛变

        public const string LimitDraw = "LimitDraw"; //禁止死亡后的拉扯行为,现阶段用于守卫Boss

        public const string NoRecordDamage = "NoRecordDamage"; //魔王没有记录伤害

        //单位的免伤
        public const string RealDamage = "RealDamage";
        public const string RealDamageType = "RealDamageType";
        public const string BuffLastTime = "BuffLastTime"; // buff 持续时间
        public const string FromBuffId = "FromBuffId"; // 来自哪个buff
        public const string CheckBuff = "CheckBuff"; // 检测buff 是否存在
        public const string RemoveUnit = "RemoveUnit"; // 立即夸克不走退场流程
        public const string IsChange = "IsChange";
        public const string LootTime = "LootTime";
        /// <summary>
        /// Holds the same value, "IsUp", as BuffDataField.IsUp; each class declares its own copy.
        /// </summary>
        public const string IsUp = "IsUp"; // 减伤生效时是否叠加
        public const string NoLifeHp = "NoLifeHp"; // 没有血条
        /// <summary>
        /// There are five role-specific HomeGuard...AtkUp keys plus HomeGuardMaxAtkUp. Each is its
        /// own string, so adding another role means adding a new constant.
        /// </summary>
        public const string HomeGuardMageAtkUp = "HomeGuardMageAtkUp";
        public const string HomeGuardArcherAtkUp = "HomeGuardArcherAtkUp";
        public const string HomeGuardSummonerAtkUp = "HomeGuardSummonerAtkUp";
        public const string HomeGuardVanguardAtkUp = "HomeGuardVanguardAtkUp";
        public const string HomeGuardGuardianAtkUp = "HomeGuardGuardianAtkUp";
        public const string HomeGuardMaxAtkUp = "HomeGuardMaxAtkUp";
        public const string HomeGuardHoly = "HomeGuardHoly";
        public const string HomeGuardHolyLevel = "HomeGuardHolyLevel";


    public const string PartNewIcon = "PartNewIcon"; //换装时候换图标

    public const string IsReinforcements = "IsReinforcements";//是否无增援部队出场

        //抽取不选中
        public const string InitCantSelect = "InitCantSelect";
        public const string CantRelive = "CantRelive"; // 禁止复活
        public const string NoReReinforcements = "NoReReinforcements";//免疫光环出生部队
    }


    /// <summary>
    /// Team-level keys; SameUnitList is the only member.
    /// </summary>
    public class TeamAttrField
    {
        public const string SameUnitList = "SameUnitList";
    }

    /// <summary>
    /// Keys for buff configuration and state. Every value matches its field name. EffectType, Upper
    /// and IsUp also exist in other classes with equal values.
    /// </summary>
    public class BuffDataField
    {
        public const string Id = "Id";

        // buff_son  参数ID
        public const string SonId = "SonId";

        // buff_ref 碰到ID
        public const string SonRefId = "SonRefId";

        // buff_random 参数ID
        public const string RandomId = "RandomId";

        // 效果源自技能还是科技，调试，技能还是科技
        public const string FromEffect = "FromEffect";

        public const string Tip = "Tip";

        /// <summary>
        /// Tip, TipArgs and TipTime share a prefix but are distinct strings; the tip value names
        /// are a separate set in BuffTipType.
        /// </summary>
        public const string TipArgs = "TipArgs";

        public const string TipTime = "TipTime";
        //是否显示
        //主要用于一些Buff 数值修改
        public const string AddShowTip = "AddShowTip";
        /// <summary>
        /// Count, IsCount and IsUseCount are three different strings; IsCount and IsUseCount differ
        /// only by "Use".
        /// </summary>
        public const string Count = "Count";
        // 是否是数值BUFF(数值对战场的影响一次性生效)
        public const string IsValue = "IsValue";

        // 当遇到AddRefCountBuff 时，通用BUff ,内部是否计算叠加
        public const string RefCountEffect = "RefCountEffect";

        public const string SkinEffects = "SkinEffects";

        public const string IsCount = "IsCount";

        public const string IsUseCount = "IsUseCount";

        // 战斗新功能
        public const string IsFromUnit = "IsFromUnit";

        public const string KillSkill = "KillSkill";
        public const string SkillId = "SkillId";
        /// <summary>
        /// Keeps the Inteval spelling; the Inteval key further down is another, separate string.
        /// </summary>
        public const string TriggerInteval = "TriggerInteval";
        public const string NeedRace = "NeedRace";

        // 通用，需要满足几次计算型攻击后触发buff,如果有NeedBuffType 需要叠加了buff以后的计算型攻击
        public const string NeedAtkNum = "NeedAtkNum";

        /// <summary>
        /// NeedBuffType, TargetNeedBuffType and NeedNoBuffType are distinct keys; the comment on
        /// NeedAtkNum refers to the first of them.
        /// </summary>
        public const string NeedBuffType = "NeedBuffType";

        public const string TargetNeedBuffType = "TargetNeedBuffType";

        public const string NeedNoBuffType = "NeedNoBuffType";

        public const string NoRefreshTime = "NoRefreshTime";

        /// <summary>
        /// LowHpLine and HighHpLine are separate keys; nothing in this class orders one below the
        /// other.
        /// </summary>
        public const string LowHpLine = "LowHpLine";

        public const string HighHpLine = "HighHpLine";

        public const string DamageLimit = "DamageLimit";

        public const string TriggerHps = "TriggerHps";
        // 他人引发我方士兵，属性叠加，量变引起质变，质变时是否叠加
        public const string AccumulateCount = "AccumulateCount";

        //TriggerDisable_星域吸取_5%幻能
        public const string StartDisable = "StartDisable";

        //是否按照攻击时计算的暴击伤害
        public const string IsCritDamagePercent = "IsCritDamagePercent";
        //暴击：一定满足后增加大量的攻击 
        public const string IsAttackPercent = "IsAttackPercent";



        // 子 buff
        public const string Buff = "Buff";

        // 特殊buff，配置多长时间
        public const string Time = "Time";

        //特殊buff，配置多长时间触发一次
        public const string Inteval = "Inteval";

        // LastTime
        public const string CustomDisplay = "CustomDisplay";

        /// <summary>
        /// Extends CustomDisplay above; the two are independent strings.
        /// </summary>
        public const string CustomDisplayImage = "CustomDisplayImage";

        //不良状态Buff,互斥用，需额外生成一份数据，其他盾加免疫状态，无法添加不良状态Buff
        public const string CustomPublish = "CustomPublish";
        /// <summary>
        /// CustomPublishEvery and CustomPublishOnce sit beside CustomPublish as two further keys.
        /// </summary>
        public const string CustomPublishEvery = "CustomPublishEvery";
        public const string CustomPublishOnce = "CustomPublishOnce";

        // 生效属性ID
        public const string AttrBuffType = "AttrBuffType";

        //生效效果吗
        public const string EffectType = "EffectType";

        // 排除触发时伤害
        public const string ExceptTrigger = "ExceptTrigger";


        //上升 上升量 最大上升量
        public const string Upper = "Upper";
        // 积蓄上升上限
        public const string AccumulateAtkLimit = "AccumulateAtkLimit";
        // participanteAtk 
        public const string EndAccumulateDamage2Cure = "EndAccumulateDamage2Cure";
        //绑定的被移除子BUff
        public const string BindDispose = "BindDispose";
        //强制移除的BUff
        public const string DisposeList = "DisposeList";
        //是否禁止自动extend
        public const string NoAutoDispose = "NoAutoDispose";
        //自动移除计数
        public const string AutoDisposeCount = "AutoDisposeCount";
        //是否拓展BUff的效果，Extend则继续累计时间，不然按配置的时间去清除
        public const string HandleExtend = "HandleExtend";
        //积蓄Buff需要累计的倍数
        public const string AccumulateMultiValue = "AccumulateMultiValue";

        public const string NoPrint = "NoPrint";

        // 真实buff Id ,目前用于刚被添加了叠加Buff 显示载入
        public const string RealField = "RealField";

        public const string DeepDamage = "DeepDamage";

        public const string DeepDamageValue = "DeepDamageValue";

        /// <summary>
        /// Eight Custom keys follow. CustomTarget and CustomTargetId, and the four CustomSkill
        /// keys, differ only in their suffixes, so pick the key by its exact text.
        /// </summary>
        public const string CustomTarget = "CustomTarget";
        public const string CustomTargetId = "CustomTargetId";
        public const string CustomSkillPos = "CustomSkillPos";
        public const string CustomSkillTarget = "CustomSkillTarget";
        public const string CustomSkillArgs = "CustomSkillArgs";
        public const string CustomSkillAdd = "CustomSkillAdd";
        public const string CustomCheckMethod = "CustomCheckMethod";
        public const string CustomMethod = "CustomMethod";

        public const string ExisCustomOther = "ExisCustomOther"; // 当遇到Unit 上有其他buff 时移除

        public const string CustomCheckBuffType = "CustomCheckBuffType"; // 移除特殊条件影响

        public const string CustomFeature = "CustomFeature";
        public const string IsAbnormal = "IsAbnormal";

        public const string UnitType = "UnitType";
        //首次buff是否发生作用
        public const string StartActive = "StartActive";
        //移除时间
        public const string AutoDiscardTime = "AutoDiscardTime";

        public const string RefAttrType = "RefAttrType";

        //监控来源，改变arg
        public const string IsBindFrom = "IsBindFrom";


        // 包含Armor 
        public const string ContainArmor = "ContainArmor";

        // 只生效一次 子buff只会作用一次
        public const string OnlyOnce = "OnlyOnce";

        // 是否比较参数
        public const string IsUp = "IsUp";

        // 自定义计算Buff数量
        public const string CustomCount = "CustomCount";

        // 当移除时添加BUff
        public const string DisposeAddChildBuff = "DisposeAddChildBuff";

        // 当生效数量改变时，强制刷新 进度条
        public const string FullRefCountBuff = "FullRefCountBuff";

        public const string ContainDead = "ContainDead";

        public const string ForeverBuff = "ForeverBuff";

        // 添加不死状态
        public const string NoDead = "NoDead";

        public const string LastCheckMagic = "LastCheckMagic";

        public const string IsCustomMagic = "IsCustomMagic";

        public const string BuffFloat = "BuffFloat";

        public const string UnitList = "UnitList";

        // 转发BUff 的ID
        public const string AutoBuffId = "AutoBuffId";

        // 是否使用伤害占位计算
        public const string UseDamage = "UseDamage";

        public const string DieSourceId = "DieSourceId";

        // 限制对Boss单位无效
        public const string LimitBoss = "LimitBoss";

        public const string CustomBullet = "CustomBullet";

        // 首次时间-1不等待后续等待
        public const string FirstWait = "FirstWait";

        public const string DamageCalType = "DamageCalType";

        public const string CustomId = "CustomId";

        public const string IsRecordTrigger = "IsRecordTrigger";
    }

    /// <summary>
    /// Names for the values shown in buff tips. Value, TotalValue and LastIntTotalValue are
    /// separate strings, and so are Damage and DamagePercent.
    /// </summary>
    public class BuffTipType
    {
        public const string Prob = "Prob";
        public const string Area = "Area";
        public const string DamagePercent = "DamagePercent";
        public const string Value = "Value";
        public const string LastTime = "LastTime";
        public const string CheckTime = "CheckTime";
        public const string DelayTime = "DelayTime";
        public const string TotalValue = "TotalValue";
        public const string Damage = "Damage";
        public const string LastIntTotalValue = "LastIntTotalValue";
    }


    /// <summary>
    /// Keys for battle-wide data. Two values differ from their field names: ThemeID holds "Theme"
    /// and TestKey holds "IsTest".
    /// </summary>
    public class BattleDataField
    {
        public const string OriginData = "OriginData";
        // 发起方当前拥有技能
        public const string SkillActive = "SkillActive";
        public const string HeroJar = "HeroJar";

        // 是否推荐居中
        public const string IsRecommend = "IsRecommend";

        // 是否有无限战斗
        public const string IsContinueBattle = "IsContinueBattle";

        //  New 当前是否有再战标记
        public const string IsContinueBattleEx = "IsContinueBattleEx";

        //  2023.02.08 开启多段战斗的方式
        public const string IsMultipleContinueBattle = "IsMultipleContinueBattle";

        public const string ContinueData = "ContinueData";
        public const string EnemyBirthPoint = "EnemyBirthPoint";
        public const string BossUnit = "BossUnit";
        public const string CustomAppearTime = "CustomAppearTime";
        public const string Totem = "Totem";
        /// <summary>
        /// BossID and BossUnit are separate keys; BossLevel further down is a third.
        /// </summary>
        public const string BossID = "BossID";

        /// <summary>
        /// The value is "Theme", not "ThemeID", while ThemePoolID on the next line keeps its full
        /// name as its value.
        /// </summary>
        public const string ThemeID = "Theme";
        public const string ThemePoolID = "ThemePoolID";
        public const string InSummonNum = "InSummonNum";
        public const string DailyBossUIItem = "DailyBossUIItem";

        public const string PreloadDone = "PreloadDone";

        /// <summary>
        /// UIHoldItem, HoldTime and HoldStartTime form one group; HoldProgressDamage below shares
        /// the Hold stem.
        /// </summary>
        public const string UIHoldItem = "UIHoldItem";
        public const string HoldTime = "HoldTime";
        public const string HoldStartTime = "HoldStartTime";

        // Boss 重击伤害 
        public const string HoldProgressDamage = "HoldProgressDamage";

        // ========================= 不战而屈人之兵 减益百分比 =================
        // HOMO 国服没有这个后续优化应该不会用 考虑科技
        public const string WeakenPercent = "WeakenPercent";

        // 治疗技能缓存
        public const string CureSkillList = "CureSkillList";
        //收到退出命令时，准备退出，不需要再进入战斗了
        public const string ReadyExit = "ReadyExit";
        //不需要记录其他子视图
        public const string RecordClose = "RecordClose";
        //其他测试复刻的时候用，如果有Test Key 则不会修改排行榜

        public const string TestKey = "IsTest";
        /// <summary>
        /// IsDebug and IsReplay are separate keys from TestKey, whose value is "IsTest".
        /// </summary>
        public const string IsDebug = "IsDebug";
        public const string IsReplay = "IsReplay";
        public const string TestResult = "TestResult";

        // 正常战斗还是战报
        public const string FromScene = "FromScene";

        // 战斗胜利/失败
        public const string FromResult = "FromResult";

        public const string FromStat = "FromStat";

        public const string FromLogIndex = "FromLogIndex";

        public const string FromLogData = "FromLogData";

        // 实战战斗会有缓存Id 需要上报,传参
        public const string FromData = "FromData";

        // 只有地图战斗有额外奖励,奖励处理使用回调
        public const string FromBonus = "FromBonus";

        public const string FromNewRecord = "FromNewRecord";

        /// <summary>
        /// InSpeedUp and InSpeedUpEx are distinct keys; the Ex suffix matches the one on
        /// IsContinueBattleEx.
        /// </summary>
        public const string InSpeedUp = "InSpeedUp";
        //   New
        public const string InSpeedUpEx = "InSpeedUpEx";

        /// <summary>
        /// The UIView keys cover Scale, Parent, ReadyAction, EndAction and EndTask, each as its own
        /// string.
        /// </summary>
        public const string UIViewScale = "UIViewScale";
        public const string UIViewParent = "UIViewParent";
        public const string UIViewReadyAction = "UIViewReadyAction";
        public const string UIViewEndAction = "UIViewEndAction";
        public const string UIViewEndTask = "UIViewEndTask";
        public const string NoMove = "NoMove";
        public const string NoAppear = "NoAppear";
        public const string ArenaId = "ArenaId";
        public const string OpposeResult = "OpposeResult";

        public const string LadderInfo = "LadderInfo";
        public const string LadderRecord = "LadderRecord";

        public const string Difficulty = "Difficulty";

        // currently destroyable skills.
        public const string HeroCD = "HeroCD";
        /// <summary>
        /// HeroCD and HeroCDTime are separate keys.
        /// </summary>
        public const string HeroCDTime = "HeroCDTime";

        public const string LegionBuff = "LegionBuff";

        public const string DonateBuff = "DonateBuff";

        // 失败教导
        public const string BeforeFailTutorial = "BeforeFailTutorial";

        //是否是经典战斗
        public const string KuroshioRank = "KuroshioRank";
        public const string RallyMatch = "RallyMatch";
        public const string CastlePeak = "CastlePeak";
        public const string CastlePeakRegion = "CastlePeakRegion";
        public const string CastlePeakScore = "CastlePeakScore";
        public const string ZoneDan = "ZoneDan";
        public const string CastleTrainCamp = "CastleTrainCamp";
        public const string ZoneDanRank = "ZoneDanRank";
        //神界对战
        public const string GodRegion = "GodRegion";
        public const string GodRegionBattleRank = "GodRegionBattleRank";
        public const string GodRegionBattleEnemy = "GodRegionBattleEnemy";
        public const string GodRegionBattleMyRank = "GodRegionBattleMyRank"; //设置玩家的排名
        public const string GodFall = "GodFall"; //设置玩家的排名


        //主技能徽章
        public const string MainSkillEffectEmblem = "MainSkillEffectEmblem";

        //关于进入战场前，对于queue兵种一系列的预处理
        public const string teamcache = "teamcache";
        /// <summary>
        /// eteamcache, teamcacheEnd and eteamcacheEnd complete the set started by teamcache. All
        /// four are lower case in name and value, and ordinal comparison is case-sensitive, so
        /// "TeamCache" would not match.
        /// </summary>
        public const string eteamcache = "eteamcache";
        public const string teamcacheEnd = "teamcacheEnd";
        public const string eteamcacheEnd = "eteamcacheEnd";

        // 精英掠夺的数据
        public const string PvpEnmeyWave = "PvpEnmeyWave";
        /// <summary>
        /// PvpMyWave and PvpMyMaxWave pair with PvpEnmeyWave above, whose value keeps the "Enmey"
        /// spelling.
        /// </summary>
        public const string PvpMyWave = "PvpMyWave";
        public const string PvpMyMaxWave = "PvpMyMaxWave";

        public const string TrialTowerChangeTeam = "TrialTowerChangeTeam";

        public const string TrialTowerCheckData = "TrialTowerCheckData";

        // 记录是否移动
        public const string PlayerMove = "PlayerMove";
        /// <summary>
        /// EnemyMove mirrors PlayerMove.
        /// </summary>
        public const string EnemyMove = "EnemyMove";

        public const string ShapeSkillRecord = "ShapeSkillRecord";

        public const string DelayRelive = "DelayRelive";

        //超过最大召唤数量
        public const string AllMaxCount = "AllMaxCount";

        public const string ThemeDisplayDress = "ThemeDisplayDress";
        public const string ThemeDisplayUnit = "ThemeDisplayUnit";

        // 区域杯战斗开始角色哪个状态，Attack, Defence
        public const string ZoneCupBackType = "ZoneCupBackType";
        public const string ZoneCupIsLook = "ZoneCupIsLook";

        // 添加投票索引和投票数量
        public const string ZoneCupVoteIndex = "ZoneCupVoteIndex";
        public const string ZoneCupVoteNum = "ZoneCupVoteNum";

        // 显示玩家选择的角色
        public const string ZoneCupVoteRole1 = "ZoneCupVoteRole1";
        /// <summary>
        /// ZoneCupVoteRole1 and ZoneCupVoteRole2 differ only by their trailing digit.
        /// </summary>
        public const string ZoneCupVoteRole2 = "ZoneCupVoteRole2";

        // 哈希排除等级
        public const string ShowUnitLevel = "ShowUnitLevel";

        // 塔里面是否出现Boss
        public const string NoBossComming = "NoBossComming";

        // 玩家Boss 选择的难度,从0 开始
        public const string BossLevel = "BossLevel";

        // 儿童玩法加成功能
        public const string BurdensBit = "BurdensBit";

        /// <summary>
        /// BurdensScore goes with BurdensBit above.
        /// </summary>
        public const string BurdensScore = "BurdensScore";

        public const string TheMaxDamage = "TheMaxDamage";

        // 种族加成的关系
        public const string NoRaceBonus = "NoRaceBonus";

        //快闪事件步骤记录
        public const string Step = "Step";
    }

    /// <summary>
    /// Log levels numbered 0 to 3 from None to Error, with Empty set apart at 99. A numeric test
    /// such as level &gt;= Error also matches Empty.
    /// </summary>
    public class BattleLog
    {
        public const int None = 0;
        public const int Info = 1;
        public const int Warning = 2;
        public const int Error = 3;
        public const int Empty = 99; //空日志，用于绘制日志之间的空隔
    }

    /// <summary>
    /// Codes 0 to 3. ControlValue and FightMana here are ints, not the UnitAttrField strings of the
    /// same names.
    /// </summary>
    public class OtherBarType
    {
        public const int None = 0;
        public const int Anger = 1;
        public const int ControlValue = 2;
        public const int FightMana = 3;
    }

    /// <summary>
    /// Codes 0 to 2; None at 0 is also the value an int field holds before it is assigned.
    /// </summary>
    public class BattleFromScene
    {
        public const int None = 0;
        public const int BattleRecord = 1;
        public const int Ladder = 2;
    }

    // 伤害统计 DamageCount Type
    public class DamageCountType
    {
        /// <summary>
        /// DamageCountType codes run without gaps from 0 to 2.
        /// </summary>
        public const int Damage = 0;
        public const int Suffer = 1;
        public const int Cure = 2;
    }

    // Skill Kind
    public class SkillKind
    {
        /// <summary>
        /// None is 0, the default of an int. The kinds run without gaps from 1 to 9, then jump to
        /// 50–52 and 99, so code that counts upward through kinds has to skip the gaps.
        /// </summary>
        public const int None = 0;
        public const int Shape = 1;//形态
        public const int Collect = 2;//突变
        public const int Throne = 3;//神座
        public const int Emblem = 4;//徽章
        public const int Zodiac = 5;
        public const int DivineEquip = 6;
        public const int Drone = 7;
        public const int MainSkill = 8;  // 主技 
        public const int SubSkill = 9;  //辅助技

        public const int Other = 50;
        public const int Survive = 51;
        public const int Atk = 52;

        /// <summary>
        /// GM at 99 has the same int value as BattleLog.Empty; they belong to different sets and
        /// are equal only as numbers.
        /// </summary>
        public const int GM = 99;

    }

    /// <summary>
    /// String names for battle check points, each equal to its field name. Some share a prefix,
    /// such as Check_Hit and Check_Hited or AfterSummon and AfterSummonData, so only whole-string
    /// comparison keeps them apart.
    /// </summary>
    public class BattleCheckType
    {

        //准备战斗开始
        public const string ReadyBattle = "ReadyBattle";
        // 准备开始战斗，到达 0 帧时，触发 策略 TriggerReady 方法
        public const string StartBattle = "StartBattle";
        // 战斗开始了 50 帧后，触发 策略 TriggerStart 方法
        public const string AfterStartBattle = "AfterStartBattle";

        //添加技能了,不止策略之后会调用该方法,客户端前端会检测触发一些事情，以前是战斗开始15+1，现在根据不同弹力技能判断时间
        public const string AfterAddSkill = "AfterAddSkill";

        //技能还未释放
        public const string BeforeReleaseSkill = "BeforeReleaseSkill";

        // 触发策略 TriggerReleaseSkill 方法 ( 触发 TriggerReleaseSkillNormal ,TriggerReleaseSkillUlti 方法 )
        public const string OnReleaseSkill = "OnReleaseSkill";

        //OnReleaseSkill之后
        public const string AfterReleaseSkill = "AfterReleaseSkill";

        //举行技能释放后
        public const string OnReleaseShapeSkill = "OnReleaseShapeSkill";

        /// <summary>
        /// "AfterSummonData" begins with "AfterSummon", so a prefix or contains test for
        /// AfterSummon matches both values.
        /// </summary>
        public const string AfterSummonData = "AfterSummonData";

        public const string AfterSummon = "AfterSummon";

        // 暴击表现部分
        public const string Crit = "Crit";

        // 属性攻击后，但是后续还没计算
        public const string AttrHited = "AttrHited";

        // 技能攻击后，且伤害没计算
        public const string SkillHited = "SkillHited";

        public const string BeforeHeroHurt = "BeforeHeroHurt";

        // 我方使用某主动技能后(只触发一次)
        public const string SkilledTarget = "SkilledTarget";

        public const string UpdateTotalHp = "UpdateTotalHp";

        public const string AfterMutiny = "AfterMutiny";

        public const string ReflexCurtain = "ReflexCurtain";

        // 攻击结束后检测事件 ==

        // 只检测普通攻击
        public const string Check_Hit = "Check_Hit";

        // 检测造成了自身被普攻
        public const string Check_Hited = "Check_Hited";

        // 检查伤害后检测被任意技能攻击 ==

        // 检测造成了自身被技能攻击
        public const string Check_AnySkillHited = "Check_AnySkillHited";

        // 检测造成了自身被攻击
        public const string Check_AnyHited = "Check_AnyHited";

        // 伤害结算后
        public const string Check_Damage = "Check_Damage";

        // 炮车击杀部队
        public const string Check_Kill = "Check_Kill";

        /// <summary>
        /// Check_Bleeding, Check_PreHeroSkillHited and Check_AllControl close the Check_ group.
        /// </summary>
        public const string Check_Bleeding = "Check_Bleeding";

        public const string Check_PreHeroSkillHited = "Check_PreHeroSkillHited";

        public const string Check_AllControl = "Check_AllControl";
    }

    // 打断表现
    public class InterruptType
    {
        /// <summary>
        /// Interrupt kinds. Inside SkillDataField, the field SkillDataField.InterruptType hides
        /// this class's name.
        /// </summary>
        public const string FrozenSkill = "FrozenSkill";
        public const string LimitControled = "LimitControled";

        public const string MaxHpDamage = "MaxHpDamage";
    }

    /// <summary>
    /// 战场上部分用的文本类型,传参，通过对象去取文本
    /// </summary>
    public class BattleTipType
    {
        /// <summary>
        /// "CommonTip" and "CommonShieldTip" share the Common prefix and the Tip suffix, so only
        /// exact comparison separates them.
        /// </summary>
        public const string CommonTip = "CommonTip";
        public const string CommonShieldTip = "CommonShieldTip";
        /// <summary>
        /// 怪物主动技能
        /// </summary>
        public const string BossMainSkill = "BossMainSkill";
    }

    /// <summary>
    /// 治疗方法大类
    /// </summary>
    public class CureType
    {
        public const string None = "None";//隐藏属性治疗
        public const string Skill = "Skill";//技能治疗
        public const string Steal = "Steal";//偷取Cure 未使用
        public const string Loot = "Loot";//掠夺偷取
        public const string Custom = "Custom";//自定义治疗 未使用
    }

    /// <summary>
    /// Relative position kinds. Several pairs share a stem: Neighbor and ColNeighbor, Floor and
    /// FloorUnit, and the Front and Rear keys with their Near and All forms. Match whole values.
    /// </summary>
    public class RelativeGuardType
    {
        //周围
        public const string Around = "Around";
        //十字
        public const string Cross = "Cross";
        //相邻位置
        public const string Neighbor = "Neighbor";

        public const string ColNeighbor = "ColNeighbor";

        public const string Floor = "Floor";

        //纵列
        public const string Column = "Column";

        //对面
        public const string Opposite = "Opposite";//1个

        public const string FrontAll = "FrontAll";
        public const string RearAll = "RearAll";


        public const string Front = "Front";//1个
        public const string Rear = "Rear";//1个
        public const string FrontNear = "FrontNear";//2个
        public const string RearNear = "RearNear";//2个

        //击败源
        public const string KillFrom = "KillFrom";
        //攻击目标
        public const string AtkTarget = "AtkTarget";
        //召唤者或自身
        public const string SummonerOrSelf = "SummonerOrSelf";

        //楼层相关单位
        public const string FloorUnit = "FloorUnit";
    }

    /// <summary>
    /// Cache type codes spaced by 10: Tower is 10, LodeBoss 20 and Normal 30. No member has the int
    /// default 0.
    /// </summary>
    public class BattleLevelCacheType
    {
        public const int Tower = 10; // 锻炼爬塔
        public const int LodeBoss = 20; // 精英世界Boss
        public const int Normal = 30;
    }
    /// <summary>
    /// Codes 0 to 2; None at 0 matches an int that has not been assigned.
    /// </summary>
    public class DamageLimitUnitType
    {
        public const int None = 0;
        public const int TriggerSource = 1;
        public const int TriggerTarget = 2;
    }
}
