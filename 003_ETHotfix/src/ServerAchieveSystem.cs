/*
 * Hooks ServerAchieveComponent's Awake and Load events into the object system, each forwarding to
 * the matching ServerAchieveSystem method.
 */
using ETModel;

namespace ETHotfix
{
    [ObjectSystem]
    public class ServerAchieveAwakeSystem : AwakeSystem<ServerAchieveComponent>
    {
        public override void Awake(ServerAchieveComponent self)
        {
            ServerAchieveSystem.Awake(self);
        }
    }

    [ObjectSystem]
    public class ServerActieveLoadSystem : LoadSystem<ServerAchieveComponent>
    {
        public override void Load(ServerAchieveComponent self)
        {
            ServerAchieveSystem.Load(self);
        }
    }
}
