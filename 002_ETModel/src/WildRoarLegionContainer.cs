/*
 * Holds legions keyed by guid, creating each child as a WildRoarLegion, and runs race-wide steps
 * across them: it resets every legion to a shared start time and finds the legion furthest ahead
 * at a given time.
 */
namespace ETModel
{
    public class WildRoarLegionContainer : AGameplayContainer
    {
        public override string DataKey => "p2";

        public WildRoarLegionContainer(DDomain domain, DData db = null) : base(domain, db) { }

        protected override DEntity DefaultCreateChildEntity(string index, bool isDirty, DData entityDB)
        {
            return new WildRoarLegion(this, index, entityDB, isDirty);
        }

        public WildRoarLegion GetLegion(string guid)
        {
            return Query(guid) as WildRoarLegion;
        }

        public override void Clear()
        {
            base.Clear();
        }

        public void InitLegionData(long startTime)
        {
            if (Count <= 0) return;
            foreach (WildRoarLegion legion in Values)
                legion.InitLegionData(startTime);
        }

        /// <summary>
        /// Gives null when the container is empty. The first legion is taken whatever its distance,
        /// and a later one replaces it only when strictly further, so ties keep the earlier legion.
        /// </summary>
        public WildRoarLegion GetLegionTopOne(long time)
        {
            WildRoarLegion m = null;
            Fix64 maxDis = 0;
            foreach (WildRoarLegion legion in Values)
            {
                var d = legion.GetDistance(time);
                if (m == null || maxDis < d)
                {
                    m = legion;
                    maxDis = d;
                }
            }

            return m;
        }
    }
}
