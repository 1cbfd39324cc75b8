/*
 * Match team domain with a single part, stored under key p1: a container of match team entities
 * created on import.
 */
using ETModel.AsyncEvent;

namespace ETModel
{
    public class MatchTeam : DistGameplayDomain
    {
        public class SaveKey
        {
            public const string Container = "p1";
            public static readonly string[] All = new[] { Container };
        }
        public MatchTeamContainer Container;
        
        protected override string[] DataKeys => SaveKey.All;

        public MatchTeam() : base(nameof(MatchTeam))
        {
        }

        protected override void Import(DData data)
        {
            Container = AddDContainer(new MatchTeamContainer(this, data));
        }
    }
}
