namespace ETHotfix
{
    /// <summary>
    /// 发布目标类型
    /// </summary>
    public class PublishTargetType
    {
        /// <summary>
        /// 无
        /// </summary>
        public const string None = "";
        
        /// <summary>
        /// 释放者
        /// </summary>
        public const string Self = "Self";
        
        /// <summary>
        /// 堡垒
        /// </summary>
        public const string Castle = "Castle";
        
        /// <summary>
        /// 命中目标
        /// </summary>
        public const string Targets = "Targets";
        
        /// <summary>
        /// 命中的英雄
        /// </summary>
        public const string Heros = "Heros";
    }
}
