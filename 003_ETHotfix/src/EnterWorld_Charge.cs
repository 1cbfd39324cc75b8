/*
 * When a role enters the world, its orders are synced first, then the charge component is told to
 * notify that player's guid of new orders.
 */
using System;
using ETModel;

namespace ETHotfix
{
    [AsyncEvent]
    public class EnterWorld_Charge : AAsyncEvent<AsyncEvent.EnterWorld>
    {
        protected override async ETTask Run(AsyncEvent.EnterWorld arg)
        {
            await OrderComponentSystem.SyncOrders(SingleComponent<OrderComponent>.Instance, arg.Role);
            ChargeComponentSystem.NotifyNewOrder(SingleComponent<ChargeComponent>.Instance, arg.Role.Guid);
        }
    }
}
