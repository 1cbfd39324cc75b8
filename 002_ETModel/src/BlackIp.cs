using MongoDB.Bson.Serialization.Attributes;
using System.Net;

namespace ETModel
{
    [JsonBinary(98), BsonIgnoreExtraElements]
    public class BlackIp : AJsonBinary<BlackIp>
    {
        public int Time;
        public string Reason;
        public IPAddress Address;

        /// <summary>
        /// The read order, Time, Address then Reason, must match the write order in Serialize.
        /// </summary>
        public override void Deserialize(BufferReader reader)
        {
            Time = reader.ReadInt32();
            Address = IPAddress.Parse(reader.ReadString());
            Reason = reader.ReadString();
        }

        public override void Serialize(BufferWriter writer)
        {
            writer.WriteInt32(Time);
            writer.WriteString(Address.ToString());
            writer.WriteString(Reason);
        }
    }
}
