namespace ETModel
{
    /// <summary>
    /// Members up to ElectricReturnValue are numbered from 0 in declaration order, so inserting a
    /// member shifts every later value and breaks any stored or configured numbers.
    /// </summary>
    public enum AbilityTag
    {
        None,
        //####################################   技能或其它系统中使用的效果定义
        Catapult,//被跳车
        ResistHitBack,//不受防反咒
        ProtectUnit,    //保护位置为X的角色
        Teleport,       //瞬移到战场某个位置(填0则随机)
        KillLowMonster, //击杀能量最高的怪物
        ArmorDisable,   //盔甲无效
        NormalDamageDec, //普通攻击伤害减少
        SummonShareEach,//召唤物与主人两方体力均摊
        MainSkillCure, //大招回血
        ReleaseShieldPercent,//释放技能无法转化护盾
        SkillCDZero,//是否技能CD清零
        GuardSlowEnemy,//减速临角时敌方速度降低
        GuardPassiveSkillCD,//同位置玩家触发被动技能时掷骰子判断是否减少CD
        AtkRefreshCD,//普攻及伤害刷新技能cd
        SkillRefreshCD,//技能刷新CD
        ShieldSteal,//大招护盾窃取
        Weak,//生命弱数值
        SameUnitDamage,//同侧对该目标的伤害(目标*倍率+调整)
        DyingProtected,//速度最高者生命保持为0.1
        CanSelect, //目标选择的锁定独有属性
        Flag,//目标添加一个标记
        OnceShieldAdd, //本次护盾增加效果
        SpiderBuff,//蜘蛛buff
        SandwormAtkSpeed,//本回合
        OnceCritCompensate,//本次暴击补偿
        MutinyNum,//叛变士兵数
        SameMasterTarget,
        LockCurTarget,//猎食锁定当前目标
        GoodCount,
        BadCount,
        AttrUpCount,
        AttrDownCount,
        InAbnormalCount,//异常状态数量
        LastDamageCount,//上一次受到伤害数值
        ElectricReturnValue,//伤害先扣后补
        // Single-value tags the battle code reads and writes without a sub id; their numbers
        // follow on from ElectricReturnValue.
        MainSkillPower,
        BloodBuff,
        Locked,
        Protect,
        SpiderSacrifice,
        ShieldPercent,
        ElectricValue,
        Major_Cmd_9_2,
        DaoGeNum,
        DesignationCatch,
        //------------属性独有的---------------
        MinMuit = 10000,
        AtkSite,        //攻击臂
        //####################################   被多个系统中使用的效果定义
        TargetDamage,     //每额外有目标/人，总伤害+X%
        TargetDamageDec,  //每额外有目标，总伤害-X%
        LowHpSelfDamage,  //自损生命1%，伤害提高Y%
        HighHpSelfDamage, //攻击力=X%被自损生命
        LowHpDamage,      //自身生命每低1%伤害＋X%
        HighHpDamage,     //自身生命每高于X%伤害＋y%
        LowDistDamage,    //角色距上场每距1+z%
        HighDistDamage,   //角色距上场每距1-z% 15%减
        Hurt,             //障害物
        ShiftDamage,      //移步增伤
        // Tags the battle code names by their number (or with the prefix): each is the member
        // holding that value, so both names read and write the same ability entry.
        AbilityTag_12 = GuardSlowEnemy,
        AbilityTag_SummonShareEach = SummonShareEach,
        AbilityTag_10002 = TargetDamage,
        AbilityTag_10003 = TargetDamageDec,
        AbilityTag_10011 = ShiftDamage,
        // A choice: tags with a sub id are the multi ones, which begin at MinMuit.
        OtherSetCooldownBegin = MinMuit,
    }

    public struct ActorMessageInfo
    {
        public Session Session;
        public object Message;
    }


    /// <summary>
    /// 动画类型,参考https://easings.net/
    /// </summary>
    public enum AnimationType
    {
        Linear,
        Spring,
        InBack,
        OutBack,
        InOutBack,
        InQuad,
        OutQuad,
        InOutQuad,
        InCubic,
        OutCubic,
        InOutCubic,
        InQuart,
        OutQuart,
        InOutQuart,
        InQuint,
        OutQuint,
        InOutQuint,
        InSine,
        OutSine,
        InOutSine,
        InExpo,
        OutExpo,
        InOutExpo,
        InCirc,
        OutCirc,
        InOutCirc,
        InBounce,
        OutBounce,
        InOutBounce,
        InElastic,
        OutElastic,
        InOutElastic,

        Punch,
        FallParabola, //火炬，下落
        ShakeParabola, //摇摆
        Clerp,
        PingPong,
        Sin,
        HitBackSpeed, //击退
        HitFly, //击飞
        Line, //匀速
        Adsorb, //吸附
    }
}
