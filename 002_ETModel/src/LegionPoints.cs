/*
 * Container of legion points under data key "points". Its children are created as LegionPoint and
 * can be found either by guid or by point id.
 */
namespace ETModel
{
    public class LegionPoints : ILegionContainer
    {
        public override string DataKey { get { return "points"; } }

        public LegionPoints(DDomain domain, DData db, 
            bool isDirty = true, bool fromDomain = true) :
            base(domain, db, isDirty, fromDomain)
        { }

        protected override DEntity DefaultCreateChildEntity(string index, bool isDirty, DData entityDB)
        {
            return new LegionPoint(this, index, entityDB, true);
        }

        public LegionPoint GetPoint(string guid)
        {
            return this.Query<LegionPoint>(guid);
        }

        public LegionPoint GetPointById(int id)
        {
            // Scans linearly and returns the first point whose PointId matches, or null when none
            // does. Points that were never given a PointId read as 0 and so match id 0.
            foreach(LegionPoint monitor in this.Values)
            {
                if(monitor.PointId == id)
                {
                    return monitor;
                }
            }
            return null;
        }
    }
}
