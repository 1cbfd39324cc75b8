/*
 * Holds a role's display figure (actor id, icon, district, frame, title, power, name) together
 * with a trailing Payload value, with a binary round trip. Deserialize reads the fields in the
 * same order Serialize writes them, then derives Guid from ActorId through RadixHelper.UID. The
 * Create overloads fill the Guid and ActorId pair either by converting the one value they are
 * given into the other with RadixHelper.UID, or by taking both values as given, and can also set
 * Payload.
 */
using MongoDB.Bson.Serialization.Attributes;

namespace ETModel
{
    [JsonBinary(110)]
    public class RoleFigureInfo : AJsonBinary<RoleFigureInfo>
    {
        public long ActorId;
        public int Icon;
        public int Dist;
        public int Frame;
        public int Title;
        public long Power;
        public string Name;

        /// <summary>
        /// Payload is the last field on the wire, so adding or removing fields must keep it after
        /// Name on both sides.
        /// </summary>
        public int Payload;
        public string Guid;

        public override void Deserialize(BufferReader reader)
        {
            ActorId = reader.ReadInt64();
            Icon = reader.ReadVarLenInt32();
            Dist = reader.ReadVarLenInt32();
            Frame = reader.ReadVarLenInt32();
            Title = reader.ReadVarLenInt32();
            Power = reader.ReadVarLenInt64();
            Name = reader.ReadString();
            Payload = reader.ReadVarLenInt32();

            // Guid is not on the wire; it is rebuilt from ActorId after every read.
            Guid = RadixHelper.UID(ActorId);
        }

        public override void Serialize(BufferWriter writer)
        {
            writer.WriteInt64(ActorId);
            writer.WriteVarLenInt32(Icon);
            writer.WriteVarLenInt32(Dist);
            writer.WriteVarLenInt32(Frame);
            writer.WriteVarLenInt32(Title);
            writer.WriteVarLenInt64(Power);
            writer.WriteString(Name);
            writer.WriteVarLenInt32(Payload);
        }

        public static RoleFigureInfo Create(string guid)
        {
            // Only the guid is supplied, so ActorId is derived from it; other fields stay at their
            // defaults.
            return new RoleFigureInfo {Guid = guid, ActorId = RadixHelper.UID(guid)};
        }

        public static RoleFigureInfo Create(long actorId)
        {
            return new RoleFigureInfo { Guid = RadixHelper.UID(actorId), ActorId = actorId };
        }

        public static RoleFigureInfo Create(string guid, long actorId)
        {
            // Both ids are used exactly as given, so the caller must make sure they refer to the
            // same role.
            return new RoleFigureInfo { Guid = guid, ActorId = actorId };
        }

        public static RoleFigureInfo Create(string guid, int payload)
        {
            return new RoleFigureInfo { Guid = guid, ActorId = RadixHelper.UID(guid), Payload = payload};
        }

        public static RoleFigureInfo Create(long actorId, int payload)
        {
            return new RoleFigureInfo { Guid = RadixHelper.UID(actorId), ActorId = actorId, Payload = payload };
        }

        public static RoleFigureInfo Create(string guid, long actorId, int payload)
        {
            return new RoleFigureInfo { Guid = guid, ActorId = actorId, Payload = payload };
        }
    }
}
