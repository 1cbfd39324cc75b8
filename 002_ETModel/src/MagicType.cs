namespace ETModel
{
    /// <summary>
    /// 魔法类型
    /// <para>Undo and Free are not fixed by any file: they take the next free values.</para>
    /// </summary>
    public class MagicType
    {
        /// <summary>
        /// 无
        /// </summary>
        public const int None = 0;

        /// <summary>
        /// 隐藏界面
        /// </summary>
        public const int Hide = 1;

        /// <summary>
        /// 魔法升级
        /// </summary>
        public const int Upgrade = 2;

        /// <summary>
        /// 额外奖励
        /// </summary>
        public const int ExtraBonus = 3;

        /// <summary>
        /// 溢出奖励转换
        /// </summary>
        public const int Overflow = 4;

        /// <summary>
        /// 碎片转换
        /// </summary>
        public const int ConvertChip = 5;

        /// <summary>
        /// 唯一奖励
        /// <para>这类奖励不能叠加</para>
        /// </summary>
        public const int UnitChip = 6;

        /// <summary>
        /// 道具掉落
        /// </summary>
        public const int PropDrop = 7;

        /// <summary>
        /// 时装转换
        /// </summary>
        public const int ConvertDress = 8;

        /// <summary>
        /// Not shown: a reward given with it is left out of the role's reward list.
        /// </summary>
        public const int Undo = 9;

        public const int Free = 10;

        /// <summary>
        /// 无任何操作的飘字
        /// </summary>
        public const int FloatText = 101;
    }

    /// <summary>
    /// 角色道具种子类型
    /// </summary>
    public class FigureItemSeedType
    {
        /// <summary>
        /// 类型：无
        /// </summary>
        public const int None = 0;

        /// <summary>
        /// 类型：有上限限制的道具(月卡到期时间)
        /// </summary>
        public const int Limit = 1;
    }
}
