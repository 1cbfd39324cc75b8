/*
 * Stores battle log entries under data key p1 and builds a BattleLogDataEntity for each child
 * entity that is loaded or created.
 */
namespace ETModel
{
    public class BattleLogDataContainer : AGameplayContainer
    {
        public override string DataKey => "p1";
        
        public BattleLogDataContainer(DDomain domain, DData db) : base(domain, db)
        {
        }

        protected override DEntity DefaultCreateChildEntity(string index, bool isDirty, DData entityDB)
        {
            return new BattleLogDataEntity(this, index, entityDB, isDirty);
        }
    }
}
