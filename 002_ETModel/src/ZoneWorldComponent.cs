/*
 * Holds this zone's ZoneWorld instance, in a public field with no initial value.
 */
namespace ETModel
{
    /// <summary>
    /// 世界在区服的模块
    /// </summary>
    public class ZoneWorldComponent : SingleComponent<ZoneWorldComponent>
    {
        public ZoneWorld World; 
    }
}
