/*
 * Holds match-team data. Container is null whenever Data is null.
 */
namespace ETModel
{
    public class MatchTeamComponent : SingleComponent<MatchTeamComponent>
    {
        public MatchTeam Data;
        public MatchTeamContainer Container => Data?.Container;

    }
}
