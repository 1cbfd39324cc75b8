/*
 * Object systems that forward RedisProxyComponent lifecycle events: Awake passes the RedisConfig
 * on to self.Awake, and Load calls self.Load.
 */
namespace ETModel
{
    [ObjectSystemAttribute]
    public class RedisProxyAwakeSystem: AwakeSystem<RedisProxyComponent, RedisConfig>
    {
        public override void Awake(RedisProxyComponent self, RedisConfig config)
        {
            self.Awake(config);
        }
    }
    
    [ObjectSystemAttribute]
    public class RedisProxyLoadSystem : LoadSystem<RedisProxyComponent>
    {
        public override void Load(RedisProxyComponent self)
        {
            self.Load();
        }
    }
}
