using System;
using MongoDB.Bson;
using MongoDB.Bson.Serialization.Attributes;
using MongoDB.Driver;


namespace ETModel
{
    /// <summary>
    /// 充值订单状态
    /// </summary>
    public class OrderState
    {
        // 构建
        public const int Build = 0;

        /// <summary>
        /// 已付款
        /// </summary>
        public const int Paid = 1;

        /// <summary>
        /// 已发货
        /// </summary>
        public const int Shipped = 2;

        /// <summary>
        /// 发货失败
        /// </summary>
        public const int Failed = 3;

        /// <summary>
        /// 订单过期
        /// </summary>
        public const int Expired = 4;

        /// <summary>
        /// 已退款
        /// </summary>
        public const int Refund = 5;

        /// <summary>
        /// 已消费
        /// </summary>
        public const int Consumed = 6;
    }

    /// <summary>
    /// 充值订单数据表
    /// </summary>
    [BsonIgnoreExtraElements]
    public class OrderLog : Pool<OrderLog>
    {
        /// <summary>
        /// This is the internal order id and is separate from both BillNo and OrderId.
        /// </summary>
        [BsonId]
        public long Id; // 订单ID。注意不是移动平台的口袋币订单号。

        public string Account; // 充值账号
        public string Channel; // 市场渠道，非SDK平台

        public string Guid; // 角色ID
        public string Name; // 角色名

        public string BillNo; // 账单号，此ID对应SDK平台的订单ID

        public string OrderId; // 平台订单号
        public bool Sandbox; // 沙盒
        public string Product; // 商品关键词
        public string GiftType; // 礼包类型
        public int GiftId; // 礼包默认索引几档
        public string Currency; // 贷币符号
        public int Price; // 贷币价格
        public string DealCurrency; // 实际付款符号
        public int DealPrice; // 实际付款价格
        public string PayMode; // 付款模式，如：支付宝，微信等
        public int Dist; // 实际获得的充值币钻数量
        /// <summary>
        /// Use the OrderState constants here. The queries match this field against exactly those
        /// values.
        /// </summary>
        public int State; // 订单状态：0 建立，1 已付款，2 已发货，3 发货失败，4 订单过期，5 已退款，6 已消费
        public string Time; // 充值时间
        public string OpTime; // 操作时间
        public string Checksum; // 校验串
        public string Memo; // 注解，如发货失败原因

        /// <summary>
        /// Shortcut for building partial updates on this collection.
        /// </summary>
        public static UpdateDefinitionBuilder<OrderLog> Updater => Builders<OrderLog>.Update;

        public override string ToString()
        {
            return this.ToJson();
        }

        /// <summary>
        /// 获取有效的计价金额。
        /// 由于沙箱模式说是实际计费是 1 元的，所以订单的金额会是 1 元而不是 6 元，故特殊处理。
        /// </summary>
        /// <returns></returns>
        public int GetPrice()
        {
            // Sandbox pricing applies only when the order is flagged sandbox and the app also
            // supports sandbox. If either is false, the stored Price is used.
            if (Sandbox && App.SupportSandbox)
            {
                // Fixed price in the smallest currency unit, where 100 is 1 yuan. For example, a
                // 600 order bought in sandbox is billed as 100.
                return 100;
            }

            return Price;
        }

        /// <summary>
        /// 是否是沙盒模式充值。
        /// </summary>
        /// <returns></returns>
        public bool IsSandbox()
        {
            // Uses the same two conditions as GetPrice, so the two methods always agree.
            return Sandbox && App.SupportSandbox;
        }
    }

    /// <summary>
    /// 充值订单绑定角色日志
    /// </summary>
    [BsonIgnoreExtraElements]
    public class OrderBindLog
    {
        /// <summary>
        /// The key is the platform order id, so each platform order can be bound to only one bill.
        /// </summary>
        [BsonId]
        public string Id; // 平台订单ID

        public string BillNo; // 账单号，此ID对应SDK平台的订单ID
    }

    /// <summary>
    /// 补发日志
    /// </summary>
    [BsonIgnoreExtraElements]
    public class ReshipLog
    {
        /// <summary>
        /// Keyed by order id, so each order holds at most one reship record.
        /// </summary>
        [BsonId]
        public long Id; // 订单ID

        public string BillNo; // 账单号，此ID对应SDK平台的订单ID
    }

    /// <summary>
    /// 充值订单操作日志表
    /// </summary>
    [BsonIgnoreExtraElements]
    public class OrderOperLog : Pool<OrderOperLog>
    {
        /// <summary>
        /// 角色已创建SDK账户。
        /// </summary>
        public const int Registered = 101;

        /// <summary>
        /// SDK平台已处理订单。
        /// </summary>
        public const int NotifyDone = 102;

        /// <summary>
        /// 系统推送订单。
        /// </summary>
        public const int Shipment = 103;

        /// <summary>
        /// 已处理VIP订单钻石补偿。
        /// </summary>
        public const int RepayDone = 104;

        /// <summary>
        /// 透支消耗失败。
        /// </summary>
        public const int ConsumeFail = 502;

        /// <summary>
        /// 退款失败。
        /// </summary>
        public const int RefundFail = 504;

        /// <summary>
        /// The id comes from IdGenerater for each log call, so repeated operations on the same bill
        /// each get their own row.
        /// </summary>
        [BsonId]
        public long Id;

        public int Oper; // 操作类型
        public string Guid; // 角色ID
        public string BillNo; // 账单号，此ID对应SDK平台的"订单ID"
        public string OrderId; // SDK平台的平台订单号
        public string Memo; // 注解
        public string Time; // 操作时间

        public override string ToString()
        {
            return this.ToJson();
        }

        /// <summary>
        /// Call this.
        /// </summary>
        /// <param name="oper"></param>
        /// <param name="guid"></param>
        /// <param name="billNo"></param>
        /// <param name="orderId"></param>
        /// <param name="memo"></param>
        public static void Log(int oper, string guid, string billNo, string orderId = "", string memo = "")
        {
            // Fire-and-forget. The caller does not wait for the insert, and any insert failure
            // does not reach the caller.
            Save(oper, guid, billNo, orderId, memo).Coroutine();
        }

        private static async ETVoid Save(int oper, string guid, string billNo, string orderId, string memo)
        {
            // The pooled object is returned when Save ends, after the insert has been awaited.
            using var obj = Pool<OrderOperLog>.Take(true);
            obj.Id = IdGenerater.GenerateId();
            obj.Oper = oper;
            obj.Guid = guid;
            obj.BillNo = billNo;
            obj.OrderId = orderId;
            obj.Memo = memo;
            obj.Time = DateMgr.Game.NowFormat;
            await Mongo.Charge.InsertAsync(obj);
        }
    }
}
