using MongoDB.Bson.Serialization.Attributes;

namespace ETModel
{
    /// <summary>
    /// 区服合服组件
    /// </summary>
    public class ZoneMergeComponent : SingleComponent<ZoneMergeComponent>
    {
    }
}
