/*
 * Allowed-account entry; only the account goes into the binary form, so Memo is not restored by
 * Deserialize.
 */
using MongoDB.Bson.Serialization.Attributes;

namespace ETModel
{
    [JsonBinary(97), BsonIgnoreExtraElements]
    public class WhiteUser : AJsonBinary<WhiteUser>
    {
        public string Account;
        public string Memo;

        public override void Deserialize(BufferReader reader)
        {
            Account = reader.ReadString();
        }

        public override void Serialize(BufferWriter writer)
        {
            writer.WriteString(Account);
        }
    }
}
