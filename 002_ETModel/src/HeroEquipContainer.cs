/*
 * Holds hero equipment under the "hequips" key. Get(long) looks a record up by the RadixHelper.UID
 * text of its numeric id and returns it as a HeroEquipEns.
 */
namespace ETModel
{
    public class HeroEquipContainer : IRoleContainer
    {
        public override string DataKey { get { return "hequips"; } }
        public HeroEquipContainer(DDomain domain, DData db) : base(domain, db, true, true) { }

        protected override DEntity DefaultCreateChildEntity(string index, bool isDirty, DData entityDB)
        {
            return HeroEquipEns.Create(this, index, entityDB, isDirty);
        }

        public HeroEquipEns Get(long iid)
        {
            return Query<HeroEquipEns>(RadixHelper.UID(iid));
        }
    }
}
