/*
 * Tracks payment orders per player guid, keeping each player's orders in one Redis hash whose
 * fields are bill numbers plus an owner field. An order starts as BUILD when Build writes it.
 * Notify moves it to SUCCESS once payment is confirmed, and Verify moves it to AWARDED when the
 * order is handed out. SUCCESS orders are also kept in memory in Orders until Verify removes them.
 * LoadOrders fills memory per guid through the shared task the first time AssureLoad meets a guid
 * with no owner entry. Notify and Verify hold a lock per guid so their steps for one player do not
 * interleave.
 */
using ETModel;
using System.Collections.Generic;

namespace ETHotfix
{
    public static class OrderComponentSystem
    {
        /// <summary>
        /// These are the values stored in an order's state field.
        /// </summary>
        public class OrderState
        {
            public const int BUILD = 0;
            public const int SUCCESS = 1;
            public const int FAILED = 2;
            public const int EXPIRED = 3;
            public const int AWARDED = 4;
        }

        /// <summary>
        /// Seconds, compared against DateMgr.Game.Now: 7 * 24 * 3600 = 604800, one week.
        /// </summary>
        public static int EXPIRED_TIME = 7 * 24 * 3600;

        public static void Awake(this OrderComponent self)
        {
            // The shared task runs LoadOrders for a guid; Load binds it to the same method again
            // on each load.
            self.Task = ShareTask.Create(self.LoadOrders);
        }

        public static void Load(this OrderComponent self)
        {
            self.Task.Set(self.LoadOrders);
        }

        public static async ETTask<DData> Register(this OrderComponent self, Role role, string store, string currency, ChargeConfig product, string giftType, int giftId)
        {
            IStore istore = SingleComponent<StoreComponent>.Instance.Get(store);
            // An unknown store, or one not available to this role, returns Charge_BadStore;
            // otherwise the store registers the order with the price in cents for the chosen
            // currency.
            if (istore == null || !istore.CheckAvailable(role))
            {
                return ResponseUtil.CommonError("Charge_BadStore");
            }
            return await istore.Register(role, currency, product.ProductId, product.GetPriceCents(currency), giftType, giftId);
        }

        public static async ETTask<DData> QueryOrder(this OrderComponent self, string guid, string billNo)
        {
            // Reads straight from Redis rather than memory, so an order in any state is found; an
            // empty field gives null.
            var hash = HASH(guid);
            string value = await Redis.USER.GetHashAsync(hash, billNo);
            return string.IsNullOrEmpty(value) ? null : DData.FromRedis(value);
        }

        public static async ETTask UpdateOrder(this OrderComponent self, string guid, DData orders)
        {
            var hash = HASH(guid);
            // Writes several hash fields at once; Build uses it to store an order and the owner
            // together.
            await Redis.USER.SafeUpdateDDataAsync(hash, orders);
        }

        public static async ETTask UpdateOrder(this OrderComponent self, string guid, string billNo, DData order)
        {
            var hash = HASH(guid);
            await Redis.USER.SafeSetHashAsync(hash, billNo, order.ToRedis());
        }

        public static async ETTask SyncOrders(this OrderComponent self, Role role)
        {
            await self.AssureLoad(role.Guid);
        }

        public static DData GetNewOrders(this OrderComponent self, string guid)
        {
            // Returns null when the guid has no pending orders, else a DData keyed by bill number.
            if (!self.Orders.TryGetValue(guid, out var list) || list.Count == 0)
            {
                return null;
            }
            var orders = new DData();
            foreach (var kv in list)
            {
                orders.Set(kv.Key, kv.Value);
            }
            return orders;
        }

        public static DData GetNewOrder(this OrderComponent self, string guid, string billNo)
        {
            if (!self.Orders.TryGetValue(guid, out var list))
            {
                return null;
            }
            if (!list.TryGetValue(billNo, out var value))
            {
                return null;
            }

            return value;
        }

        public static OrderComponent.Owner GetOwner(this OrderComponent self, string guid)
        {
            return self.Owners.GetValue(guid);
        }

        public static ETTask<CoroutineLock> Wait(this OrderComponent self, string guid, string name)
        {
            // Locks are keyed by guid.UID() under the Order lock type.
            return SingleEntity<CoroutineLockComponent>.Instance.Wait(CoroutineLockType.Order, guid.UID(), name);
        }

        private static async ETTask AssureLoad(this OrderComponent self, string guid)
        {
            // A guid with an owner entry counts as loaded; a guid whose hash was empty gets no
            // owner entry, so its next call waits on the task again.
            if (!self.Owners.ContainsKey(guid))
            {
                await self.Task.Wait(guid);
            }
        }

        private static async ETTask LoadOrders(this OrderComponent self, string guid)
        {
            var hash = HASH(guid);
            var data = await Redis.USER.LoadDDataAsync(hash);
            if (data != null && data.Count > 0)
            {
                // The owner is restored before its field is removed, leaving only orders in data.
                self.Owners.Add(guid, OrderComponent.Owner.Restore(data.QueryData("owner")));
                data.Remove("owner");
                if (data.Count > 0)
                {
                    List<string> removed = null;
                    int now = DateMgr.Game.Now;
                    foreach (var s in data.Keys)
                    {
                        var order = data.QueryData(s);
                        // SUCCESS orders go to memory as pending. Any other order with ctime +
                        // EXPIRED_TIME <= now is dropped, for example ctime 1000 at now 605800,
                        // and AWARDED orders older than a week are dropped as well.
                        if (order.QueryInt("state", 0) == OrderState.SUCCESS)
                        {
                            self.Orders.Add(guid, s, order);
                        }
                        else if (order.QueryLong("ctime", 0) + EXPIRED_TIME <= now)
                        {
                            removed ??= Pools.GetList<string>();
                            removed.Add(s);
                        }
                    }
                    // The removal is not awaited, and it does nothing when no order has expired.
                    self.RemoveExpired(guid, removed).Coroutine();
                }
            }
        }

        private static async ETVoid RemoveExpired(this OrderComponent self, string guid, List<string> removed)
        {
            if (removed != null)
            {
                var hash = HASH(guid);
                await Redis.USER.SafeRemoveMultiHashAsync(hash, removed);
                // The pooled list is released only after Redis has removed the fields.
                Pools.Release(removed);
            }
        }

        private static bool UpdateOwner(this OrderComponent self, Role role)
        {
            // Returns true when the owner is new or Refresh reports a change, which tells Build to
            // write the owner as well.
            if (!self.Owners.TryGetValue(role.Guid, out var owner))
            {
                owner = OrderComponent.Owner.Create(role);
                self.Owners.Add(owner.Guid, owner);
                return true;
            }

            return owner.Refresh(role);
        }

        private static string HASH(string guid)
        {
            return RedisConst.GenerateKey(guid, "order");
        }

        public static async ETTask Build(this OrderComponent self, Role role, string store, string billNo, string product, string currency, int price, string giftType, int giftId, bool sandbox)
        {
            var order = new DData();
            order.Set("store", store);
            order.Set("billNo", billNo);
            order.Set("product", product);
            order.Set("currency", currency);
            order.Set("price", price);
            order.Set("giftt", giftType);
            order.Set("gifti", giftId);
            order.Set("state", OrderState.BUILD);
            order.Set("ctime", DateMgr.Game.Now);
            // A new or changed owner is written together with the order; otherwise only the
            // order's own field is set.
            if (self.UpdateOwner(role))
            {
                var newaOrder = new DData();
                newaOrder.Set(billNo, order);
                newaOrder.Set("owner", self.Owners[role.Guid].Export());
                await self.UpdateOrder(role.Guid, newaOrder);
            }
            else
            {
                await self.UpdateOrder(role.Guid, billNo, order);
            }
            // The order details are also reported to TA and to the charge log.
            var info = new DData();
            info.Set("payment_cp_id", billNo);
            info.Set("payment_item", product);
            info.Set("payment_money", price);
            info.Set("money_type", currency);
            info.Set("gift_type", giftType);
            info.Set("gift_id", giftId);
            TA.LogOrderRegister(role.Player, info);

            LogUtil.LogCharge(role, order);
        }

        public static async ETTask<DData> Verify(this OrderComponent self, Role role, string billNo)
        {
            string guid = role.Guid;
            using (await self.Wait(guid, "Verify"))
            {
                // Only a pending SUCCESS order held in memory can be verified; anything else
                // returns null, so a repeated Verify finds nothing once the order has been
                // removed.
                var order = self.GetNewOrder(guid, billNo);
                if (order == null)
                {
                    return null;
                }
                // The state is saved as AWARDED before the order leaves memory.
                order.Set("state", OrderState.AWARDED);
                await self.UpdateOrder(guid, billNo, order);

                LogUtil.LogCharge(role, order);
                self.Orders.Remove(guid, billNo);
                return order;
            }
        }

        public static async ETTask<bool> Notify(this OrderComponent self, string guid, string billNo, string orderId, string payMode, string currency, int paid)
        {
            using (await self.Wait(guid, "Notify"))
            {
                // The order is read from Redis, because a BUILD order is never held in memory.
                var order = await self.QueryOrder(guid, billNo);
                if (order == null)
                {
                    Log.Warning($"Can't find order({guid}/{billNo}).");
                    return false;
                }
                // Any state other than BUILD means the notice was already handled, so a repeated
                // payment notice returns false.
                if (order.QueryInt("state", 0) != OrderState.BUILD)
                {
                    Log.Warning($"Order({guid}/{billNo}) has processed.");
                    return false;
                }
                // Loading runs while this order is still BUILD in Redis, so LoadOrders does not
                // add it as SUCCESS on top of the Add below.
                await self.AssureLoad(guid);

                order.Set("state", OrderState.SUCCESS);
                order.Set("orderId", orderId);
                order.Set("paym", payMode);
                order.Set("payc", currency);
                order.Set("paid", paid);
                await self.UpdateOrder(guid, billNo, order);

                // No role is passed here, so the owner is logged in its place.
                LogUtil.LogCharge(self.GetOwner(guid), order);
                self.Orders.Add(guid, billNo, order);
                return true;
            }
        }
    }
}
