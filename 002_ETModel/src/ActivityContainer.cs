/*
 * Keeps a role's activity records under the "activity" key. Each child is built by the
 * ActivityComponent singleton and read back through Query with an as cast, so a missing id or a
 * record of another type yields null.
 */
namespace ETModel
{
    public class ActivityContainer : IRoleContainer
    {
        public override string DataKey { get { return "activity"; } }
        public ActivityContainer(DDomain domain, DData db) : base(domain, db, true, true) { }
        protected override DEntity DefaultCreateChildEntity(string index, bool isDirty, DData entityDB)
        {
            // When ActivityComponent.Instance is null, the null-conditional call returns null
            // instead of throwing.
            return SingleComponent<ActivityComponent>.Instance?.Create(this, index, entityDB);
        }

        public Activity Get(int id)
        {
            return Query(id) as Activity;
        }

        public T Get<T>(int id) where T : Activity
        {
            return Query(id) as T;
        }
        public Activity Get(string index)
        {
            return Query(index) as Activity;
        }

        public T Get<T>(string index) where T : Activity
        {
            return Query(index) as T;
        }
    }
}
