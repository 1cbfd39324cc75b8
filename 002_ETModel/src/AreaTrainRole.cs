/*
 * Holds one role entry (actor id, icon, district, power, name, room, slot index, time, flags and
 * buff data) and converts it to and from a compact binary form with BufferReader and BufferWriter.
 * Serialize writes the fields in one fixed order and Deserialize reads them back in that same
 * order, so any change to one method must be mirrored in the other. ActorId is stored as a fixed
 * 64-bit value and the other integers as variable-length values.
 */
using MongoDB.Bson.Serialization.Attributes;

namespace ETModel
{
    [JsonBinary(111)]
    public class AreaTrainRole : AJsonBinary<AreaTrainRole>
    {
        public long ActorId;
        public int Icon;
        public int Dist;
        public int Frame;
        public long Power;
        public string Name;
        public int Room;
        public int Index;
        public long Time;
        public bool Double;
        public Fix64 Addition;
        public bool IsVip;
        public long BuffTime;
        public int BuffLevel;
        /// <summary>
        /// Guid is neither written nor read by the binary methods, so after Deserialize it keeps
        /// whatever value the object already had.
        /// </summary>
        public string Guid;

        public override void Deserialize(BufferReader reader)
        {
            ActorId = reader.ReadInt64();
            Icon = reader.ReadVarLenInt32();
            Dist = reader.ReadVarLenInt32();
            Power = reader.ReadVarLenInt64();
            Name = reader.ReadString();
            Room = reader.ReadVarLenInt32();
            Index = reader.ReadVarLenInt32();
            Time = reader.ReadVarLenInt64();
            Double = reader.ReadBool();
            // Addition is a Fix64 fixed-point value and goes through the matching ReadFixed64 and
            // WriteFixed64 pair.
            Addition = reader.ReadFixed64();
            IsVip = reader.ReadBool();
            BuffTime = reader.ReadVarLenInt64();
            BuffLevel = reader.ReadVarLenInt32();
        }

        public override void Serialize(BufferWriter writer)
        {
            writer.WriteInt64(ActorId);
            writer.WriteVarLenInt32(Icon);
            writer.WriteVarLenInt32(Dist);
            writer.WriteVarLenInt64(Power);
            writer.WriteString(Name);
            writer.WriteVarLenInt32(Room);
            writer.WriteVarLenInt32(Index);
            writer.WriteVarLenInt64(Time);
            writer.WriteBool(Double);
            writer.WriteFixed64(Addition);
            writer.WriteBool(IsVip);
            writer.WriteVarLenInt64(BuffTime);
            writer.WriteVarLenInt32(BuffLevel);
        }
    }
}
