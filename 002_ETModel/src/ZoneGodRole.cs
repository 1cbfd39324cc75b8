/*
 * Holds a ranked role entry (actor id, rank, district, icon, title, power, name) with a binary
 * round trip that uses one field order on both sides. Build copies part of the data into a DData.
 */
using System;
using MongoDB.Bson.Serialization.Attributes;

namespace ETModel
{
    [JsonBinary(107)]
    public class ZoneGodRole : AJsonBinary<ZoneGodRole>
    {
        public long ActorId;
        public int Rank;
        public int Dist;
        public int Icon;
        public int Title;
        public long Power;
        public string Name;

        public string Guid;

        /// <summary>
        /// Uses the same rule as CastlePeakRole: an ActorId of 80000 or below is a robot.
        /// </summary>
        public bool IsRobot => ActorId <= 80000;

        public override void Deserialize(BufferReader reader)
        {
            ActorId = reader.ReadInt64();
            Rank = reader.ReadVarLenInt32();
            Dist = reader.ReadVarLenInt32();
            Icon = reader.ReadVarLenInt32();
            Title = reader.ReadVarLenInt32();
            Power = reader.ReadVarLenInt64();
            Name = reader.ReadString();
        }

        public override void Serialize(BufferWriter writer)
        {
            writer.WriteInt64(ActorId);
            writer.WriteVarLenInt32(Rank);
            writer.WriteVarLenInt32(Dist);
            writer.WriteVarLenInt32(Icon);
            writer.WriteVarLenInt32(Title);
            writer.WriteVarLenInt64(Power);
            writer.WriteString(Name);
        }

        public DData Build()
        {
            // Only name, icon and power are copied; rank, district, title, actor id and the robot
            // flag stay out of the result.
            var data = new DData(10);
            data.Set("name", Name);
            data.Set("icon", Icon);
            data.Set("power", Power);
            return data;
        }
    }
}
