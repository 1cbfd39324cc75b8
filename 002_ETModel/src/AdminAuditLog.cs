/*
 * Records admin operations in the Admin Mongo collection, one document per transaction id. Each
 * document holds the operator account, the action, JSON-serialized arguments, a formatted time and
 * a result text in Error. TryInsertAsync looks the id up first so a transaction is recorded only
 * once. Update later writes text into Error for an id, and a replay of that id gets the text back.
 * Log and Save insert without the lookup, and the caller does not wait for them.
 */
using System;
using System.Runtime.CompilerServices;
using MongoDB.Bson;
using MongoDB.Bson.Serialization.Attributes;
using MongoDB.Driver;

namespace ETModel
{
    [BsonIgnoreExtraElements]
    public class AdminAuditLog : Pool<AdminAuditLog>
    {
        /// <summary>
        /// id
        /// </summary>
        [BsonId]
        public string Id;

        /// <summary>
        /// 操作用户
        /// </summary>
        public string User;

        /// <summary>
        /// 指令
        /// </summary>
        public string Action;

        /// <summary>
        /// 参数表
        /// </summary>
        public string Memo;

        /// <summary>
        /// 指令时间
        /// </summary>
        public string Time;

        /// <summary>
        /// 错误信息
        /// </summary>
        public string Error;

        #region 扩展

        public static UpdateDefinitionBuilder<AdminAuditLog> Updater => Builders<AdminAuditLog>.Update;

        public override string ToString()
        {
            return this.ToJson();
        }

        /// <summary>
        /// 尝试插入
        /// </summary>
        public static async ETTask<DData> TryInsertAsync(AdminUser user, string transactionId, string oper, DData args)
        {
            // 重复指令(一个事务操作只接受一次)
            var document = await Mongo.Admin.FindAsync<AdminAuditLog>(v => v.Id == transactionId);
            // An existing document with a non-empty Id means this transaction id was already seen,
            // so the operation is not recorded again.
            if (document != null && !string.IsNullOrEmpty(document.Id))
            {
                var jsonUser = document.Error;
                // Error holds the replay result as JSON. Empty or missing gives DData.Empty,
                // otherwise the stored JSON is restored. Either way a non-null result tells the
                // caller the id was a duplicate.
                return string.IsNullOrEmpty(jsonUser) ? DData.Empty : DData.RestoreJson(jsonUser);
            }

            // 插入记录
            using (var insertDocument = Pool<AdminAuditLog>.Take(true))
            {
                insertDocument.Id = transactionId;
                insertDocument.User = user.Account;
                insertDocument.Action = oper;
                insertDocument.Memo = Serializer.JsonText.Serialize(args);
                insertDocument.Time = DateMgr.Game.NowFormat;

                // The pooled document is filled and inserted inside the using block, so the insert
                // is awaited before the block disposes it.
                await Mongo.Admin.InsertAsync(insertDocument);
            }

            // Null tells the caller this is a first-time transaction that has just been recorded.
            return null;
        }

        /// <summary>
        /// 更新错误
        /// </summary>
        public static void Update(string transactionId, string error)
        {
            var updater = Updater
                .Set(v => v.Error, error);
            
            // The update is started with Coroutine() and not awaited, so this method returns
            // before the write completes.
            Mongo.Admin.UpdateAsync<AdminAuditLog>(v => v.Id == transactionId, updater).Coroutine();
        }

        /// <summary>
        /// 尝试插入
        /// </summary>
        public static void Log(AdminUser user, string transactionId, string oper, DData args)
        {
            // Unlike TryInsertAsync, no duplicate lookup is made, and the insert is not awaited by
            // the caller.
            Save(transactionId, user.Account, oper, args).Coroutine();
        }

        /// <summary>
        /// 保存
        /// </summary>
        private static async ETVoid Save(string tractionId, string account, string oper, DData args)
        {
            // 插入记录
            using (var insertDocument = Pool<AdminAuditLog>.Take(true))
            {
                insertDocument.Id = tractionId;
                insertDocument.User = account;
                insertDocument.Action = oper;
                insertDocument.Memo = Serializer.JsonText.Serialize(args);
                insertDocument.Time = DateMgr.Game.NowFormat;
                await Mongo.Admin.InsertAsync(insertDocument);
            }
        }

        #endregion
    }
}
