/*
 * Holds one zone's red-packet data as a single container saved under "p1", created from the loaded
 * data in Import.
 */
namespace ETModel
{
    public class ZoneRedPacket: ZoneGameplayDomain
    {
        public RedPacketDataContainer PacketDatas;

        public class SaveKey
        {
            public const string PacketDatas = "p1";
            public static readonly string[] All = new string[] { PacketDatas };
        }

        protected override string[] DataKeys => SaveKey.All;

        public ZoneRedPacket() : base("ZoneRedPacket") { }

        protected override void Import(DData data)
        {
            PacketDatas = AddDContainer<RedPacketDataContainer>(new RedPacketDataContainer(this, data));
        }
    }
}
