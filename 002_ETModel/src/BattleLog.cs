using System.Linq;
using MongoDB.Driver;

namespace ETModel
{
    /// <summary>
    /// One stored battle replay, and the store of them: each ABattleLog subclass is a collection of
    /// the log database (named after the subclass), with one document per group whose Datas keep at
    /// most Capacity entries in the subclass's GetSortDefinition order. Writes are not awaited.
    /// </summary>
    public class BattleLog
    {
        /// <summary>
        /// The id Save returns, unique in the group.
        /// </summary>
        public string Id { get; set; }

        /// <summary>
        /// The time or the power the replay was saved with; the subclasses sort by it.
        /// </summary>
        public long Value { get; set; }

        public byte[] Data { get; set; }

        private static class Of<T> where T : ABattleLog, new()
        {
            public static readonly T Log = new T();
        }

        public static void Clear<T>() where T : ABattleLog, new()
        {
            Mongo.Log.DeleteManyAsync(Builders<T>.Filter.Empty).Coroutine();
        }

        /// <summary>
        /// Adds the replay to the group's document (made if missing); past Capacity the entries
        /// last in the sort order are dropped, this one too if it sorts last.
        /// </summary>
        public static string Save<T>(long group, byte[] bytes, long value) where T : ABattleLog, new()
        {
            var log = new BattleLog { Id = IdGenerater.GenerateId().UID(), Value = value, Data = bytes };
            var update = Builders<T>.Update.PushEach(x => x.Datas, new[] { log }, Of<T>.Log.Capacity, null, Of<T>.Log.GetSortDefinition());
            Mongo.Log.UpdateAsync<T>(x => x.Id == group, update, true).Coroutine();
            return log.Id;
        }

        /// <summary>
        /// Null when the group or the replay is not stored.
        /// </summary>
        public static async ETTask<byte[]> QueryAsBinAsync<T>(long group, string id) where T : ABattleLog, new()
        {
            T logs = await Mongo.Log.FindAsync<T>(x => x.Id == group);
            return logs?.Datas?.FirstOrDefault(x => x.Id == id)?.Data;
        }

        public static void Delete<T>(long group, string id) where T : ABattleLog, new()
        {
            Mongo.Log.UpdateAsync<T>(x => x.Id == group, Builders<T>.Update.PullFilter(x => x.Datas, x => x.Id == id)).Coroutine();
        }
    }
}
