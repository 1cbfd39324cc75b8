/*
 * Keeps drone records under the "drone" key, building each child through DroneEns.Create with the
 * dirty flag passed on.
 */
namespace ETModel
{
    public class DroneContainer : IRoleContainer
    {
        public override string DataKey { get { return "drone"; } }
        public DroneContainer(DDomain domain, DData db) : base(domain, db, true, true) { }
        protected override DEntity DefaultCreateChildEntity(string index, bool isDirty, DData entityDB)
        {
            return DroneEns.Create(this, index, entityDB, isDirty);
        }
    }
}
