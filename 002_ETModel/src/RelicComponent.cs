/*
 * A SingleComponent that holds a public dictionary of IRelicHandler objects keyed by int.
 */
using System.Collections.Generic;

namespace ETModel
{
    /// <summary>
    /// 单例特质组件
    /// </summary>
    [HideInHierarchy]
    public class RelicComponent : SingleComponent<RelicComponent>
    {
        public Dictionary<int, IRelicHandler> Handlers = new Dictionary<int, IRelicHandler>();

    }
}
