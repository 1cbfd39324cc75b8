/*
 * Stores a legion cup record, the list of legion guids for the season, as one legion object under
 * key "p1", read-only on replicas.
 */
using System.Collections.Generic;

namespace ETModel
{
    public class LegionCupInfo : ILegionObject
    {
        public override string DataKey => "ci";

        public LegionCupInfo(DDomain domain, DData db) : base(domain, db) { }

        /// <summary>
        /// 本赛季前100个军团guid
        /// </summary>
        public List<string> TeamList
        {
            get => GetStringList("p1");
            set => Set("p1", value);
        }
    }
}
