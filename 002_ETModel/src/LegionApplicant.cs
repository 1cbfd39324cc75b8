/*
 * Defines a legion join applicant entity and its container. An applicant keeps a snapshot of the
 * player's profile fields plus an apply time under short keys, and its index serves as its Guid.
 * The container creates each child as a LegionApplicant and passes the caller's isDirty flag
 * through. Replica copies reject writes because ReplicaWritable stays false.
 */
namespace ETModel
{
    public class LegionApplicant : ILegionEntity
    {
        public string Guid => Index;

        public LegionApplicant(DContainer container, string index, DData db, bool isDirty) : base(container, index, db, isDirty)
        {
        }

        public long Time
        {
            // Reads 0 when no time has been stored yet.
            get => GetLong("ti", 0);
            set => SetLong("ti", value);
        }

        /// <summary>
        /// These profile keys match the ones LegionMember uses, so the same key holds the same
        /// field in both entities.
        /// </summary>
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
    }

    public class LegionApplicants : ILegionContainer
    {
        public override string DataKey => "a";

        public LegionApplicants(DDomain domain, DData db, bool isDirty = true, bool fromDomain = true) : base(domain, db, isDirty, fromDomain)
        {

        }

        protected override DEntity DefaultCreateChildEntity(string index, bool isDirty, DData entityDB)
        {
            return new LegionApplicant(this, index, entityDB, isDirty);
        }
    }
}
