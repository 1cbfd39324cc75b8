/*
 * Holds holy item records under the "holy" key, each built through HolyItemEns.Create from its
 * stored data with the dirty flag passed on.
 */
namespace ETModel
{
    /// <summary>
    /// 圣物
    /// </summary>
    public class HolyItemContainer : IRoleContainer
    {
        public override string DataKey { get { return "holy"; } }
        public HolyItemContainer(DDomain domain, DData db) : base(domain, db, true, true) { }

        protected override DEntity DefaultCreateChildEntity(string index, bool isDirty, DData db)
        {
            return HolyItemEns.Create(this, index, db, isDirty);
        }
    }
}
