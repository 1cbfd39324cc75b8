/*
 * Holds one role entry (actor id, region, score, icon, frame, power, name) with a binary round
 * trip and a DData view. Serialize and Deserialize use the same field order. Build copies the
 * fields, plus the derived robot flag, into a DData under camelCase keys.
 */
using System;
using MongoDB.Bson.Serialization.Attributes;

namespace ETModel
{
    [JsonBinary(106)]
    public class CastlePeakRole : AJsonBinary<CastlePeakRole>
    {
        public long ActorId;
        public int Region;
        public int Score;
        public int Icon;
        public int Frame;
        public long Power;
        public string Name;

        public string Guid;

        /// <summary>
        /// Any ActorId of 80000 or below counts as a robot. For example, ActorId 500 gives true and
        /// 80001 gives false.
        /// </summary>
        public bool IsRobot => ActorId <= 80000;

        public override void Deserialize(BufferReader reader)
        {
            ActorId = reader.ReadInt64();
            Region = reader.ReadVarLenInt32();
            Score = reader.ReadVarLenInt32();
            Icon = reader.ReadVarLenInt32();
            Frame = reader.ReadVarLenInt32();
            Power = reader.ReadVarLenInt64();
            Name = reader.ReadString();
        }

        public override void Serialize(BufferWriter writer)
        {
            writer.WriteInt64(ActorId);
            writer.WriteVarLenInt32(Region);
            writer.WriteVarLenInt32(Score);
            writer.WriteVarLenInt32(Icon);
            writer.WriteVarLenInt32(Frame);
            writer.WriteVarLenInt64(Power);
            writer.WriteString(Name);
        }

        /// <summary>
        /// Guid is left out of the result, and isRobot is computed at call time rather than stored.
        /// </summary>
        public DData Build()
        {
            var data = new DData( 14);
            data.Set("actorId", ActorId);
            data.Set("icon", Icon);
            data.Set("frame", Frame);
            data.Set("region", Region);
            data.Set("score", Score);
            data.Set("power", Power);
            data.Set("name", Name);
            data.Set("isRobot", IsRobot);
            return data;
        }
    }
}
