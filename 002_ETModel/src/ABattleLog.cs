/*
 * Abstract MongoDB-mapped base for battle-log documents. It holds a long id and an array of
 * BattleLog entries, keeps Capacity out of storage, and has a sort definition that defaults to
 * null.
 */
using MongoDB.Bson.Serialization.Attributes;
using MongoDB.Driver;

namespace ETModel
{
    /// <summary>
    /// 战报基类
    /// </summary>
    [BsonIgnoreExtraElements(Inherited = true)]
    public abstract class ABattleLog
    {
        [BsonIgnore]
        public abstract int Capacity { get; }
        /// <summary>
        /// Id
        /// </summary>
        [BsonId]
        public long Id { get; set; }
        /// <summary>
        /// 战报
        /// </summary>
        public BattleLog[] Datas { get; set; }

        public virtual SortDefinition<BattleLog> GetSortDefinition()
        {
            return null;
        }
    }
}
