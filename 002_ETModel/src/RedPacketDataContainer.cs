/*
 * Container of red packet entries under data key PacketDatas; new entries are built here from
 * their fields.
 */
namespace ETModel
{
    public class RedPacketDataContainer: AGameplayContainer
    {
        public override string DataKey => RedPacket.SaveKey.PacketDatas;

        public RedPacketDataContainer(DDomain domain, DData db = null) : base(domain, db)
        {
        }

        protected override DEntity DefaultCreateChildEntity(string index, bool isDirty, DData entityDB)
        {
            return new RedPacketData(this, index, entityDB, isDirty);
        }
        
        public RedPacketData CreateNewPacket(string guid, string playerGuid, string playerName, int distId, int themeId, int packetId, int strId, int rangeId, int randomId, int createTime)
        {
            // Keys must match the RedPacketData accessors, from p1 PlayerGuid to p9 CreateTime;
            // p10 gets an empty DData, so PlayerData starts as an empty set rather than missing.
            DData data = new DData(10);
            data.Set("p1", playerGuid);
            data.Set("p2", playerName);
            data.Set("p3", distId);
            data.Set("p4", themeId);
            data.Set("p5", packetId);
            data.Set("p6", strId);
            data.Set("p7", rangeId);
            data.Set("p8", randomId);
            data.Set("p9", createTime);
            data.Set("p10", new DData());
            // The guid becomes the entity index, which RedPacketData exposes as Guid.
            return New(guid, data) as RedPacketData;
        }

        public RedPacketData GetPacketData(string guid)
        {
            return Query(guid) as RedPacketData;
        }
        
        public override void Clear()
        {
            base.Clear();
        }
    }
}
