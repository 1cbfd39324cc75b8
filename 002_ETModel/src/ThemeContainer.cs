/*
 * Holds theme records under the "theme" key, each built by the ThemeComponent singleton. Get and
 * Get<T> look up by int or by key text and cast with as, giving null on a miss or a type mismatch.
 */
namespace ETModel
{
    public class ThemeContainer : IRoleContainer
    {
        public override string DataKey { get { return "theme"; } }
        public ThemeContainer(DDomain domain, DData db) : base(domain, db, true, true) { }

        protected override DEntity DefaultCreateChildEntity(string index, bool isDirty, DData entityDB)
        {
            // ThemeComponent.Instance must be set before any child is created, because it is
            // called without a null check.
            return SingleComponent<ThemeComponent>.Instance.Create(this, index, entityDB);
        }

        public Theme Get(int id)
        {
            return Query(id) as Theme;
        }

        public T Get<T>(int id) where T : Theme
        {
            return Query(id) as T;
        }
        public Theme Get(string index)
        {
            return Query(index) as Theme;
        }

        public T Get<T>(string index) where T : Theme
        {
            return Query(index) as T;
        }
    }
}
