/*
 * Describes one legion war battle and writes it to a binary stream field by field. Serialize and
 * Deserialize go through the same fields in the same order: point, star, two flags, finish time,
 * then five strings. Each reader call must match the writer call at the same position, so the two
 * methods must be changed together.
 */
using ETModel;

namespace ETModel
{
    /// <summary>
    /// The attribute number 104 registers this type for the binary format.
    /// </summary>
    [JsonBinary(104)]
    public class LegionWarData : AJsonBinary<LegionWarData>
    {
        public long ID;

        public int PointId;

        public int TargetStar;

        public string Attacker;

        public string AttackLegion;

        public string Defender;

        public string DefendLegion;

        public string Winner;

        public long BeginTime;

        public long FinishTime;

        /// <summary>
        /// A FinishTime of zero means the battle is still running. Any nonzero time, for example 1,
        /// counts as finished.
        /// </summary>
        public bool IsFinish => FinishTime != 0;

        public int BattleType;

        public bool IsRobot;

        public bool IsMopUp;

        public bool IsCross;

        /// <summary>
        /// The order must stay in step with Serialize below. Reading a string where an int64 was
        /// written would shift every field after it.
        /// </summary>
        public override void Deserialize(BufferReader reader)
        {
            PointId = reader.ReadVarLenInt32();
            TargetStar = reader.ReadVarLenInt32();
            IsRobot = reader.ReadBool();
            IsMopUp = reader.ReadBool();
            FinishTime = reader.ReadInt64();
            Attacker = reader.ReadString();
            AttackLegion = reader.ReadString();
            Defender = reader.ReadString();
            DefendLegion = reader.ReadString();
            Winner = reader.ReadString();
        }

        public override void Serialize(BufferWriter writer)
        {
            // Point and star use variable-length ints, so small values take fewer bytes than a
            // fixed int32.
            writer.WriteVarLenInt32(PointId);
            writer.WriteVarLenInt32(TargetStar);
            writer.WriteBool(IsRobot);
            writer.WriteBool(IsMopUp);
            writer.WriteInt64(FinishTime);
            writer.WriteString(Attacker);
            writer.WriteString(AttackLegion);
            writer.WriteString(Defender);
            writer.WriteString(DefendLegion);
            writer.WriteString(Winner);
        }
    }
}
