/*
 * Red packet domain with a single part, stored under key p1: the container of red packet entries
 * filled on import.
 */
using ETModel.AsyncEvent;

namespace ETModel
{
    public class RedPacket : DistGameplayDomain
    {
        public class SaveKey
        {
            public const string PacketDatas = "p1";
            public static readonly string[] All = new[] { PacketDatas };
        }
        public RedPacketDataContainer PacketDatas;
        
        protected override string[] DataKeys => SaveKey.All;

        public RedPacket() : base(nameof(RedPacket))
        {
        }

        protected override void Import(DData data)
        {
            PacketDatas = AddDContainer(new RedPacketDataContainer(this, data));
        }
    }
}
