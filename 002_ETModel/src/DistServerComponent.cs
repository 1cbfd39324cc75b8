namespace ETModel
{
    /// <summary>
    /// 大区服务组件
    /// </summary>
    public class DistServerComponent : SingleComponent<DistServerComponent>
    {
        // 数据读取器
        public CorExecutor Reader;

        // 数据写入器
        public CorExecutor Writer;
    }
}
