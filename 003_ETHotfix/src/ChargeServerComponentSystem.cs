/*
 * Runs the charge server's order lifecycle against the Charge MongoDB database. Gateway commands
 * register bills, mark them paid by hand, consumed or refunded. Every state change recomputes the
 * order's checksum and then does an update that matches only the expected earlier state. Paid
 * orders are pushed to their Dist server through an inner command. A failed push leaves a
 * ReshipLog row, and a periodic scanner retries those rows, checking the stored checksum first and
 * deleting the row once delivery succeeds. The master instance also creates indexes and seeds
 * rebate rows from RebateConfigCategory at init, and CMD_G2C_APPLY_REBATE later claims those rows.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ETModel;
using MongoDB.Driver;
namespace ETHotfix
{
	/// <summary>
	/// Forwards the framework's Awake to ChargeServerComponentSystem.Awake, so the reship scanner
	/// starts as soon as the component is created.
	/// </summary>
	[ObjectSystem]
    public class ChargeServerAwakeSystem : AwakeSystem<ChargeServerComponent>
	{
		public override void Awake(ChargeServerComponent self)
		{
			ChargeServerComponentSystem.Awake(self);
		}
	}

	/// <summary>
	/// Forwards the framework's Load to ChargeServerComponentSystem.Load, which rebinds the
	/// scanner's callback to the Scan of the code now loaded.
	/// </summary>
	[ObjectSystem]
	public class ChargeServerLoadSystem : LoadSystem<ChargeServerComponent>
	{
		public override void Load(ChargeServerComponent self)
		{
			ChargeServerComponentSystem.Load(self);
		}
	}

    public static class ChargeServerComponentSystem
    {
        /// <summary>
        /// The reship scan period (60 s) is not fixed by any file.
        /// </summary>
        public static void Awake(this ChargeServerComponent self)
        {
            // The first run waits a random delay below 10000, passed to Scanner.Delay, so
            // instances started together do not make their first scan at the same moment; after
            // that Scan runs every 60.
            self.Scanner = Scanner.Delay(RandomX.I.Next(10000), 60, self.Scan, nameof(ChargeServerComponent));
        }

        public static void Load(this ChargeServerComponent self)
        {
            // Swaps the scanner's callback for the current Scan delegate; the null-conditional
            // skips a component whose Scanner was never created.
            self.Scanner?.Set(self.Scan);
        }

        public static async ETTask Init(this ChargeServerComponent self)
        {
            // Only the master creates indexes and seeds rebate rows, so these one-off writes
            // happen once and not on every charge server.
            if (App.Config.ChargeServer.IsMaster)
            {
                await self.CreateIndexesAsync();
                await self.LoadRebateAsync();
            }
        }

        public static void CreateIndexes(this ChargeServerComponent self)
        {
            if (App.Config.ChargeServer.IsMaster)
            {
                // Fire-and-forget variant of CreateIndexesAsync; the caller does not wait for the
                // indexes to exist.
                self.CreateIndexesAsync().Coroutine();
            }
        }

        public static async ETTask CreateIndexesAsync(this ChargeServerComponent self)
        {
            // BillNo and Guid indexes serve the lookups by bill number and the per-player queries
            // on orders and operation logs.
            await Mongo.Client.CreateIndexesAsync<OrderLog>("Charge", new[] {
                new CreateIndexModel<OrderLog>(Mongo.IndexKeys<OrderLog>().Ascending(x => x.BillNo)),
                new CreateIndexModel<OrderLog>(Mongo.IndexKeys<OrderLog>().Ascending(x => x.Guid)) });

            await Mongo.Client.CreateIndexAsync<ReshipLog>("Charge",
                new CreateIndexModel<ReshipLog>(Mongo.IndexKeys<ReshipLog>().Ascending(x => x.BillNo)));

            await Mongo.Client.CreateIndexesAsync<OrderOperLog>("Charge", new[] {
                new CreateIndexModel<OrderOperLog>(Mongo.IndexKeys<OrderOperLog>().Ascending(x => x.Guid)),
                new CreateIndexModel<OrderOperLog>(Mongo.IndexKeys<OrderOperLog>().Ascending(x => x.BillNo)) });
        }

        /// <summary>
        /// The checksum covers only these fields. Checksum, OrderId, PayMode, OpTime, Account and
        /// Name are not in it. Any change to a covered field, such as State, Time or DealPrice,
        /// must be followed by a recompute before the write. Otherwise DoReshipAsync later sees a
        /// mismatch and refuses to redeliver the order.
        /// </summary>
        public static string MakeChecksum(this ChargeServerComponent self, OrderLog order)
        {
            return Security.MakeChecksum(order.BillNo, order.Guid, order.Channel, order.Product, order.Currency, order.Price, order.DealCurrency, order.DealPrice, order.Time, order.Dist, order.State, order.Memo);
        }

        public static void Delivery(this ChargeServerComponent self, OrderLog order)
        {
            self.DeliveryAsync(order, false).Coroutine();
        }

        private static async ETTask DeliveryAsync(this ChargeServerComponent self, OrderLog order, bool reship)
        {
            // Builds the delivery request for the Dist server, signed by StoreComponent over the
            // identity and payment fields.
            DData args = new DData();
            args.Set("guid", order.Guid);
            args.Set("billNo", order.BillNo);
            args.Set("orderId", order.OrderId);
            args.Set("paid", order.DealPrice);
            args.Set("currency", order.DealCurrency);
            args.Set("paymode", order.PayMode);
            args.Set("sign", StoreComponent.Instance.MakeChecksum(order.Guid, order.BillNo, order.OrderId, order.PayMode, order.DealCurrency, order.DealPrice));
            // Sends the request to the server numbered order.Dist and waits for its reply; any
            // non-success reply counts as a failed delivery.
            DData rsp = await InnerCommand.Send(order.Dist, 7005, args);
            if (!ErrType.IsSuccess(rsp))
            {
                Tracer.Charge.Trace("Fail to delivery bill({0}/{1}), with reason: {2}", order.Guid, order.BillNo, ErrType.GetErrorDesc(rsp));
                // A first failed attempt queues a ReshipLog row. A failed reship adds nothing,
                // because its existing row stays in place and the next scan tries again.
                if (!reship)
                {
                    await self.AddReshipAsync(order);
                }
                return;
            }
            // State, Time and the checksum change together in memory first, so the checksum is
            // computed over the values that are written.
            order.State = 2;
            order.Time = DateMgr.Game.NowFormat;
            order.Checksum = self.MakeChecksum(order);
            var updater = OrderLog.Updater
                .Set(x => x.State, order.State)
                .Set(x => x.Time, order.Time)
                .Set(x => x.Checksum, order.Checksum);
            // The filter requires State == 1, so an order that another path has already moved out
            // of state 1 is not overwritten.
            await Mongo.Charge.UpdateAsync<OrderLog>(x => x.Id == order.Id && x.State == 1, updater);
            OrderOperLog.Log(103, order.Guid, order.BillNo, order.OrderId, "");
            if (reship)
            {
                // A successful redelivery removes the queued row, which stops the scanner from
                // picking this order up again.
                await self.DelReshipAsync(order.BillNo);
            }
        }

        private static async ETTask AddReshipAsync(this ChargeServerComponent self, OrderLog orderLog)
        {
            // The row takes the order's Id as its own, so replacing by that Id keeps a single
            // reship row per order however often delivery fails.
            ReshipLog log = new ReshipLog { BillNo = orderLog.BillNo, Id = orderLog.Id };
            int times = 0;
            do
            {
                try
                {
                    await Mongo.Charge.ReplaceAsync(v => v.Id == log.Id, log, true);
                    return;
                }
                catch (Exception ex)
                {
                    // Retries up to five attempts in all, waiting times × 1000 ms between them:
                    // 1000, 2000, 3000, then 4000 ms. After the fifth failure times is 5, so the
                    // error is logged and the loop ends.
                    times++;
                    if (times < 5)
                    {
                        await TimerComponent.Instance.WaitAsync(times * 1000);
                        continue;
                    }
                    Log.Error(ex);
                    Log.Error($"AddReshipAsync fail of {log.BillNo}");
                }
            } while (times < 5);
        }

        public static async ETTask AddReshipAsync(this ChargeServerComponent self, string billNo)
        {
            // billNo.UID() gives the order's Id; an unknown bill number queues nothing and reports
            // nothing.
            OrderLog orderLog = await Mongo.Charge.FindAsync<OrderLog>(v => v.Id == billNo.UID());
            if (orderLog != null)
            {
                await self.AddReshipAsync(orderLog);
            }
        }

        public static async ETTask DelReshipAsync(this ChargeServerComponent self, string billNo)
        {
            // Deletes by the Id derived from the bill number, which is the same Id AddReshipAsync
            // stored.
            await Mongo.Charge.DeleteAsync<ReshipLog>(v => v.Id == billNo.UID());
        }

        private static void Scan(this ChargeServerComponent self)
        {
            // Scans are skipped until the application reports ready.
            if (!App.IsReady)
            {
                return;
            }
            self.DoScan().Coroutine();
        }

        private static async ETVoid DoScan(this ChargeServerComponent self)
        {
            // Each instance reads its own page of up to 200 rows with an empty filter: offset =
            // 200 × App.Config.Index. For example, Index 2 reads from row 400.
            int batCount = 200;
            int offset = batCount * App.Config.Index;
            List<ReshipLog> list = await Mongo.Charge.FindManyAsync(Mongo.Filter<ReshipLog>().Empty, null, null, batCount, offset);
            if (list != null && list.Count > 0)
            {
                // All reships in the batch run at once, and the scan waits for every one of them
                // to finish.
                using (MultiTask task = MultiTask.Create())
                {
                    foreach (var value in list)
                    {
                        task.Add(self.DoReshipAsync(value));
                    }
                    await task.Run();
                }
            }
        }

        private static async ETTask DoReshipAsync(this ChargeServerComponent self, ReshipLog value)
        {
            // Only orders still in state 1 qualify. If the order is gone, has moved on, or carries
            // a different BillNo, the row is stale and is deleted.
            OrderLog orderLog = await Mongo.Charge.FindAsync<OrderLog>(x => x.Id == value.Id && x.State == 1);
            if (orderLog == null || orderLog.BillNo != value.BillNo)
            {
                await self.DelReshipAsync(value.BillNo);
                return;
            }
            string checksum = self.MakeChecksum(orderLog);
            // On a mismatch the stored fields do not match their checksum. The order is not
            // delivered and the row is kept, so the trace repeats on every scan.
            if (checksum != orderLog.Checksum)
            {
                Tracer.Charge.Trace("Fail to delivery bill({0}/{1}), with bad checksum({2}/{3})",
                    orderLog.Guid, orderLog.BillNo, orderLog.Checksum, checksum);
                return;
            }
            // Passing reship = true means a failure adds no new row and a success deletes the
            // existing one.
            await self.DeliveryAsync(orderLog, true);
        }

        public static async ETTask<DData> CMD_G2C_REGISTER_BILL(this ChargeServerComponent self, DData args)
        {
            // A fresh bill number is generated up front and is kept only if this orderId has no
            // earlier binding.
            string billNo = IdGenerater.GenerateId().UID();
            string orderId = args.QueryString("orderId");
            if (!string.IsNullOrEmpty(orderId))
            {
                bool success = true;
                try
                {
                    // The binding's Id is the orderId, so a repeated orderId makes the insert
                    // throw. Any exception here is treated as an existing binding.
                    await Mongo.Charge.InsertAsync(new OrderBindLog { Id = orderId, BillNo = billNo });
                }
                catch (Exception)
                {
                    success = false;
                }
                if (!success)
                {
                    // Reuses the bill already bound to this orderId. A state 0 order returns its
                    // stored details again, and any other state is rejected.
                    OrderBindLog bindLog = await Mongo.Charge.FindAsync<OrderBindLog>(x => x.Id == orderId);
                    if (bindLog != null && !string.IsNullOrEmpty(bindLog.BillNo))
                    {
                        billNo = bindLog.BillNo;
                        OrderLog order0 = await self.QueryAsync(billNo);
                        // When the bound bill has no order yet (null or Id 0), control falls
                        // through and a new order is created under the bound bill number.
                        if (order0 != null && order0.Id > 0)
                        {
                            if (order0.State != 0)
                            {
                                return ResponseUtil.CommonError("Charge_OrderBadState");
                            }
                            else
                            {
                                return new DData("billNo", order0.BillNo, "price", order0.GetPrice(), "sandbox", order0.IsSandbox());
                            }
                        }
                    }
                    else
                    {
                        // A binding that is missing or has an empty BillNo is reported as a
                        // nonexistent order.
                        return ResponseUtil.CommonError("Charge_OrderNoExist");
                    }
                }
            }
            // The pooled OrderLog is disposed at the end of the using block, after the insert and
            // the response have used it.
            using (OrderLog order = Pool<OrderLog>.Take(true))
            {
                order.Id = billNo.UID();
                order.BillNo = billNo;
                order.Account = args.QueryString("account");
                order.Channel = args.QueryString("channel");
                order.Guid = args.QueryString("guid");
                order.Name = args.QueryString("name");
                order.Sandbox = args.QueryBoolean("sandbox");
                order.Product = args.QueryString("product");
                order.GiftType = args.QueryString("giftt", string.Empty);
                order.GiftId = args.QueryInt("gifti");
                order.Currency = args.QueryString("currency");
                order.Price = args.QueryInt("price");
                order.DealPrice = args.QueryInt("pay");
                order.Dist = args.QueryInt("dist");
                // New orders start in state 0. Time and State are set before the checksum because
                // both are part of it.
                order.State = 0;
                order.Time = DateMgr.Game.NowFormat;
                order.Checksum = self.MakeChecksum(order);
                await Mongo.Charge.InsertAsync(order);
                OrderOperLog.Log(101, args.QueryString("guid"), order.BillNo, "", "");
                return new DData("billNo", order.BillNo, "price", order.GetPrice(), "sandbox", order.IsSandbox());
            }
        }

        public static void InsertRebate(this ChargeServerComponent self)
        {
            self.InsertRebateAsync().Coroutine();
        }

        public static async ETTask LoadRebateAsync(this ChargeServerComponent self)
        {
            // If Mongo holds fewer RebateLog rows than there are configs, the first logCount
            // configs in enumeration order are skipped and the rest are inserted. For example, 10
            // configs and 7 rows means the last 3 configs are inserted.
            int count = RebateConfigCategory.Instance.Count;
            if (count > 0)
            {
                long logCount = await Mongo.Charge.TotalAsync<RebateLog>();
                if (logCount < count)
                {
                    await self.InsertRebateAsync(logCount);
                }
            }
        }

        public static async ETTask InsertRebateAsync(this ChargeServerComponent self, long skip = 0)
        {
            using (MultiTask task = MultiTask.Create())
            {
                foreach (var config in RebateConfigCategory.Instance.Values)
                {
                    // skip counts down once per config, so exactly the first skip entries of
                    // Values are passed over.
                    if (skip > 0)
                    {
                        skip--;
                        continue;
                    }
                    task.Add(DoWorkAsync(config));
                }
                await task.Run();
            }

            async ETTask DoWorkAsync(RebateConfig config)
            {
                // Each insert catches its own exception, so one failing config is logged and the
                // others still complete.
                try
                {
                    RebateLog log = new RebateLog { Account = config.Account, Id = config.Id, Amount = config.Charged };
                    await Mongo.Charge.InsertAsync(log);
                }
                catch (Exception ex)
                {
                    Log.Error(ex);
                }
            }
        }

        public static async ETTask<DData> CMD_G2C_APPLY_REBATE(this ChargeServerComponent self, DData args)
        {
            string role = args.QueryString("role");
            int id = args.QueryInt("id");
            var updater = RebateLog.Updater.Set(x => x.State, 1).Set(x => x.Role, role).Set(x => x.Time, DateMgr.Game.NowFormat);
            // Claims the rebate only while it is in state 0, moving it to state 1 with the role
            // and time; a second claim matches nothing.
            long ret = await Mongo.Charge.UpdateAsync<RebateLog>(x => x.Id == id && x.State == 0, updater);
            if (ret < 0)
            {
                return ResponseUtil.CommonError("Server_Mongo_Error");
            }
            // A negative count signals a Mongo error. Zero, meaning no matching rebate or one
            // already claimed, returns an empty DData. A positive count returns succ.
            return ret > 0 ? new DData("succ", true) : new DData();
        }

        public static async ETTask<DData> CMD_G2C_NOTIFY_CONSUME(this ChargeServerComponent self, DData args)
        {
            string billNo = args.QueryString("billNo");
            OrderLog order = await self.QueryAsync(billNo);
            if (order == null || string.IsNullOrEmpty(order.BillNo))
            {
                return ResponseUtil.CommonError("Charge_OrderNoExist");
            }
            // Consumption is allowed only from state 2 and moves the order to state 6.
            if (order.State != 2)
            {
                OrderOperLog.Log(502, order.Guid, billNo, order.OrderId, order.State.ToString());
                return ResponseUtil.CommonError("Charge_OrderBadState");
            }
            order.State = 6;
            order.OpTime = DateMgr.Game.NowFormat;
            order.Checksum = self.MakeChecksum(order);
            var updater = OrderLog.Updater.Set(x => x.State, order.State)
                .Set(x => x.OpTime, order.OpTime)
                .Set(x => x.Checksum, order.Checksum);
            // The filter repeats State == 2, so a concurrent change wins. A zero match count still
            // returns Success; only a negative count is an error.
            long ret = await Mongo.Charge.UpdateAsync<OrderLog>(x => x.BillNo == billNo && x.State == 2, updater);
            if (ret < 0)
            {
                // The logged detail is the state 2 that the update expected to find.
                OrderOperLog.Log(502, order.Guid, billNo, order.OrderId, ((int)2).ToString());
                return ResponseUtil.CommonError("Server_Mongo_Error");
            }
            return ResponseUtil.Success;
        }

        public static async ETTask<DData> CMD_G2C_NOTIFY_REFUND(this ChargeServerComponent self, DData args)
        {
            string billNo = args.QueryString("billNo");
            OrderLog order;
            // A refund can be located by bill number or, when that is empty, by role and orderId.
            if (!string.IsNullOrEmpty(billNo))
            {                
                order = await self.QueryAsync(billNo);
            }
            else
            {
                order = await self.QueryAsync(args.QueryString("role"), args.QueryString("orderId"));
            }
            if (order == null || string.IsNullOrEmpty(order.BillNo))
            {
                return ResponseUtil.CommonError("Charge_OrderNoExist");
            }
            // billNo is reassigned so the update below filters on the order's own bill number even
            // when the order was found by role and orderId.
            billNo = order.BillNo;
            if (order.State != 2)
            {
                OrderOperLog.Log(504, order.Guid, billNo, order.OrderId, order.State.ToString());
                return ResponseUtil.CommonError("Charge_OrderBadState");
            }
            // Refund is allowed only from state 2 and moves the order to state 5.
            order.State = 5;
            order.OpTime = DateMgr.Game.NowFormat;
            order.Checksum = self.MakeChecksum(order);
            var updater = OrderLog.Updater.Set(x => x.State, order.State)
                .Set(x => x.OpTime, order.OpTime)
                .Set(x => x.Checksum, order.Checksum);
            long ret = await Mongo.Charge.UpdateAsync<OrderLog>(x => x.BillNo == billNo && x.State == 2, updater);
            if (ret < 0)
            {
                OrderOperLog.Log(504, order.Guid, billNo, order.OrderId, ((int)2).ToString());
                return ResponseUtil.CommonError("Server_Mongo_Error");
            }
            return ResponseUtil.Success;
        }

        public static async ETTask<DData> CMD_G2C_NOTIFY_REPAY(this ChargeServerComponent self, DData args)
        {
            string billNo = args.QueryString("billNo");
            OrderLog order;
            if (!string.IsNullOrEmpty(billNo))
            {
                order = await self.QueryAsync(billNo);
            }
            else
            {
                order = await self.QueryAsync(args.QueryString("role"), args.QueryString("orderId"));
            }            
            if (order == null || string.IsNullOrEmpty(order.BillNo))
            {
                return ResponseUtil.CommonError("Charge_OrderNoExist");
            }
            billNo = order.BillNo;
            // Manual payment applies only to an unpaid state 0 order.
            if (order.State != 0)
            {
                return ResponseUtil.CommonError("Charge_OrderBadState");
            }
            // The orderId comes from the request, with "manual" used when it is empty.
            order.OrderId = args.QueryString("orderId");
            if (string.IsNullOrEmpty(order.OrderId))
            {
                order.OrderId = "manual";
            }
            order.State = 1;
            order.PayMode = "manual";
            // The deal price and currency are copied from the listed price, so delivery reports
            // the listed amount as paid.
            order.DealPrice = order.Price;
            order.DealCurrency = order.Currency;
            order.Time = DateMgr.Game.NowFormat;
            order.Checksum = self.MakeChecksum(order);
            var updater = OrderLog.Updater.Set(x => x.Time, order.Time)
                .Set(x => x.State, order.State)
                .Set(x => x.OrderId, order.OrderId)
                .Set(x => x.PayMode, order.PayMode)
                .Set(x => x.DealPrice, order.DealPrice)
                .Set(x => x.DealCurrency, order.DealCurrency)
                .Set(x => x.Checksum, order.Checksum);
            long ret = await Mongo.Charge.UpdateAsync<OrderLog>(x => x.BillNo == billNo && x.State == 0, updater);
            if (ret < 0)
            {
                return ResponseUtil.CommonError("Server_Mongo_Error");
            }
            OrderOperLog.Log(104, order.Guid, order.BillNo, order.OrderId, order.State.ToString());
            // Delivery runs in the background once state 1 is stored. Success is returned before
            // it finishes, and a failed push queues a reship.
            self.Delivery(order);
            return ResponseUtil.Success;
        }

        public static async ETTask<DData> CMD_G2C_QUERY_BILL(this ChargeServerComponent self, DData args)
        {
            OrderLog order = await self.QueryAsync(args.QueryString("billNo"));
            // An unknown bill yields a null order value, not an error.
            return new DData("order", order?.ToString());
        }

        public static async ETTask<DData> CMD_P2C_NOTIFY_CHARGED(this ChargeServerComponent self, DData args)
        {
            // Verification is handed to the store named by the store argument, and its result is
            // returned as-is.
            var ret = await StoreComponent.Instance.Get(args.QueryString("store")).Verify(args.QueryData("data"));
            return new DData("result", ret);
        }
    }
}
