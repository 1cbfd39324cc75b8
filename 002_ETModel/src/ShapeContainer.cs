/*
 * Holds unlocked shapes under the "shapes" key. IsShapeUnlock counts a shape as unlocked exactly
 * when a ShapeEns is stored for its id, so removing the record makes it locked again.
 */
namespace ETModel
{
    public class ShapeContainer : IRoleContainer
    {
        public override string DataKey { get { return "shapes"; } }
        public ShapeContainer(DDomain domain, DData db) : base(domain, db, true, true) { }

        protected override DEntity DefaultCreateChildEntity(string index, bool isDirty, DData entityDB)
        {
            return ShapeEns.Create(this, index, entityDB, isDirty);
        }

        public ShapeEns Get(int id)
        {
            return Query(id) as ShapeEns;
        }

        public bool IsShapeUnlock(int shape)
        {
            return Get(shape) != null;
        }
    }
}
