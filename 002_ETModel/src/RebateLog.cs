/*
 * Maps one overdraft-allowance use to a Mongo document keyed by a long Id, holding account,
 * amount, state, receiving role and time. It also gives a shortcut to the driver's update builder.
 */
using MongoDB.Bson.Serialization.Attributes;
using MongoDB.Driver;

namespace ETModel
{
    /// <summary>
    /// 透支额度使用日志。
    /// </summary>
    [BsonIgnoreExtraElements]
    public class RebateLog
    {
        public const int StateNull = 0; // 默认值
        public const int StateApply = 1; // 申请派发。

        [BsonId]
        public long Id;

        public string Account; // 充值账户
        public int Amount; // 使用额度
        public int State; // 当前状态
        public string Role; // 领取角色
        public string Time; // 领取时间

        public static UpdateDefinitionBuilder<RebateLog> Updater => Builders<RebateLog>.Update;
    }
}
