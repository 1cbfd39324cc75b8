/*
 * Layer, model scale, feature target, animation name and move path codes. MotionType holds string
 * constants, and each one equals its constant's name except IdleUI.
 */
namespace ETHotfix
{
    /// <summary>
    /// The layers run 0 to 16 with no gaps; Default (0) is the unset value.
    /// </summary>
    public enum LayerType
    {
        Default = 0, // 默认
        Water = 1, // 水
        UI = 2, // UI
        Map = 3, // 地图
        Hidden = 4,
        UIHiden = 5, //神秘
        UIBotton = 6, //隐藏背景
        UIMain = 7, //最低层级
        UIAdditon = 8, //最高层级
        UITop = 9, //最高层级
        Player = 10,//玩家
        Partner = 11,//玩家召唤物
        Monster = 12,//怪物
        Wall = 13,//城墙
        SkillActive = 14,//技能动画
        ChasingSkill = 15,
        DashSkill = 16,
    }
    /// <summary>
    /// The sizes rise from None (0) to Large (5) in declared order.
    /// </summary>
    public enum ModelScaleType
    {
        None = 0, 
        Small = 1,
        Normal = 2, 
        Middle = 3, 
        Big = 4, 
        Large = 5,   
    }
    //  目标类型
    public enum FeatureTarget
    {
        /// <summary>
        /// Self (0) is the unset default. 12 to 29 and 33 to 49 are unused; the Bind values take 30
        /// to 32 and EMonster and ETeam take 50 to 51.
        /// </summary>
        Self=0,
        Castle=1,
        Army=2,
        Comp=3,
        Guard=4,
        Summon=5,
        Leader=6,
        Hero=7,
        Armor=8,
        // Not fixed by any file: Target (the unit's own data, beside BindTarget) takes the next free value.
        Target=9,
        SelfReset=10,
        TeamReset=11,
        BindTeam=30,
        BindTarget=31,
        BindEnemyTeam=32,
        EMonster=50,
        ETeam=51,
    }

    public static class MotionType
    {
        public const string Idle = "Idle";
        public const string Move = "Move";
        public const string Attack = "Attack";
        public const string Skill = "Skill";
        public const string Die = "Die";
        public const string Attack2 = "Attack2";
        public const string Attack3 = "Attack3";
        public const string Appear = "Appear";
        public const string Star = "Star";

        public const string Idle2 = "Idle2";
        public const string Idle3 = "Idle3";
        public const string Move2 = "Move2";
        public const string Skill1 = "Skill1";
        public const string Skill2 = "Skill2";
        public const string Skill3 = "Skill3";
        public const string Die2 = "Die2";

        public const string SkillAtk1 = "SkillAtk1";
        public const string SkillAtk2 = "SkillAtk2";
        public const string SkillAtk3 = "SkillAtk3";

        /// <summary>
        /// The value is "Idleui", cased unlike the constant's name. String equality in .NET is
        /// ordinal and case-sensitive by default, so "IdleUI" does not match it.
        /// </summary>
        public const string IdleUI = "Idleui";
    }

    public enum MoveType
    {
        None = 0,
        Line = 1,
        Bias = 2,
        Sin = 3,
        Fall = 4,
    }
}
