/*
 * Banned-word entry: the type goes through the plain string calls and the content through the
 * String4 pair, and each side must use the matching call.
 */
using MongoDB.Bson.Serialization.Attributes;

namespace ETModel
{
    [JsonBinary(94), BsonIgnoreExtraElements]
    public class BlackWord : AJsonBinary<BlackWord>
    {
        public string Type;
        public string Content;

        public override void Deserialize(BufferReader reader)
        {
            Type = reader.ReadString();
            Content = reader.ReadString4();
        }

        public override void Serialize(BufferWriter writer)
        {
            writer.WriteString(Type);
            writer.WriteString4(Content);
        }
    }
}
