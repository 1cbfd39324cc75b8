/*
 * Defines the legion member entity and a compact binary snapshot of a member. LegionMember
 * overrides ReplicaWritable to true, so edits made on a replica copy are applied locally and
 * queued for export to the master instead of being refused. LegionMemberFigure copies a subset of
 * the member fields and writes them in a fixed order for transport.
 */
namespace ETModel
{
    public class LegionMember : ILegionEntity
    {
        /// <summary>
        /// With this on, member writes on a replica take the delta path in ILegionEntity; turned
        /// off, every setter on a replica would log an error and change nothing.
        /// </summary>
        protected override bool ReplicaWritable => true;

        public LegionMember(DContainer container, string index, DData db, bool isDirty) : base(container, index, db, isDirty) { }

        public string Guid => m_Index;

        public string Name
        {
            get => GetString("n");
            set => SetString("n", value);
        }

        public int Dist
        {
            get => GetInt("dist");
            set => SetInt("dist", value);
        }

        public int Level
        {
            get => GetInt("lv");
            set => SetInt("lv", value);
        }

        public long Power
        {
            get => GetLong("mpw");
            set => SetLong("mpw", value);
        }

        public int Icon
        {
            get => GetInt("ic");
            set => SetInt("ic", value);
        }

        public int Frame
        {
            get => GetInt("hf");
            set => SetInt("hf", value);
        }

        public long LastOfflineTime
        {
            get => GetLong("loft");
            set => SetLong("loft", value);
        }

        public long LastOnlineTime
        {
            get => GetLong("lont");
            set => SetLong("lont", value);
        }

        /// <summary>
        /// 军团所需战力
        /// </summary>
        public long PvpPower
        {
            // Falls back to the general power under "mpw" until a pvp value is written. A member
            // with mpw 5000 and no "pvp" key reads 5000; after PvpPower = 6000 it reads 6000.
            get => Contains("pvp") ? GetLong("pvp") : GetLong("mpw");
            set => SetLong("pvp", value);
        }

        /// <summary>
        /// 加入时间
        /// </summary>
        public long JoinTime
        {
            get => GetLong("jt");
            set => SetLong("jt", value);
        }

        /// <summary>
        /// 职位
        /// </summary>
        public int Post
        {
            get => GetInt("pt");
            set => SetInt("pt", value);
        }

        /// <summary>
        /// 红包捐献
        /// </summary>
        public int DailyExp
        {
            get => GetInt("exp");
            set => SetInt("exp", value);
        }

        /// <summary>
        /// 今日军团资金捐献
        /// </summary>
        public int DailyActive
        {
            get => GetInt("p1");
            set => SetInt("p1", value);
        }

        /// <summary>
        /// 历史军团资金捐献
        /// </summary>
        public int TotalActive
        {
            get => GetInt("p2");
            set => SetInt("p2", value);
        }

        /// <summary>
        /// 红包数据
        /// </summary>
        public DData RedPacketData
        {
            get => GetData("p3");
            set => SetData("p3", value);
        }
    }

    /// <summary>
    /// The snapshot carries profile, post and activity fields but leaves out PvpPower, JoinTime,
    /// DailyExp and RedPacketData.
    /// </summary>
    [JsonBinary(100)]
    public class LegionMemberFigure : AJsonBinary<LegionMemberFigure>
    {
        public string Guid;
        public string Name;
        public int Dist;
        public int Level;
        public long Power;
        public int Icon;
        public int Frame;
        public long LastOfflineTime;
        public long LastOnlineTime;
        public int Post;
        public int DailyActive;
        public int TotalActive;

        public override void Deserialize(BufferReader reader)
        {
            // Reads must follow exactly the order and encodings of Serialize; moving, adding or
            // changing the width of one field shifts every later read.
            Guid = reader.ReadString();
            Name = reader.ReadString();
            Dist = reader.ReadVarLenInt32();
            Level = reader.ReadVarLenInt32();
            Power = reader.ReadInt64();
            Icon = reader.ReadVarLenInt32();
            Frame = reader.ReadVarLenInt32();
            LastOfflineTime = reader.ReadInt64();
            LastOnlineTime = reader.ReadInt64();
            Post = reader.ReadVarLenInt32();
            DailyActive = reader.ReadVarLenInt32();
            TotalActive = reader.ReadVarLenInt32();
        }

        public override void Serialize(BufferWriter writer)
        {
            writer.WriteString(Guid);
            writer.WriteString(Name);
            writer.WriteVarLenInt32(Dist);
            writer.WriteVarLenInt32(Level);
            // Longs are written as fixed eight-byte values, while the ints use the variable-length
            // form.
            writer.WriteInt64(Power);
            writer.WriteVarLenInt32(Icon);
            writer.WriteVarLenInt32(Frame);
            writer.WriteInt64(LastOfflineTime);
            writer.WriteInt64(LastOnlineTime);
            writer.WriteVarLenInt32(Post);
            writer.WriteVarLenInt32(DailyActive);
            writer.WriteVarLenInt32(TotalActive);
        }
    }
}
