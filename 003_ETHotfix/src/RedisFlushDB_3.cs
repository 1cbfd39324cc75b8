/*
 * Flushes dirty gameplay objects and containers to Redis. Each handler takes both the Redis
 * connection and the key generation from the data's own domain, so the target store depends on the
 * owning domain. A null Dirty skips the write entirely.
 */
using ETModel;

namespace ETHotfix
{
    [AsyncEvent]
    public class Redis_GameplayObjectFlush: AAsyncEvent<AsyncEvent.GameplayObjectFlush>
    {
        protected override async ETTask Run(AsyncEvent.GameplayObjectFlush arg)
        {
            if (arg.Dirty == null)
                return;
            
            // UPDATE
            var domain = arg.Data.Domain;
            // Key and connection come from the same domain object, unlike the role and legion
            // handlers, which use RedisConst and a fixed store.
            await domain.Redis.SafeUpdateDDataAsync(domain.GenerateKey(arg.Data.DataKey), arg.Dirty);
        }
    }
 
    [AsyncEvent]
    public class Redis_GameplayContainerFlush: AAsyncEvent<AsyncEvent.GameplayContainerFlush>
    {
        protected override async ETTask Run(AsyncEvent.GameplayContainerFlush arg)
        {
            if (arg.Dirty == null)
                return;

            // UPDATE
            var domain = arg.Data.Domain;
            await domain.Redis.SafeUpdateDDataAsync(domain.GenerateKey(arg.Data.DataKey), arg.Dirty);
        }
    }
}
