/*
 * A single legion point entity whose values are stored in its DData under short keys p1 to p9,
 * each read back with a default when missing. Guid is the entity index and Legion is the owning
 * domain's Guid, so neither is stored in the entity data. InBattle is an ordinary property and is
 * not part of the stored data.
 */
namespace ETModel
{
    public class LegionPoint : ILegionEntity
    {
        public string Guid { get { return m_Index; } }

        /// <summary>
        /// Returning true lets this entity's fields be written on a replica.
        /// </summary>
        protected override bool ReplicaWritable { get { return true; } }

        public LegionPoint(DContainer container, string index, DData db, bool isDirty)
            :
        base(container, index, db, isDirty)
        { }

        /// <summary>
        /// Kept only in memory on this object, so it is not saved with the p-keys.
        /// </summary>
        public long InBattle { get; set; }

        public string Legion { get { return Domain.Guid; } }

        // [跨服数据字段] 绑点ID
        public int PointId
        {
            get { return GetInt("p1", 0); }
            set { SetInt("p1", value); }
        }
        // [跨服数据字段] 战斗力
        public long Power
        {
            get { return GetLong("p2", 0); }
            set { SetLong("p2", value); }
        }
        // [跨服数据字段] 星数
        public int Star
        {
            get { return GetInt("p3", 0); }
            set { SetInt("p3", value); }
        }
        // [跨服数据字段] 是否是机器人
        public bool IsRobot
        {
            get { return GetBoolean("p4", false); }
            set { SetBoolean("p4", value); }
        }
        /// <summary>
        /// MopUpTimes uses key p5 and defaults to 0 like the other counters.
        /// </summary>
        public int MopUpTimes
        {
            get { return GetInt("p5", 0); }
            set { SetInt("p5", value); }
        }
        // [跨服数据字段] 防守成功次数
        public int DefSuccessTimes
        {
            get { return GetInt("p6", 0); }
            set { SetInt("p6", value); }
        }
        // 最后一次防守的时间
        public long UpdateTime
        {
            get { return GetLong("p7", 0); }
            set { SetLong("p7", value); }
        }
        // 绑点积分
        public int Score
        {
            get { return GetInt("p8", 0); }
            set { SetInt("p8", value); }
        }
        // 攻略绑点次数
        public int AtkPointTimes
        {
            get { return GetInt("p9", 0); }
            set { SetInt("p9", value); }
        }
    }
}
