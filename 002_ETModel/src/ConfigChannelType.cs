using System.Collections.Generic;

namespace ETModel
{
    /// <summary>
    /// 配置渠道类型定义
    /// </summary>
    public static class ConfigChannelType
    {
        /// <summary>
        /// 军铁渠道后缀
        /// </summary>
        public static List<string> s_Rails = new List<string>()
        {
            "",     // 默认没有渠道不为空
        };
    }
}
