/*
 * Holds legion war points under data key Points and keeps LegionPoints, an index of points grouped
 * by legion. The index is rebuilt only by RefreshLegions and emptied by Clear, so points added or
 * removed in between are not reflected until the next rebuild.
 */
using System.Collections.Generic;

namespace ETModel
{
    public class LegionWarPointContainer: AGameplayContainer
    {
        public override string DataKey => LegionWar.SaveKey.Points;

        public Dictionary<string, List<LegionWarPoint>> LegionPoints = new Dictionary<string, List<LegionWarPoint>>();

        public LegionWarPointContainer(DDomain domain, DData db = null) : base(domain, db)
        {
        }

        protected override DEntity DefaultCreateChildEntity(string index, bool isDirty, DData entityDB)
        {
            return new LegionWarPoint(this, index, entityDB, isDirty);
        }

        public LegionWarPoint GetPoint(string index)
        {
            return Query(index) as LegionWarPoint;
        }
        
        public override void Clear()
        {
            base.Clear();
            LegionPoints.Clear();
        }

        /// <summary>
        /// Returns the live list rather than a copy, or null when the legion has no points in the
        /// index.
        /// </summary>
        public List<LegionWarPoint> GetPoints(string legion)
        {
            if (LegionPoints.TryGetValue(legion, out var list))
            {
                return list;
            }
            return null;
        }

        public void RefreshLegions()
        {
            LegionPoints.Clear();
            foreach (var kv in Values)
            {
                var point = kv as LegionWarPoint;
                // A null Legion cannot serve as a dictionary key, so every point is expected to
                // have its legion set before the rebuild.
                if (!LegionPoints.TryGetValue(point.Legion, out var list))
                {
                    list = new List<LegionWarPoint>();
                    LegionPoints.Add(point.Legion, list);
                }
                list.Add(point);
            }
        }
    }
}
