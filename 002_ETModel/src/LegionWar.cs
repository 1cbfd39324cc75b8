/*
 * Legion war domain built from a profile, weekly scores and a team container, each created from
 * the same loaded data and added to the domain. After import the team match list is rebuilt, so
 * the ranking is ready at once.
 */
using System;
using ETModel.AsyncEvent;

namespace ETModel
{
    public class LegionWar : DistGameplayDomain
    {
        public class SaveKey
        {
            public const string Profile = "p1";
            public const string Scores = "p2";
            public const string Teams = "p3";
            public const string Points = "p4";
            /// <summary>
            /// Lists the parts read from Redis; Points has a key but is not in this list, so this
            /// domain loads three parts.
            /// </summary>
            public static readonly string[] All = new[] { Profile, Scores, Teams };
        }

        public LegionWarProfile Profile;
        
        public LegionWarWeeklyScore Scores;
        
        public LegionWarTeamContainer Teams;
        
        protected override string[] DataKeys => SaveKey.All;

        public int TeamCount => Teams.Count;
        
        public LegionWar() : base(nameof(LegionWar))
        {
        }

        protected override void Import(DData data)
        {
            Profile = AddDObject(new LegionWarProfile(this, data));
            Scores = AddDObject(new LegionWarWeeklyScore(this, data));
            Teams = AddDContainer(new LegionWarTeamContainer(this, data));
            // Runs after Teams is assigned, because it reads Teams.
            RefreshCache();
        }

        public void RefreshCache()
        {
            Teams.RefreshMatch();
        }

        /// <summary>
        /// Teams are keyed by legion id, so the legion is passed as the team guid.
        /// </summary>
        public LegionWarTeam GetTeam(string legion)
        {
            return Teams.GetTeam(legion);
        }

        public bool IsJoin(string legion)
        {
            return Teams.Contains(legion);
        }
    }
}
