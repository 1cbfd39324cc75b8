/*
 * Weekly legion data stored under data key "w", which currently holds only a week number that
 * defaults to 0.
 */
namespace ETModel
{
    public class LegionWeeklyData : ILegionObject
    {
        public override string DataKey { get { return "w"; } }

        public LegionWeeklyData(DDomain domain, DData db) :
            base(domain, db)
        {
        }

        // 周次
        public int Week
        {
            get { return GetInt("week", 0); }
            set { SetInt("week", value); }
        }
    }
}
