using MongoDB.Bson.Serialization.Attributes;

namespace ETModel
{
    /// <summary>
    /// 空组件，用于占位
    /// </summary>
    [HideInHierarchy]
    public class EmptyComponent: Component
    {
    }
}
