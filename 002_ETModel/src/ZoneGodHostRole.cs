/*
 * Holds a role entry (actor id, rank, icon, frame, district, power, name, auth value and request
 * counters) with a binary round trip. Serialize and Deserialize follow the same field order,
 * ending with the Requested flag. The class has no Guid field.
 */
using MongoDB.Bson.Serialization.Attributes;

namespace ETModel
{
    [JsonBinary(108)]
    public class ZoneGodHostRole : AJsonBinary<ZoneGodHostRole>
    {
        public long ActorId;
        public int Rank;
        public int Icon;
        public int Frame;
        public int Dist;
        public long Power;
        public string Name;
        public int Auth;
        public int NormalNum;
        public int SeniorNum;
        public int RequestNum;
        public bool Requested;

        public override void Deserialize(BufferReader reader)
        {
            ActorId = reader.ReadInt64();
            Rank = reader.ReadVarLenInt32();
            Icon = reader.ReadVarLenInt32();
            Frame = reader.ReadVarLenInt32();
            Dist = reader.ReadVarLenInt32();
            Power = reader.ReadVarLenInt64();
            Name = reader.ReadString();
            // Auth and the three counters after it are all variable-length ints, so small values
            // take few bytes.
            Auth = reader.ReadVarLenInt32();
            NormalNum = reader.ReadVarLenInt32();
            SeniorNum = reader.ReadVarLenInt32();
            RequestNum = reader.ReadVarLenInt32();
            // Requested is a single bool after the counters; moving it would shift every later
            // read.
            Requested = reader.ReadBool();
        }

        public override void Serialize(BufferWriter writer)
        {
            writer.WriteInt64(ActorId);
            writer.WriteVarLenInt32(Rank);
            writer.WriteVarLenInt32(Icon);
            writer.WriteVarLenInt32(Frame);
            writer.WriteVarLenInt32(Dist);
            writer.WriteVarLenInt64(Power);
            writer.WriteString(Name);
            writer.WriteVarLenInt32(Auth);
            writer.WriteVarLenInt32(NormalNum);
            writer.WriteVarLenInt32(SeniorNum);
            writer.WriteVarLenInt32(RequestNum);
            writer.WriteBool(Requested);
        }
    }
}
