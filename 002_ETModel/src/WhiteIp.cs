/*
 * Allowed-IP entry whose binary form carries only the address as text; Memo is not written, and
 * parsing back throws on text that is not an address.
 */
using MongoDB.Bson.Serialization.Attributes;
using System.Net;

namespace ETModel
{
    [JsonBinary(99), BsonIgnoreExtraElements]
    public class WhiteIp : AJsonBinary<WhiteIp>
    {
        public IPAddress Address;
        public override void Deserialize(BufferReader reader)
        {
            Address = IPAddress.Parse(reader.ReadString());

        }

        public string Memo;
        public override void Serialize(BufferWriter writer)
        {
            writer.WriteString(Address.ToString());
        }
    }
}
