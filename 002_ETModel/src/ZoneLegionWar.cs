/*
 * Zone legion war domain with the same profile, scores and teams as LegionWar plus a point
 * container, and all four parts are loaded from Redis. Import builds the parts, then RefreshCache
 * rebuilds the team match list and the per-legion point index. GetPoints reads that index, so it
 * is only as current as the last refresh.
 */
using System;
using System.Collections.Generic;
using ETModel.AsyncEvent;

namespace ETModel
{
    public class ZoneLegionWar : ZoneGameplayDomain
    {
        public class SaveKey
        {
            public const string Profile = "p1";
            public const string Scores = "p2";
            public const string Teams = "p3";
            public const string Points = "p4";
            /// <summary>
            /// Unlike LegionWar, Points is included here, so four parts are loaded.
            /// </summary>
            public static readonly string[] All = new[] { Profile, Scores, Teams, Points };
        }

        public LegionWarProfile Profile;
        
        public LegionWarWeeklyScore Scores;
        
        public LegionWarTeamContainer Teams;
        
        public LegionWarPointContainer Points;
        
        protected override string[] DataKeys => SaveKey.All;

        public int TeamCount => Teams.Count;
        
        public ZoneLegionWar() : base(nameof(ZoneLegionWar))
        {
        }

        protected override void Import(DData data)
        {
            Profile = AddDObject(new LegionWarProfile(this, data));
            Scores = AddDObject(new LegionWarWeeklyScore(this, data));
            Teams = AddDContainer(new LegionWarTeamContainer(this, data));
            Points = AddDContainer(new LegionWarPointContainer(this, data));
            RefreshCache();
        }

        public void RefreshCache()
        {
            Teams.RefreshMatch();
            // Rebuilds the point index after the match list; call it again whenever teams or
            // points change.
            Points.RefreshLegions();
        }

        public LegionWarTeam GetTeam(string legion)
        {
            return Teams.GetTeam(legion);
        }

        public bool IsJoin(string legion)
        {
            return Teams.Contains(legion);
        }

        /// <summary>
        /// Points are keyed by role id, so a role has joined when the container holds an entry
        /// under it.
        /// </summary>
        public bool IsMemberJoin(string role)
        {
            return Points.Contains(role);
        }

        public LegionWarPoint GetPoint(string guid)
        {
            return Points.GetPoint(guid);
        }

        /// <summary>
        /// Null when the legion has no points in the index as last rebuilt by RefreshCache.
        /// </summary>
        public List<LegionWarPoint> GetPoints(string legion)
        {
            return Points.GetPoints(legion);
        }
    }
}
