/*
 * Writes dirty role data to the USER Redis store when a role object or container is flushed. Both
 * handlers return without writing when Dirty is null. Otherwise they send only the dirty part,
 * under a key built from the domain key and the data key.
 */
using ETModel;

namespace ETHotfix
{
    [AsyncEvent]
    public class Redis_RoleObjectFlush: AAsyncEvent<AsyncEvent.RoleObjectFlush>
    {
        protected override async ETTask Run(AsyncEvent.RoleObjectFlush arg)
        {
            if (arg.Dirty == null)
                return;

            // UPDATE
            await Redis.USER.SafeUpdateDDataAsync(RedisConst.GenerateKey(arg.Data.Domain.DomainKey, arg.Data.DataKey), arg.Dirty);
        }
    }
    
    [AsyncEvent]
    public class Redis_RoleContainerFlush: AAsyncEvent<AsyncEvent.RoleContainerFlush>
    {
        protected override async ETTask Run(AsyncEvent.RoleContainerFlush arg)
        {
            if (arg.Dirty == null)
                return;

            // UPDATE
            await Redis.USER.SafeUpdateDDataAsync(RedisConst.GenerateKey(arg.Data.Domain.DomainKey, arg.Data.DataKey), arg.Dirty);
        }
    }
}
