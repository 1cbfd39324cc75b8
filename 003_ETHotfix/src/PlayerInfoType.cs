namespace ETHotfix
{
    /// <summary>
    /// 玩家信息的类型
    /// </summary>
    public class PlayerInfoType
    {
        /// <summary>
        /// Which slice of player info a request asks for.
        /// </summary>
        public const int Basic = 0;            // 基本信息
        public const int Team = 1;            // 获取队伍
        public const int Collection = 2;            // 获取队伍图鉴
        public const int Shape = 3;            // 魔宠
        public const int MainShape = 4;            // 主魔宠
        public const int Relic = 5;      // 遗物
        public const int Zodiac = 6;      // 星座成就
        public const int Legion = 7;      // 军团
        public const int TeamPVP = 8;           // 角斗场阵容信息
        public const int Compare = 9;   // 玩家对比
    }
}
