/*
 * Holds one glory journey node as keyed values in its backing data: power, team data and its
 * index, plus an actor id, robot flag, challenge count and sneak flag under short keys.
 */
using System;

namespace ETModel
{
    public class GloryJourneyNodeEns : IRoleEntity
    {
        public long IID { get; private set; }
        public long Power { get => this.GetLong("power"); set => this.SetLong("power", value); }
        public DData Team { get => this.GetData("team"); set => this.SetData("team", value); }
        public string TeamIndex { get => this.GetString("teamIndex"); set => this.SetString("teamIndex", value); }
        public long ActorId { get => this.GetLong("p1"); set => this.SetLong("p1", value); }
        public bool IsRobot { get => this.GetBoolean("p2"); set => this.SetBoolean("p2", value); }
        public int ChallengeTimes { get => this.GetInt("p3"); set => this.SetInt("p3", value); }
        public bool IsSneak { get => this.GetBoolean("p4"); set => this.SetBoolean("p4", value); }

        public GloryJourneyNodeEns(DContainer container, string index, DData db)
            : base(container, index, db, true)
        {
        }

        protected override void OnCreated()
        {
            // A positive stored IID is used as is; otherwise the IID is derived from the entity
            // index and is not written back here.
            if (this.GetLong("IID") <= 0)
            {
                this.IID = RadixHelper.UID(this.Index);
            }
            else
            {
                this.IID = this.GetLong("IID");
            }
        }
    }
}
