namespace ETModel
{
    /// <summary>
    /// Holds the analytics consumer and its loaded configuration.
    /// </summary>
    public class DataPlatformComponent:SingleComponent<DataPlatformComponent>
    {
/// <summary>
/// 用户行为统计平台SDK
/// </summary>
        public IDAConsumer DA;
/// <summary>
/// 加载数据统计配置
/// </summary>
        public Scanner Scanner;
    }
}
