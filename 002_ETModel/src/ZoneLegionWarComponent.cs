/*
 * Holds a zone's legion war data and its heartbeat timer. The lookups forward to Data, so they
 * need Data to be set.
 */
using System.Collections.Generic;
using MongoDB.Bson.Serialization.Attributes;

namespace ETModel
{
    /// <summary>
    /// 区服军团战组件
    /// </summary>
    public class ZoneLegionWarComponent : SingleComponent<ZoneLegionWarComponent>
    {
        // 军团战数据
        public ZoneLegionWar Data;

        // 心跳
        public ChainTimer Timer;

        protected override void OnDisposed()
        {
            // On dispose the timer is stopped before the data is released, and both fields are
            // nulled before the base cleanup.
            Timer?.Dispose();
            Timer = null;

            Data?.Dispose();
            Data = null;

            base.OnDisposed();
        }

        /// <summary>
        /// 队伍
        /// </summary>
        public LegionWarTeam GetTeam(string guid)
            => Data.GetTeam(guid);

        public LegionWarPoint GetPoint(string guid)
            => Data.GetPoint(guid);

        public List<LegionWarPoint> GetLegionPoints(string legion)
            => Data.GetPoints(legion);
    }
}
