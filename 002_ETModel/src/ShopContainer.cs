/*
 * Holds shop records under the "shops" key, built by the ShopComponent singleton, and no child is
 * created when its Instance is null. Get casts with as, so a missing id or another shop type gives
 * null.
 */
namespace ETModel
{
    public class ShopContainer : IRoleContainer
    {
        public override string DataKey { get { return "shops"; } }
        public ShopContainer(DDomain domain, DData db) : base(domain, db, true, true) { }

        protected override DEntity DefaultCreateChildEntity(string index, bool isDirty, DData entityDB)
        {
            return SingleComponent<ShopComponent>.Instance?.Create(this, index, entityDB);
        }
        public PlayShop Get(int id)
        {
            return Query(id) as PlayShop;
        }

        public T Get<T>(int id) where T : PlayShop
        {
            return Query(id) as T;
        }
    }
}
