/*
 * Red packet entry indexed by guid, with its fields stored in the entity data under keys p1 to
 * p10. Two exports copy these fields out under readable keys: ExportMessage builds a short summary
 * and Export builds the full record.
 */
namespace ETModel
{
    public class RedPacketData : AGameplayEntity
    {
        public string Guid => m_Index;

        public string PlayerGuid
        {
            get => GetString("p1", null);
            set => SetString("p1", value);
        }
        
        public string PlayerName
        {
            get => GetString("p2", null);
            set => SetString("p2", value);
        }
        
        public int DistId
        {
            get => GetInt("p3", 0);
            set => SetInt("p3", value);
        }
        
        public int ThemeId
        {
            get => GetInt("p4", 0);
            set => SetInt("p4", value);
        }
        
        public int PacketId
        {
            get => GetInt("p5", 0);
            set => SetInt("p5", value);
        }

        public int StrId
        {
            get => GetInt("p6", 0);
            set => SetInt("p6", value);
        }
        
        public int RangeId
        {
            get => GetInt("p7", 0);
            set => SetInt("p7", value);
        }
        
        public int RandomId
        {
            get => GetInt("p8", 0);
            set => SetInt("p8", value);
        }

        public int CreateTime
        {
            get => GetInt("p9", 0);
            set => SetInt("p9", value);
        }
        
        /// <summary>
        /// Nested data set; RedPacketDataContainer.CreateNewPacket starts it as an empty DData.
        /// </summary>
        public DData PlayerData
        {
            get => GetData("p10");
            set => SetData("p10", value);
        }

        public RedPacketData(DContainer container, string index, DData db, bool isDirty) : base(container, index, db, isDirty)
        {
        }

        public DData ExportMessage()
        {
            // Five fields for a short notice: guid, owner guid, name, range and theme.
            var data = new DData(5);
            data.Set("guid", Guid);
            data.Set("pg", PlayerGuid);
            data.Set("name", PlayerName);
            data.Set("ri", RangeId);
            data.Set("ti", ThemeId);
            return data;
        }
        
        public DData Export()
        {
            // Ten fields; the player name is left out here, while DistId, PacketId, StrId,
            // RandomId, CreateTime and PlayerData are included.
            var data = new DData(10);
            data.Set("guid", Guid);
            data.Set("pg", PlayerGuid);
            data.Set("dist", DistId);
            data.Set("ti", ThemeId);
            data.Set("pi", PacketId);
            data.Set("si", StrId);
            data.Set("ri", RangeId);
            data.Set("random", RandomId);
            data.Set("time", CreateTime);
            data.Set("data", PlayerData);
            return data;
        }
    }
}
