namespace ETModel
{
    /// <summary>
    /// 后台组件
    /// </summary>
    public class AdminServerComponent : SingleComponent<AdminServerComponent>
    {
    }
}
