/*
 * Groups the constant tables that battle behaviours use. BehaviourKey, CondUnitStateType and
 * BehaveValueType hold string names whose text equals the constant name. The other classes hold
 * int codes for behaviour kinds, impact states, target and placement choices, custom buff kinds
 * and conditions, area buff timing, skill position checks, buff value kinds and recorded value
 * kinds. Because these are const fields in plain classes rather than enums, their values are
 * inlined where they are read and compare with other ints without casts. ComposeBattleAttrHelper
 * mirrors the values of AttrCustomBuffMainType and AttrCustomBuffType in its popup lists.
 */
using ETModel;

namespace ETHotfix
{
    /// <summary>
    /// String keys whose text is identical to the constant name, so a key written as a literal and
    /// one taken from this class name the same entry. Several come in pairs for a single value and
    /// a collection of it, such as Target/Targets, ChildId/Childs and AssignFloor/AssignFloors.
    /// </summary>
    public class BehaviourKey
    {
        public const string CanExecute = "CanExecute";   // 是否可执行
        public const string CanTrigger = "CanTrigger";   // 是否可触发
        public const string IsAuto = "IsAuto";           // 是否计时自动触发
        public const string IsInvoke = "IsInvoke";       // 是否释放技能
        public const string WaitStop = "WaitStop";       // 是否等待中断
        public const string ImpactTarget = "ImpactTarget";          // 播放特效目标
        public const string ReleaseTask = "ReleaseTask";            // 技能释放任务
        public const string TraverseTask = "TraverseTask";          // 遍历任务
        public const string TraverseTaskCount = "TraverseTaskCount";// 解锁数量加成（外部传入）
        public const string CustomLastTime = "CustomLastTime";      // 自定义buff持续时间
        public const string SkillInvokeCount = "SkillInvokeCount";  // 技能释放次数记录（磁力核弹子弹）
        public const string AutoDispose = "AutoDispose";            // 播放特效自动销毁
        public const string CacheModel = "CacheModel";              // 模型缓存
        public const string CacheModelType = "CacheModelType";      // 模型缓存类型
        public const string ChildId = "ChildId";                    // 子单位id
        public const string Childs = "Childs";                      // 子单位id列表
        public const string IsChildWait = "IsChildWait";            // 操作是否在子单位中等待的标识序列
        public const string ChildWaitCount = "ChildWaitCount";      // 子单位等待计数
        public const string InvokeIndex = "InvokeIndex";            // 当前释放的技能位置
        public const string ExtDamage = "ExtDamage";                // 追加伤害
        public const string FixDamageValue = "FixDamageValue";      // 固定伤害
        public const string CauseSkillDamage = "CauseSkillDamage";  // 造成英雄技能伤害
        public const string CauseCure = "CauseCure";                // 造成的治疗量
        public const string RecordBuffId = "RecordBuffId";          // 记录buff
        public const string RecordBuffValue = "RecordBuffValue";    // 记录buff数值
        public const string ExtBuffValue = "ExtBuffValue";          // 追加buff数值
        public const string ExtBuffValuePercent = "ExtBuffValuePercent"; // 追加buff数值百分比
        public const string RecordDamageValue = "RecordDamageValue";     // 记录造成过的伤害值
        public const string RecordCureValue = "RecordCureValue";     // 记录造成过的治疗
        public const string BattleKindLimit = "BattleKindLimit";     // 战斗种类限制
        public const string IsMainSkill = "IsMainSkill";             // 主技能行为
        public const string IsPlasma = "IsPlasma";             // 等离子炸弹
        public const string IsTheSky = "IsTheSky";             // 九天神雷
        public const string LoopCount = "LoopCount";           // 循环计数
        public const string ExtLoopCount = "ExtLoopCount";     // 外部循环附加
        public const string RecordUnits = "RecordUnits";       // 记录的单位
        public const string SummonNum = "SummonNum";           // 召唤数量
        public const string SummonUpper = "SummonUpper";       // 场上召唤上限
        public const string IsRelease = "IsRelease";           // 是否消耗能量
        public const string Position = "Position";             // 位置
        public const string IsMove = "IsMove";                 // 移动
        public const string WaitTime = "WaitTime";             // 等待回合
        public const string WaitAction = "WaitAction";         // 结束回合的动作
        public const string Targets = "Targets";               // 目标
        public const string Target = "Target";                 // 目标
        public const string TargetsCount = "TargetsCount";     // 目标数量
        public const string CacheTargetsCount = "CacheTargetsCount";  // 缓存目标数量上限
        public const string CacheTargets = "CacheTargets";     // 缓存目标
        public const string IsCrit = "IsCrit";                 // 是否暴击
        public const string KillTarget = "KillTarget";         // 击杀目标
        public const string KillNum = "KillNum";               // 击杀数量
        public const string KillTargets = "KillTargets";       // 返回击杀（本次会丢弃，所以保留的目标须放到新队列中）
        public const string StopWait = "StopWait";             // 停止循环等待
        public const string TreeValue = "TreeValue";           // 传递决策树返回值
        public const string LockPos = "LockPos";               // 锁定目标位置
        public const string IsSkillGuard = "IsSkillGuard";     // 是否保护技能
        public const string AssignFloor = "AssignFloor";       // 行中指定层
        public const string AssignColumn = "AssignColumn";     // 行中指定列
        public const string AssignFloors = "AssignFloors";     // 改变行中指定层集合
        public const string AssignColumns = "AssignColumns";   // 改变行中指定列集合
        public const string TraverseUnitRecord = "TraverseUnitRecord";   // 真实遍历单位 记录
        public const string TraverseCountDone = "TraverseCountDone"; // 遍历 完成 数量
        public const string ExistTraverseUnit = "ExistTraverseUnit";//存在遍历一直确认行为的单位
        public const string SelectedUpper = "SelectedUpper";
        public const string EffectPath = "EffectPath";// 添加特效的路径 和增加的参数
        public const string EffectOffset = "EffectOffset";
        public const string EffectPlace = "EffectPlace";
        public const string EffectRecord = "EffectRecord";
        public const string EffectRecordId = "EffectRecordId";
        public const string EndEffectName = "EndEffectName";// 将子弹回收时 需要提重播的参数
        public const string RandomRotate = "RandomRotate";
        public const string EffectFixDir = "EffectFixDir";
        public const string BulletGo = "BulletGo";      // 发出子弹
        public const string BulletOffset = "BulletOffset";      // 子弹预订发射坐标偏移
        public const string BulletControl = "BulletControl";    // 子弹控制
        public const string BulletStartPos = "BulletStartPos";  // 子弹起点
        public const string CustomBulletStart = "CustomBulletStart";      // 子弹是否由自定义确定
        public const string SummonUnit = "SummonUnit";      // 召唤单位，记录单位instid
        public const string OverCure = "OverCure";      // 记录治疗上限部分
        public const string Charge_MovePos = "Charge_MovePos"; // 冲锋要移动到的位置
        public const string Charge_LastMovePos = "Charge_LastMovePos"; // 冲锋尽力移动的位置（安全区外）
        public const string Charge_Back = "Charge_Back";//冲锋是否后续回退
        public const string AreaUpdateAbort = "AreaUpdateAbort";//区域内中断释放
        public const string ReduceValue = "ReduceValue";// 记录自定buff减法数值

    }

    /// <summary>
    /// 0 is None here, as in the other int tables below that have a None member.
    /// AttrCustomBuffMainType, FeatureRealType, BehaveBuffValueType, BehaveUnitPosType and
    /// BehaveRecordValueType have no None. In AttrCustomBuffMainType and BehaveUnitPosType, 0 is a
    /// real choice (Damage, SkillPos).
    /// </summary>
    public class BehaviourType
    {
        public const int None = 0;
        public const int Skill = 1;
    }

    /// <summary>
    /// Four distinct states; None (0) is also the value an int field holds before any state is
    /// assigned.
    /// </summary>
    public class BehaviourImpactState
    {
        public const int None = 0;
        public const int Start = 1;
        public const int End = 2;
        public const int Fail = 3;
    }

    public class BehaviourChildType
    {
        public const int None = 0;
        public const int Target = 1;
    }

    /// <summary>目标类型</summary>
    public class BehaviourTargetType
    {
        /// <summary>
        /// Values 1 to 8 are all unit choices. Unlike BehaviourSkillTargetType there are no
        /// position codes above 100, and Specify, Summons, Trigger and FromMaster exist only here.
        /// </summary>
        public const int None = 0;
        public const int Self = 1;               // 行为所有者
        public const int Target = 2;             // 行为目标
        public const int From = 3;               // 来源对象
        public const int Master = 4;             // 主人
        public const int Specify = 5;            // 特定
        public const int Summons = 6;            // 召唤物
        public const int Trigger = 7;            // 触发获得
        public const int FromMaster = 8;         // 来源主人
    }

    /// <summary>技能释放位置类型</summary>
    public class BehaviourSkillPosType
    {
        /// <summary>
        /// SelfPos, TargetPos and CustomTargetPos here are 1, 2 and 3, while
        /// BehaviourSkillTargetType uses 101, 102 and 103 for the same names. Subtracting 100 lines
        /// them up, e.g. 102 - 100 = 2 = TargetPos.
        /// </summary>
        public const int None = 0;
        public const int SelfPos = 1;            // 释放者
        public const int TargetPos = 2;          // 目标位置
        public const int CustomTargetPos = 3;    // 自定义目标位置
        public const int SelfHead = 4;           // 释放者头顶
        public const int SelfCenter = 5;         // 释放者中心
        public const int ReleasePos = 6;         // 释放位
    }

    /// <summary>Buff释放目标类型</summary>
    public class BehaviourSkillTargetType
    {
        public const int None = 0;
        public const int Self = 1;               // 释放 自己
        public const int Target = 2;             // 释放 目标
        public const int From = 3;               // 释放 目标
        public const int Master = 4;             // 释放 主人
        public const int MasterTarget = 5;       // 释放 主人当前目标
        /// <summary>
        /// Codes from 101 upward name positions, not units: a value above 100 aims the buff at a
        /// place, while 1 to 5 name units. For example, Target (2) aims at the target unit and
        /// TargetPos (102) at the target's position.
        /// </summary>
        public const int SelfPos = 101;          // 释放 自己位置
        public const int TargetPos = 102;        // 释放 目标位置
        public const int CustomTargetPos = 103;  // 释放 按TargetPos 释放到另一个单位
    }

    #region 属性类
    
    /// <summary>自定义buff主类型</summary>
    public class AttrCustomBuffMainType
    {
        /// <summary>
        /// The numbers 0 to 9 are exactly ComposeBattleAttrHelper.GetTypes.Values, and each Options
        /// label sits at the same index, so ComposeBattleAttr.Type 6 (HurtDec) is labelled
        /// '受到伤害减少'. A new type here keeps the tips in step only if a matching entry is added there
        /// too.
        /// </summary>
        public const int Damage = 0;             // 伤害类
        public const int DefThrough = 1;         // 护甲穿透
        public const int SelfSkillDamage = 2;    // 英雄技能伤害增加（自己为目标）
        public const int TargetMainSkillDamage = 3; // 英雄主技能伤害增加（目标）
        public const int SelfMainSkillDamage = 4;   // 英雄主技能伤害增加（自己）
        public const int TargetCrit = 5;            // 目标暴击（目标）
        public const int HurtDec = 6;               // 伤害减少（目标）
        public const int SelfDamage = 7;            // 伤害增加（自己）
        public const int PreHurtPercent = 8;        // 预受伤抵抗比例（自己），比如预受伤 80 / 0.2 = 默认8倍抗伤
        public const int SelfDamageReduce = 9;      // 伤害减免（自己）
    }

    public class FeatureRealType
    {
        /// <summary>
        /// Starts at 1 with no zero member, so an unset int field (0) matches neither floor nor
        /// column.
        /// </summary>
        public const int TargetFloor = 1;    // 目标层
        public const int TargetCol = 2;      // 目标列
    }

    /// <summary>属性条件改变类型</summary>
    public class AttrCustomBuffType
    {
        /// <summary>
        /// Codes 0 to 2 cover plain presence and layer counting, and codes from 100 upward are the
        /// other conditions. ComposeBattleAttrHelper.GetConditionTypes lists every value here, but
        /// in its own display order (104 and 108 come before 105 to 107), so a popup position is
        /// not the code itself. 0 is named None here but labelled 'target has buff' there.
        /// </summary>
        public const int None = 0;
        public const int Layer = 1;          // 每层
        public const int FullLayer = 2;      // 满层
        public const int NoneByType = 100;   // 非指定Buff类型
        public const int Attr = 101;         // 存在指定属性
        public const int ExistGanDian = 102; // 存在感电状态
        public const int SkillReleaseId = 103; // 释放过指定技能
        public const int AttrValue = 104;    // 按属性值
        public const int EveryHeroCount = 105;  // 存在每一个英雄单位额外增加
        public const int HeroCountHigh = 106;   // 大于等于英雄数量额外增加
        public const int HeroCountLow = 107;    // 小于等于英雄数量额外增加
        public const int AttrValueStep = 108;    // 按属性值X%增加
    }

    /// <summary>区域内buff生成条件</summary>
    public class AreaUpdateBuffType
    {
        public const int None = 0;
        public const int Delay = 100;         // 延迟else
        public const int Per = 200;           // 循环添加else
    }    

    #endregion

    /// <summary>单位状态类型</summary>
    public class CondUnitStateType
    {
        /// <summary>
        /// Like BehaviourKey, each state name is a string equal to its constant name.
        /// </summary>
        public const string Mutiny = "Mutiny";            // 是否已经叛变
        public const string MainSkillCount = "MainSkillCount";            // 主技能释放次数
        public const string UnitQuality = "UnitQuality";  // 单位品质
        public const string UnableRelive = "UnableRelive";  // 禁用复活
        public const string LifePercent = "LifePercent";  // 生命值低于百分比
        public const string InDaze = "InDaze";            // 处于眩晕
        public const string InFrozen = "InFrozen";        // 处于冰冻
        public const string InSlow = "InSlow";            // 处于减速
        public const string InFire = "InFire";            // 处于灼烧
        public const string InPoison = "InPoison";        // 处于中毒
        public const string InBleeding = "InBleeding";    // 处于流血
        public const string SupplySkill = "SupplySkill";  // 是补给技能
        public const string CureSkill = "CureSkill";        // 是治疗技能
        public const string IsEnemy = "IsEnemy";      // 是否是敌人单位
        public const string IsAir = "IsAir";          // 是否是在空中
        public const string MaxSkillTrigger = "MaxSkillTrigger";  // 技能最大限制释放次数触发
    }

    /// <summary>行为通用数值类型</summary>
    public class BehaveValueType
    {
        public const string MultiTargetsNum = "MultiTargetsNum"; // 多目标数量
        public const string ShieldCostValue = "ShieldCostValue"; // 本次护盾消耗值
        public const string ShieldRemainValue = "ShieldRemainValue"; // 本次护盾剩余值
        public const string Crit10 = "Crit10"; // 10%暴击
        public const string Crit5 = "Crit5"; // 5%暴击
    }

    /// <summary>行为技能位置校验</summary>
    public class BehaveSkillPosCheckType
    {
        /// <summary>
        /// None (0) means no check. Codes 2 to 5 pair own side with enemy side, first for unit
        /// production ranges (SelfLimit/EnemyLimit) and then for whole camp ranges
        /// (SelfBattleLimit/EnemyBattleLimit).
        /// </summary>
        public const int None = 0;
        public const int MapCenter = 1;  // 地图中心
        public const int SelfLimit = 2;  // 玩家产兵见效范围
        public const int EnemyLimit = 3; // 敌方产兵见效范围
        public const int SelfBattleLimit = 4; // 本阵营范围
        public const int EnemyBattleLimit = 5; // 异阵营范围
    }
    /// <summary>行为Buff数值类型</summary>
    public class BehaveBuffValueType
    {
        /// <summary>
        /// Start is a base value, not a usable type: members are Start + 1 to Start + 6, so every
        /// member lies in 901 to 906. A new member would continue as Start + 7 (907).
        /// </summary>
        public const int Start = 900;                                   // 此类型起始 防止口口重叠
        public const int PerLostHp10 = Start + 1;                       // 每10%损失Hp
        public const int SkillTargetNum = Start + 2;                    // 技能目标数量
        public const int RecordBuffValue = Start + 3;                   // 记录数值  
        public const int PerLostHp5 = Start + 4;                        // 每5%损失Hp
        public const int AtkMulCritDamage = Start + 5;                  // 攻击力倍暴击伤害
        public const int TargetMaxHp = Start + 6;                       // 目标最大生命值
    }

    /// <summary>技能释放位置</summary>
    public class BehaveUnitPosType
    {
        /// <summary>
        /// SkillPos is 0, so a field left at its default places the skill at the skill position
        /// rather than at either camp edge.
        /// </summary>
        public const int SkillPos = 0;
        public const int SelfBattleEdge = 1; // 本阵营边界
        public const int EnemyBattleEdge = 2;// 异阵营边界
    }

    /// <summary>行为记录数值类型</summary>
    public class BehaveRecordValueType
    {
        /// <summary>
        /// There are two ranges: 1 to 9 name kinds of recorded values, and the 99xxx members are
        /// separate large codes, so the two groups cannot overlap. The large numbers are not
        /// consecutive (99001, 99002, 99006, 99007, 99083), so none can be worked out from another.
        /// </summary>
        public const int Damage = 1;                  // 伤害值
        public const int RemainShield = 2;            // 护盾剩余值
        public const int CauseSkillDamage = 3;        // 造成技能伤害值
        public const int Accumulate = 4;              // 累计值
        public const int OverCure = 5;                // 过量治疗
        public const int FloorShield = 6;             // 请求一层的护盾值
        public const int BuffLayer = 7;               // 记录buff层
        public const int AttrValue = 8;               // 记录属性值
        public const int ReduceValue = 9;               // 记录减法值
        public const int Hp = 99001;          // 记录属性值
        public const int Atk = 99002;        // 记录属性值
        public const int Def = 99006;        // 记录属性值
        public const int Res = 99007;        // 记录属性值
        public const int Crit = 99083;        // 记录属性值
    }
}
