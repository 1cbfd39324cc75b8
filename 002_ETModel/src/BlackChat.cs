/*
 * Chat ban entry with time, account and reason; Serialize writes the three fields in that order
 * and Deserialize reads them in the same order, so the two methods must change together.
 */
using MongoDB.Bson.Serialization.Attributes;

namespace ETModel
{
    [JsonBinary(95), BsonIgnoreExtraElements]
    public class BlackChat : AJsonBinary<BlackChat>
    {
        public int Time;
        public string Account;
        public string Reason;

        public override void Deserialize(BufferReader reader)
        {
            Time = reader.ReadInt32();
            Account = reader.ReadString();
            Reason = reader.ReadString();
        }

        public override void Serialize(BufferWriter writer)
        {
            writer.WriteInt32(Time);
            writer.WriteString(Account);
            writer.WriteString(Reason);
        }
    }
}
