/*
 * Drone record whose level, break level, star level and reset time are integers under "p1" to
 * "p4", and whose slot switches go through the shared s_DroneSlot descriptor; ClassId is parsed
 * from the index on creation.
 */
namespace ETModel
{
    public class DroneEns : IRoleEntity
    {
        public static BitFlagValue32 s_DroneSlot = new BitFlagValue32("0a", 1);
        public int ClassId { get; private set; }

        public int Level { get => this.GetInt("p1"); set => this.SetInt("p1", value); }

        public int BreakLevel { get => this.GetInt("p2"); set => this.SetInt("p2", value); }

        public int StarLevel { get => this.GetInt("p3"); set => this.SetInt("p3", value); }

        public int ResetTime { get => this.GetInt("p4"); set => this.SetInt("p4", value); }

        /// <summary>
        /// flag defaults to true, so SetDroneSlot(n) turns slot n on; pass false to turn it off.
        /// </summary>
        public void SetDroneSlot(int no, bool flag = true) => s_DroneSlot.Set(this, no, flag);

        public bool CheckDroneSlot(int no) => s_DroneSlot.Check(this, no);

        public DroneEns(DContainer container, string index, DData db, bool isDirty) : base(container, index, db, isDirty)
        {
        }

        public static DroneEns Create(DContainer container, string index, DData db = null, bool isDirty = false) => new DroneEns(container, index, db, isDirty);

        protected override void OnCreated() => this.ClassId = int.Parse(this.Index);
    }
}
