/*
 * Persists dirty legion objects and containers to the COMMON Redis store under a key built from
 * the domain key and the data key. Unlike the role handlers, both also return early for replicas.
 */
using ETModel;

namespace ETHotfix
{
    [AsyncEvent]
    public class Redis_LegionObjectFlush: AAsyncEvent<AsyncEvent.LegionObjectFlush>
    {
        protected override async ETTask Run(AsyncEvent.LegionObjectFlush arg)
        {
            // Either condition alone stops the write, so a replica that has changes still writes
            // nothing.
            if (arg.Dirty == null || arg.Data.IsReplica)
                return;

            // UPDATE
            await Redis.COMMON.SafeUpdateDDataAsync(RedisConst.GenerateKey(arg.Data.Domain.DomainKey, arg.Data.DataKey), arg.Dirty);
        }
    }
 
    [AsyncEvent]
    public class Redis_LegionContainerFlush: AAsyncEvent<AsyncEvent.LegionContainerFlush>
    {
        protected override async ETTask Run(AsyncEvent.LegionContainerFlush arg)
        {
            if (arg.Dirty == null || arg.Data.IsReplica)
                return;

            // UPDATE
            await Redis.COMMON.SafeUpdateDDataAsync(RedisConst.GenerateKey(arg.Data.Domain.DomainKey, arg.Data.DataKey), arg.Dirty);
        }
    }
}
