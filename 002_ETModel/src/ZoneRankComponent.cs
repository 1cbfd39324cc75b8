using System.Collections.Generic;

namespace ETModel
{
    /// <summary>
    /// The handlers are keyed by an int rank type. The component only holds the map, and the
    /// handlers are added elsewhere.
    /// </summary>
    public class ZoneRankComponent : SingleComponent<ZoneRankComponent>
    {
        // 排行榜处理器
        public Dictionary<int, IZoneRankHandler> Handlers = new Dictionary<int, IZoneRankHandler>();
    }
}
