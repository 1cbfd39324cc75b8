/*
 * Defines the rally match theme module and its data. The data stores the player id at each rank
 * under the rank number written as a string key. Readers walk ranks 1 through Count, so they
 * expect one entry per rank with no gaps.
 */
using MongoDB.Bson.Serialization.Attributes;

namespace ETModel
{
    /// <summary>
    /// 集结赛
    /// </summary>
    public class RallyMatchModule : ZoneThemeModule<RallyMatchData>
    {
        public override string Name => "RallyMatch";

        protected override RallyMatchData Create(string key, DData data, bool markAsDirty)
        {
            return new RallyMatchData(key, data, markAsDirty);
        }
    }

    /// <summary>
    /// 主题数据
    /// </summary>
    [BsonIgnoreExtraElements(Inherited = true)]
    public class RallyMatchData : ThemeModuleData
    {
        // 是否开启
        public bool IsActive => Count > 0;

        /// <summary>
        /// 按排名
        /// </summary>
        public string GetRank(int rank) => GetString(rank.ToString());

        /// <summary>
        /// 按玩家
        /// </summary>
        public int GetRank(string role)
        {
            // Linear scan over ranks 1 to Count. The first matching rank is returned, and 0 means
            // the role holds no rank.
            for (int i = 1; i <= Count; i++)
            {
                if (GetRank(i) == role)
                    return i;
            }

            return 0;
        }

        /// <summary>
        /// 保存排名
        /// </summary>
        public void SetRank(int rank, string role) => SetString(rank.ToString(), role);

        /// <summary>
        /// 排名记录
        /// </summary>
        public RankRecord[] GetRankRecords()
        {
            if (!IsActive)
                return null;

            // Slot i holds rank i + 1, so with Count 3 the array reads keys 1, 2 and 3 in order.
            var records = new RankRecord[Count];

            for (int i = 0; i < Count; i++)
            {
                int rank = i + 1;
                records[i] = new RankRecord {Guid = GetRank(rank), Rank = rank};
            }

            return records;
        }

        public RallyMatchData(string index, DData data, bool markAsDirty = false) : base(index, data, markAsDirty)
        {
        }
    }
}
