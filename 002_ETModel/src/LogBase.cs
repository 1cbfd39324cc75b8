/*
 * Pooled base for MongoDB log records. Create takes an instance from Pool and gives it a generated
 * id. Subclasses then call Log with a role, which copies the role fields, stamps the formatted
 * game time and starts a fire-and-forget insert that disposes the record once written.
 */
using System;


using MongoDB.Bson.Serialization.Attributes;

namespace ETModel
{
    /// <summary>
    /// 日志基类
    /// </summary>
    [BsonIgnoreExtraElements(Inherited = true)]
    public abstract class LogBase<T> : Pool<T> where T : LogBase<T>, new()
    {
        /// <summary>
        /// Id
        /// </summary>
        [BsonId]
        public long Id { get; set; }
        /// <summary>
        /// 角色ID
        /// </summary>
        public string Guid { get; set; }
        /// <summary>
        /// 角色名
        /// </summary>
        public string Name { get; set; }
        /// <summary>
        /// 角色等级
        /// </summary>
        public int Level { get; set; }
        /// <summary>
        /// 记录时间
        /// </summary>
        public string LogTime { get; set; }

        public static T Create()
        {
            var log = Pool<T>.Take(true);
            log.Id = IdGenerater.GenerateId();
            return log;
        }
        
        protected void Log(Role role)
        {
            Guid = role.Guid;
            Name = role.Name;
            Level = role.Level;
            LogTime = DateMgr.Game.NowFormat;
            Save();
        }
        
        protected void Save()
        {
            // Coroutine starts the save without awaiting it, so Log returns before the insert
            // finishes.
            SaveAsync().Coroutine();
        }
        
        protected async ETVoid SaveAsync()
        {
            await ETModel.Mongo.Log.InsertAsync((T)this);
            // Dispose comes after the awaited insert, so the instance stays intact while it is
            // written. An exception from the insert skips Dispose.
            Dispose();
        }

        protected LogBase()
        {
            
        }
    }
}
