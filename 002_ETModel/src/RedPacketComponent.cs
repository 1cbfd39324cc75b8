/*
 * Singleton holding one RedPacket; when the component is disposed, it disposes that packet and
 * clears the reference.
 */
namespace ETModel
{
    public class RedPacketComponent : SingleComponent<RedPacketComponent>
    {
        public RedPacket Data;

        protected override void OnDisposed()
        {
            Data?.Dispose();
            Data = null;
            base.OnDisposed();
        }
    }
}
