/*
 * Flushes dirty server objects and containers through the Redis store of the data's own domain.
 * The key is generated by that domain from the data key. A null Dirty means there is nothing to
 * write, and the handler returns before touching Redis.
 */
using ETModel;

namespace ETHotfix
{
    [AsyncEvent]
    public class Redis_ServerObjectFlush: AAsyncEvent<AsyncEvent.ServerObjectFlush>
    {
        protected override async ETTask Run(AsyncEvent.ServerObjectFlush arg)
        {
            if (arg.Dirty == null)
                return;
            
            // UPDATE
            var domain = arg.Data.Domain;
            await domain.Redis.SafeUpdateDDataAsync(domain.GenerateKey(arg.Data.DataKey), arg.Dirty);
        }
    }
 
    [AsyncEvent]
    public class Redis_ServerContainerFlush: AAsyncEvent<AsyncEvent.ServerContainerFlush>
    {
        protected override async ETTask Run(AsyncEvent.ServerContainerFlush arg)
        {
            if (arg.Dirty == null)
                return;

            // UPDATE
            var domain = arg.Data.Domain;
            await domain.Redis.SafeUpdateDDataAsync(domain.GenerateKey(arg.Data.DataKey), arg.Dirty);
        }
    }
}
