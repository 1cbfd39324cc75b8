using ETModel;

namespace ETHotfix
{
    /// <summary>
    /// 伤害记录的权重
    /// </summary>
    public static class DamageType
    {
        /// <summary>
        /// Damage kinds are ordered numerically, and range checks depend on that order: values
        /// below SpecialEnd count as self-caused.
        /// </summary>
        public const long Normal = 0;      // 被动：正常攻击（自动增加）
        public const long Other = 1;       // 被动：无法分类（自动增加）
        public const long Sputtering = 11;     // 正常溅射伤害（比如矮人炮塔，自动增加）

        public const long IgnoreShield = 12;      // 穿透伤害（自动增加）
        public const long Buff = 50;        // 属性和Buff形式构成的伤害（自动增加）

        public const long Resilient = 100;      // 弹射伤害（但不是链式闪电） (导致自己伤害)
        public const long Share = 101;      // 无目的传播伤害（天道增幅这种类型） (导致自己伤害)
        public const long Shift = 102;      // 位移技能伤害 (导致自己伤害)

        public const long Special = 500;       // 特殊伤害（增加自己计入Bundle，但计入总量）  (导致自己伤害)
        public const long Init = 501;     // 初始化伤害数值                                     (导致自己伤害)
        public const long Behead = 502;    // 处决的伤害                                          (导致自己伤害)

        public const long Real = 998;     // 虚数伤害,为毒阵加的一个伤害类型，显示假伤害(导致自己伤害)
        public const long Live = 999;     // 继承上一个类型

        // Not fixed by any file: the relive record kind, 2 as ReliveImpact passes to DamageCount for the same relive.
        public const long RelivePassiveSkill = 2;

        /// <summary>
        /// Boundary value; kinds above it are computed damage types.
        /// </summary>
        public const long SpecialEnd = 1000;    // 以下全部为计算伤害类型 （自动增加属性）（不导致自己伤害）

        public const long Skill = 9999999;     // 用于辅助判断
        public const long MainSkill = 10000000; // 主动技能

        /// <summary>
        /// True unless the value lies in the bounce range Resilient..Shift (100–102) or is Real, so
        /// 101 gives false, 50 gives true and 998 gives false.
        /// </summary>
        public static bool NoResilient(long value)
        {
            if (value == Real)
                return false;
            return value < Resilient || value > Shift;
        }
    }

    /// <summary>
    /// 记录设置
    /// </summary>
    public class BattleRecordGroup
    {
        /// <summary>
        /// Record key for a normal stage, for example chapter 3 level 12 gives 3012. This assumes
        /// level stays under 1000.
        /// </summary>
        public static int GetNormal(int chapter, int level)
        {
            return chapter * 1000 + level;
        }

        /// <summary>
        /// Record key for a race tower level, for example race 2 level 45 gives 20045. This assumes
        /// level stays under 10000.
        /// </summary>
        public static int GetRaceTower(int race, int level)
        {
            return race * 10000 + level;
        }
    }
}
