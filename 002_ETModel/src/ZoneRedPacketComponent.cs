/*
 * Holds a zone's player red packet data, which is disposed and the field cleared when the
 * component is disposed.
 */
namespace ETModel
{
    /// <summary>
    /// 区服红包
    /// </summary>
    public class ZoneRedPacketComponent : SingleComponent<ZoneRedPacketComponent>
    {
        // 玩家红包信息
        public ZoneRedPacket Data;

        protected override void OnDisposed()
        {
            Data?.Dispose();
            Data = null;

            base.OnDisposed();
        }
    }
}
