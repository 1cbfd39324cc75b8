/*
 * Keeps a legion's daily day counter under "day", which reads 0 when unset.
 */
namespace ETModel
{
    public class LegionDailyData : ILegionObject
    {
        public override string DataKey => "d";

        public LegionDailyData(DDomain domain, DData db) : base(domain, db) { }

        public int Day
        {
            get => GetInt("day", 0);
            set => SetInt("day", value);
        }
    }
}
