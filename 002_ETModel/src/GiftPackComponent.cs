namespace ETModel
{
    /// <summary>
    /// 礼包组件
    /// </summary>
    public class GiftPackComponent : SingleComponent<GiftPackComponent>
    {
    }
}
