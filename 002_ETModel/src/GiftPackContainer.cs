/*
 * Holds gift pack records under the "gpack" key, creating each child as a GiftPack from its stored
 * data, with no extra lookups.
 */
namespace ETModel
{
    /// <summary>
    /// 礼包
    /// </summary>
    public class GiftPackContainer : IRoleContainer
    {
        public override string DataKey { get { return "gpack"; } }
        public GiftPackContainer(DDomain domain, DData db) : base(domain, db, true, true) { }

        protected override DEntity DefaultCreateChildEntity(string index, bool isDirty, DData entityDB)
        {
            return new GiftPack(this, index, entityDB);
        }
    }
}
