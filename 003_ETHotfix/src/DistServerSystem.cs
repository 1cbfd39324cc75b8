/*
 * Sets up the dist server component when it awakes, giving it separate reader and writer executors
 * sized from the Redis "Dist" pool. It also exposes a command that returns an account's login
 * history from Redis.
 */
using System.Runtime.CompilerServices;
using ETModel;

namespace ETHotfix
{
    [ObjectSystem]
    public class DistServerAwakeSystem: AwakeSystem<DistServerComponent>
    {
        public override void Awake(DistServerComponent self)
        {
            DistServerComponentSystem.Awake(self);
        }
    }
    
    public static class DistServerComponentSystem
    {
        public static void Awake(this DistServerComponent self)
        {
            var config = App.Redis["Dist"];
            // Each executor gets the pool size minus two; for example, a pool of 10 gives 8 for
            // the reader and 8 for the writer.
            self.Reader = new CorExecutor(config.GetPoolSize() - 2);
            self.Writer = new CorExecutor(config.GetPoolSize() - 2);
        }

        public static async ETTask<DData> CMD_P2D_QUERY_LOGIN_HISTORY(this DistServerComponent self, DData args)
        {
            return await Redis.GetHistory(args.QueryString("account"));
        }
    }
}
