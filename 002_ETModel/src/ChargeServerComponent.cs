/*
 * Holds the charge server's timed Scanner and answers read-only queries on OrderLog records in the
 * Mongo.Charge collection. Orders can be found by bill number, by role plus platform order id, or
 * listed per role, either all of them or only those in one OrderState. Every list query returns at
 * most 500 records, and nothing here writes orders.
 */
using System;
using System.Collections.Generic;
using MongoDB.Bson.Serialization.Attributes;
using MongoDB.Driver;

namespace ETModel
{
    public class ChargeServerComponent: SingleComponent<ChargeServerComponent>
    {
        public Scanner Scanner; // 定时任务

        /// <summary>
        /// Disposes the scanner and clears the field, so a later call finds null and does nothing.
        /// </summary>
        protected override void OnDisposed()
        {
            Scanner?.Dispose();
            Scanner = null;
        }

        /// <summary>
        /// 指定账单号查询。
        /// </summary>
        /// <param name="billNo"></param>
        /// <returns>不存在返回 null。</returns>
        public async ETTask<OrderLog> QueryAsync(string billNo)
        {
            // Matches on the primary key, the Id that RadixHelper.UID gives for billNo. The stored
            // BillNo field is not compared.
            return await Mongo.Charge.FindAsync<OrderLog>(x => x.Id == RadixHelper.UID(billNo));
        }

        /// <summary>
        /// 查指定角色某次充值金额。
        /// </summary>
        /// <param name="role"></param>
        /// <param name="orderId">平台给的订单号</param>
        /// <returns></returns>
        public async ETTask<OrderLog> QueryAsync(string role, string orderId)
        {
            // Both the role Guid and the platform OrderId must be equal; neither alone is enough.
            return await Mongo.Charge.FindAsync<OrderLog>(x => x.Guid == role && x.OrderId == orderId);
        }

        /// <summary>
        /// 查指定角色所有充值记录。
        /// </summary>
        /// <param name="guid"></param>
        public async ETTask<List<OrderLog>> QueryRoleAllAsync(string guid)
        {
            // Any state is included, and the limit cuts the result at 500 records, so a role with
            // more orders gets a partial list.
            return await Mongo.Charge.FindManyAsync<OrderLog>(x => x.Guid == guid, limit: 500);
        }

        /// <summary>
        /// 查指定角色创建的充值记录。
        /// </summary>
        /// <param name="guid"></param>
        public async ETTask<List<OrderLog>> QueryRoleBuildAsync(string guid)
        {
            // Same role filter, narrowed to State == OrderState.Build (0).
            return await Mongo.Charge.FindManyAsync<OrderLog>(x => x.Guid == guid && x.State == OrderState.Build,
                limit: 500);
        }

        /// <summary>
        /// 查指定角色已付款的记录。
        /// </summary>
        /// <param name="guid"></param>
        public async ETTask<List<OrderLog>> QueryRolePaidAsync(string guid)
        {
            // Same role filter, narrowed to OrderState.Paid (1).
            return await Mongo.Charge.FindManyAsync<OrderLog>(x => x.Guid == guid && x.State == OrderState.Paid,
                limit: 500);
        }

        /// <summary>
        /// 查指定角色已发货的记录。
        /// </summary>
        /// <param name="guid"></param>
        public async ETTask<List<OrderLog>> QueryRoleShippedAsync(string guid)
        {
            // Same role filter, narrowed to OrderState.Shipped (2).
            return await Mongo.Charge.FindManyAsync<OrderLog>(x => x.Guid == guid && x.State == OrderState.Shipped,
                limit: 500);
        }

        /// <summary>
        /// 查指定角色已退款的记录。
        /// </summary>
        /// <param name="guid"></param>
        public async ETTask<List<OrderLog>> QueryRoleRefundAsync(string guid)
        {
            // Same role filter, narrowed to OrderState.Refund (5).
            return await Mongo.Charge.FindManyAsync<OrderLog>(x => x.Guid == guid && x.State == OrderState.Refund,
                limit: 500);
        }

        /// <summary>
        /// 查指定角色已消耗透支的记录。
        /// </summary>
        /// <param name="guid"></param>
        public async ETTask<List<OrderLog>> QueryRoleConsumedAsync(string guid)
        {
            // Same role filter, narrowed to OrderState.Consumed (6).
            return await Mongo.Charge.FindManyAsync<OrderLog>(x => x.Guid == guid && x.State == OrderState.Consumed,
                limit: 500);
        }
    }
}
