namespace ETHotfix
{
    /// <summary>
    /// String keys naming selector kinds; these values must match the names used in skill config.
    /// </summary>
    public class SelectorType
    {
        /// <summary>
        /// 普通选择器
        /// </summary>
        public static string Common = "Common";

        /// <summary>
        ///无效选择器
        /// </summary>
        public static string None = "None";

        /// <summary>
        /// 自身选择器
        /// </summary>
        public static string Self = "Self";

        /// <summary>
        /// 敌方英雄选择器
        /// </summary>
        public static string EnemyHero = "EnemyHero";

        /// <summary>
        /// 庇护选择器
        /// </summary>
        public static string Protect = "Protect";
    }
}
