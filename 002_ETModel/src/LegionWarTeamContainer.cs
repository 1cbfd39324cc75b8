/*
 * Holds legion war teams under data key Teams and keeps MatchList, a ranked list of those teams.
 * The list changes only through RefreshMatch and Clear, so it must be refreshed after teams
 * change.
 */
using System.Collections.Generic;

namespace ETModel
{
    public class LegionWarTeamContainer : AGameplayContainer
    {
        public override string DataKey => LegionWar.SaveKey.Teams;

        public readonly List<LegionWarTeam> MatchList = new List<LegionWarTeam>();

        public LegionWarTeamContainer(DDomain domain, DData db = null) : base(domain, db)
        {
        }

        protected override DEntity DefaultCreateChildEntity(string index, bool isDirty, DData entityDB)
        {
            return new LegionWarTeam(this, index, entityDB, isDirty);
        }

        public LegionWarTeam GetTeam(string guid)
        {
            return Query(guid) as LegionWarTeam;
        }

        public override void Clear()
        {
            base.Clear();
            MatchList.Clear();
        }
        
        public void RefreshMatch()
        {
            // Rebuilt from scratch each time, then sorted with LegionWarTeam.Compare so the
            // top-ranked team comes first.
            MatchList.Clear();
            foreach (var kv in Values)
            {
                var team = kv as LegionWarTeam;
                MatchList.Add(team);
            }
            SortHelper.SortQ(MatchList, LegionWarTeam.Compare, true);
        }
    }
}
