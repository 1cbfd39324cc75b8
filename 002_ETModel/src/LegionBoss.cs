/*
 * Holds a legion boss state as one legion object, which is read-only on replicas.
 */
namespace ETModel
{
    public class LegionBoss : ILegionObject
    {
        public override string DataKey => "b";

        public LegionBoss(DDomain domain, DData db) : base(domain, db) { }

        /// <summary> 当前副本难度 </summary>
        public int Difficulty
        {
            // Reads 1 when no difficulty is stored, so a fresh boss starts at difficulty 1 rather
            // than 0.
            get => GetInt("p1", 1);
            set => SetInt("p1", value);
        }

        /// <summary> 怪物剩余血量 </summary>
        public long BossHp
        {
            get => GetLong("p2", 0);
            set => SetLong("p2", value);
        }

        public int DonateBuff
        {
            get => GetInt("p3");
            set => SetInt("p3", value);
        }
    }
}
