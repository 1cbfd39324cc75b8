/*
 * Small state and kind enums for level features. All of them except ExerciseThemeChildType take
 * implicit values starting at 0.
 */
using System.ComponentModel;

namespace ETHotfix
{
    public enum FlappyBirdType
    {
        Resource,   //资源
        Obstacle,   //障碍
    }

    public enum GodRegionBlessingType
    {
        Prayer, //祈祷
        Guard, //守护
    }

    public enum GloryJourneyState
    {
        Close,
        Open,
        Pass,
        View
    }

    public enum LodeBossType
    {
        Stop,
        Front,
        After,
        Over
    }

    /// <summary>
    /// Front is 0 here but 1 in LodeBossType, so a cast between the two enums changes which member
    /// a value names.
    /// </summary>
    public enum LodeBossBattleType
    {
        Front,
        After
    }

    public enum ExerciseThemeChildType
    {
        [Description("围殴")]
        Around = 1,//围殴
        [Description("楼房")]
        Storey = 2,//楼房
        [Description("近身兵")]
        MeleeUnit = 3,//近身兵
        [Description("远身兵")]
        RemoteMonomer = 4,//远身兵
        [Description("AOE")]
        Aoe = 5,//AOE
        [Description("召唤物")]
        Summoned = 6,//召唤物
        [Description("先锋")]
        Pioneer = 7,//先锋
        [Description("补足")]
        HealingShield = 8,//补足
        [Description("控制")]        
        Control = 9,//控制
        /// <summary>
        /// 10 is skipped between Control (9) and Test (11).
        /// </summary>
        [Description("测试")]
        Test = 11, //测试
        [Description("近战/物理")]
        MeleeRange = 12,//近战/物理
        [Description("远程/魔法")]
        RemoteRange = 13,//远程/魔法
        [Description("cd")]
        Cd = 14//cd
    }     
}
