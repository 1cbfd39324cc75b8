/*
 * Legion data stored under data key "wild", holding two string lists under keys p1 and p3. Each
 * setter stores the whole list that is passed in.
 */
using System.Collections.Generic;

namespace ETModel
{
    public class LegionWildRoarInfo : ILegionObject
    {
        public override string DataKey => "wild";

        public LegionWildRoarInfo(DDomain domain, DData db) : base(domain, db)
        {
        }

        public List<string> Members
        {
            get => this.GetStringList("p1");
            set => this.Set("p1", value);
        }
        
        public List<string> WeeklyMembers
        {
            get => this.GetStringList("p3");
            set => this.Set("p3", value);
        }
    }
}
