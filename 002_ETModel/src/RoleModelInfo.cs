/*
 * Holds a role's actor id, model number and name, with a binary round trip that uses the same
 * field order on both sides. Guid is not on the wire and is not set by either method.
 */
namespace ETModel
{
    [JsonBinary(105)]
    public class RoleModelInfo : AJsonBinary<RoleModelInfo>
    {
        public long ActorId;
        public int Model;
        public string Name;

        public string Guid;

        public override void Deserialize(BufferReader reader)
        {
            ActorId = reader.ReadInt64();
            Model = reader.ReadVarLenInt32();
            Name = reader.ReadString();
        }

        public override void Serialize(BufferWriter writer)
        {
            writer.WriteInt64(ActorId);
            writer.WriteVarLenInt32(Model);
            writer.WriteString(Name);
        }
    }
}
