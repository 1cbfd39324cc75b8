/*
 * Stores friends under the "fri" key, one Friend per guid string. Get returns null when the guid
 * has no record or the record is not a Friend.
 */
namespace ETModel
{
    public class FriendContainer : IRoleContainer
    {
        public override string DataKey { get { return "fri"; } }
        public FriendContainer(DDomain domain, DData db) : base(domain, db, true, true) { }

        protected override DEntity DefaultCreateChildEntity(string index, bool isDirty, DData entityDB)
        {
            return new Friend(this, index, entityDB);
        }

        public Friend Get(string guid)
        {
            return Query(guid) as Friend;
        }
    }
}
