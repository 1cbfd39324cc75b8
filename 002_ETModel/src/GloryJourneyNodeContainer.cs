/*
 * Holds glory journey nodes under the "gjnode" key. GetNode turns the node number into its
 * RadixHelper.UID key text, so a node is found only if it was stored under that same form.
 */
namespace ETModel
{
    public class GloryJourneyNodeContainer : IRoleContainer
    {
        public override string DataKey { get { return "gjnode"; } }
        public GloryJourneyNodeContainer(DDomain domain, DData db) : base(domain, db, true, true) { }

        protected override DEntity DefaultCreateChildEntity(string index, bool isDirty, DData entityDB)
        {
            return new GloryJourneyNodeEns(this, index, entityDB);
        }

        public GloryJourneyNodeEns GetNode(int no)
        {
            return Query(RadixHelper.UID(no)) as GloryJourneyNodeEns;
        }
    }
}
