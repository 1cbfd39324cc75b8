/*
 * Holds the zone's rank handlers keyed by int, and the two rank type ids for dan matches:
 * cross-server and per-server.
 */
using System.Collections.Generic;

namespace ETModel
{
    public class ZoneRankComponent : SingleComponent<ZoneRankComponent>
    {
        // 段位赛的排行类型：跨服榜与各游戏服的分服榜
        public enum Category
        {
            ServerZoneDan = 23,
            ZoneDan = 1003,
        }

        // 排行榜处理器
        public Dictionary<int, IZoneRankHandler> Handlers = new Dictionary<int, IZoneRankHandler>();
    }
}
