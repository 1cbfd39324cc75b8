/*
 * Container stored under MatchTeam's Container key that creates its child entities as
 * MatchTeamEntity.
 */
namespace ETModel
{
    public class MatchTeamContainer : AGameplayContainer
    {
        public override string DataKey => MatchTeam.SaveKey.Container;

        public MatchTeamContainer(DDomain domain, DData db) : base(domain, db)
        {
        }

        protected override DEntity DefaultCreateChildEntity(string index, bool isDirty, DData entityDB)
        {
            return new MatchTeamEntity(this, index, entityDB, isDirty); 
        }
    }
}
