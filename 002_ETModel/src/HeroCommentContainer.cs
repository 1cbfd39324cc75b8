/*
 * Keeps hero comment records under the "herocomment" key, building each through
 * HeroCommentEns.Create with the dirty flag passed along.
 */
namespace ETModel
{
    public class HeroCommentContainer : IRoleContainer
    {
        public override string DataKey { get { return "herocomment"; } }
        public HeroCommentContainer(DDomain domain, DData db) : base(domain, db, true, true) { }

        protected override DEntity DefaultCreateChildEntity(string index, bool isDirty, DData entityDB)
        {
            return HeroCommentEns.Create(this, index, entityDB, isDirty);
        }
    }
}
