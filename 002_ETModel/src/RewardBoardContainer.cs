/*
 * Holds reward board records under the "rboard" key. Get(long) turns the numeric id into its
 * RadixHelper.UID key text and queries for a RewardBoardEns.
 */
namespace ETModel
{
    public class RewardBoardContainer : IRoleContainer
    {
        public override string DataKey { get { return "rboard"; } }
        public RewardBoardContainer(DDomain domain, DData db) : base(domain, db, true, true) { }

        protected override DEntity DefaultCreateChildEntity(string index, bool isDirty, DData entityDB)
        {
            return new RewardBoardEns(this, index, entityDB);
        }

        public RewardBoardEns Get(long iid)
        {
            return Query<RewardBoardEns>(RadixHelper.UID(iid));
        }
    }
}
