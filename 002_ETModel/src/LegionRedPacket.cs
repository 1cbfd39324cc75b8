/*
 * A single legion red packet entity, identified by its index. It stores the owner's guid and name,
 * a task id, a random reward id, a creation time and a nested DData of player data under keys p1
 * to p6.
 */
namespace ETModel
{
    public class LegionRedPacket : ILegionEntity
    {
        public string Guid { get { return m_Index; } }

        public LegionRedPacket(DContainer container, string index, DData db, bool isDirty) :
            base(container, index, db, isDirty)
        {
        }

        // 玩家Guid
        public string PlayerGuid
        {
            get { return GetString("p1", null); }
            set { SetString("p1", value); }
        }

        // 玩家名
        public string PlayerName
        {
            get { return GetString("p2", null); }
            set { SetString("p2", value); }
        }

        // 任务Id
        public int TaskId
        {
            get { return GetInt("p3", 0); }
            set { SetInt("p3", value); }
        }

        // 随机奖励
        public int RandomId
        {
            get { return GetInt("p4", 0); }
            set { SetInt("p4", value); }
        }

        // 创建时间
        public int CreateTime
        {
            // CreateTime is stored as an int here, unlike the long timestamps in the other legion
            // objects.
            get { return GetInt("p5", 0); }
            set { SetInt("p5", value); }
        }

        // 玩家数据
        public DData PlayerData
        {
            // PlayerData is a nested DData stored as a single value under p6.
            get { return GetData("p6"); }
            set { SetData("p6", value); }
        }
    }
}
