/*
 * Routes WildRoarComponent's awake and hot-reload load callbacks to WildRoarComponentSystem's
 * Awake and Load, so both the initial setup and a reload run logic kept in that static class.
 */
using ETModel;
namespace ETHotfix
{
    [ObjectSystem]
    public class WildRoarComponentSystemAwakeSystem : AwakeSystem<WildRoarComponent>
    {
        public override void Awake(WildRoarComponent self)
        {
            WildRoarComponentSystem.Awake(self);
        }
    }
    [ObjectSystem]
    public class WildRoarComponentLoadSystem : LoadSystem<WildRoarComponent>
    {
        public override void Load(WildRoarComponent self)
        {
            WildRoarComponentSystem.Load(self);
        }
    }
}
