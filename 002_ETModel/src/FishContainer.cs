/*
 * Holds fish records under the "fishs" key. Get(int) keys by the plain decimal text rather than
 * RadixHelper.UID, so fish 42 is looked up under "42".
 */
namespace ETModel
{
    public class FishContainer : IRoleContainer
    {
        public override string DataKey { get { return "fishs"; } }
        public FishContainer(DDomain domain, DData db) : base(domain, db, true, true) { }

        protected override DEntity DefaultCreateChildEntity(string index, bool isDirty, DData entityDB)
        {
            return FishEns.Create(this, index, entityDB, isDirty);
        }

        public FishEns Get(int id)
        {
            return Get(id.ToString());
        }
        public FishEns Get(string id)
        {
            return Query<FishEns>(id);
        }
    }
}
