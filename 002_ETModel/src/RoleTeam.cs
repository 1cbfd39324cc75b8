/*
 * Tracks a team's power. TotalPower is created unpooled, and every change to it is copied as an
 * integer into Team.Domain.DirtyPower.
 */
using System.Collections.Generic;

namespace ETModel
{
    public class RoleTeam
    {
        public TeamEns Team;
        public Dictionary<int, PropertyValue> PartPowers;
        public Dictionary<long, PowerData> HeroPowers;

        public PowerModifiableValue TotalPower;
        public List<long> DirtyUnits;

        public void Init()
        {
            TotalPower = PowerModifiableValue.Create(false);
            DirtyUnits = new List<long>();
            PartPowers = new Dictionary<int, PropertyValue>();
            HeroPowers = new Dictionary<long, PowerData>();
            // Team must be set before TotalPower first changes, because ChainPower reads
            // Team.Domain.
            TotalPower.PropertyChanged += ChainPower;
        }

        private void ChainPower(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            Team.Domain.DirtyPower = TotalPower.Power;
        }
    }
}
