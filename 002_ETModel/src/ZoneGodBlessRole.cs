/*
 * Holds a role entry (actor id, icon, frame, district, power, name, time, fixed-point addition,
 * senior flag) with a binary round trip that uses one field order on both sides. In this layout
 * Frame comes before Dist. Guid is not written or read.
 */
using MongoDB.Bson.Serialization.Attributes;

namespace ETModel
{
    [JsonBinary(109)]
    public class ZoneGodBlessRole : AJsonBinary<ZoneGodBlessRole>
    {
        public long ActorId;
        public int Icon;
        public int Frame;
        public int Dist;
        public long Power;
        public string Name;
        public long Time;
        public Fix64 Addition;
        public bool IsSenior;
        public string Guid;

        public override void Deserialize(BufferReader reader)
        {
            ActorId = reader.ReadInt64();
            Icon = reader.ReadVarLenInt32();
            Frame = reader.ReadVarLenInt32();
            Dist = reader.ReadVarLenInt32();
            Power = reader.ReadVarLenInt64();
            Name = reader.ReadString();
            Time = reader.ReadVarLenInt64();
            // Addition goes through ReadFixed64, matching the WriteFixed64 call in Serialize.
            Addition = reader.ReadFixed64();
            // IsSenior is the last field, so a reader expecting fewer fields would stop before it.
            IsSenior = reader.ReadBool();
        }

        public override void Serialize(BufferWriter writer)
        {
            writer.WriteInt64(ActorId);
            writer.WriteVarLenInt32(Icon);
            writer.WriteVarLenInt32(Frame);
            writer.WriteVarLenInt32(Dist);
            writer.WriteVarLenInt64(Power);
            writer.WriteString(Name);
            writer.WriteVarLenInt64(Time);
            writer.WriteFixed64(Addition);
            writer.WriteBool(IsSenior);
        }
    }
}
