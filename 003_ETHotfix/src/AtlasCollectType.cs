using ETModel;

namespace ETHotfix
{
    /// <summary>
    /// 图鉴类型
    /// </summary>
    public class AtlasCollectType
    {
        /// <summary>
        /// Collection types; only active collection is defined.
        /// </summary>
        public const int Active = 0;    // 主动收集
    }
}
