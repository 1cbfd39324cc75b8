/*
 * Holds a zone's wild roar data, heartbeat timer and settlement ids. ScanSettlement runs the
 * assigned SettlementTimer delegate and does nothing if none is set. Disposing the component stops
 * the timer, then releases the data.
 */
using System;
using MongoDB.Bson.Serialization.Attributes;

namespace ETModel
{
    /// <summary>
    /// 区服异兽争霸组件
    /// </summary>
    public class ZoneWildRoarComponent : SingleComponent<ZoneWildRoarComponent>
    {
        // 异兽信息
        public ZoneWildRoarData Data;

        // 心跳
        public ChainTimer Timer;

        // 计算ID
        public long SettlementId;

        // 计算ID
        public string SettlementGuid;

        // 查询
        public Action SettlementTimer;

        /// <summary>
        /// 排名计算
        /// </summary>
        public void ScanSettlement() => SettlementTimer?.Invoke();

        protected override void OnDisposed()
        {
            Timer?.Dispose();
            Timer = null;

            Data?.Dispose();
            Data = null;

            base.OnDisposed();
        }
    }
}
