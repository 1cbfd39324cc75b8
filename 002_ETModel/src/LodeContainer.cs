/*
 * Holds lode records under the "lode" key. Both Get overloads call Query<LodeEns> directly, the
 * int one with the id unconverted, so the base Query decides how an int maps to a key.
 */
namespace ETModel
{
    public class LodeContainer : IRoleContainer
    {
        public override string DataKey { get { return "lode"; } }
        public LodeContainer(DDomain domain, DData db) : base(domain, db, true, true) { }

        protected override DEntity DefaultCreateChildEntity(string index, bool isDirty, DData entityDB)
        {
            return LodeEns.Create(this, index, entityDB, isDirty);
        }

        public LodeEns Get(int lodeId)
        {
            return Query<LodeEns>(lodeId);
        }
        public LodeEns Get(string lodeId)
        {
            return Query<LodeEns>(lodeId);
        }
    }
}
