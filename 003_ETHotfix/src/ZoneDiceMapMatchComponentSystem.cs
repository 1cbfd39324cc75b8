/*
 * Registers ZoneDiceMapMatchComponent's awake and load lifecycle hooks with the ET object system.
 * Each hook forwards to the matching static method in ZoneDiceMapMatchComponentSystem.
 */
using ETModel;
using Newtonsoft.Json;

namespace ETHotfix
{
    [ObjectSystem]
    public class ZoneDiceMapMatchComponentAwakeSystem : AwakeSystem<ZoneDiceMapMatchComponent>
    {
        public override void Awake(ZoneDiceMapMatchComponent self)
        {
            ZoneDiceMapMatchComponentSystem.Awake(self);
        }
    }
    [ObjectSystem]
    public class ZoneDiceMapMatchComponentLoadSystem : LoadSystem<ZoneDiceMapMatchComponent>
    {
        public override void Load(ZoneDiceMapMatchComponent self)
        {
            ZoneDiceMapMatchComponentSystem.Load(self);
        }
    }
}
