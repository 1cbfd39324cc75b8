/*
 * Calls OrderComponentSystem.Awake when an OrderComponent awakes, creating its shared load task.
 */
using ETModel;

namespace ETHotfix
{
    [ObjectSystem]
    public class OrderComponentAwakeSystem : AwakeSystem<OrderComponent>
    {
        public override void Awake(OrderComponent self)
        {
            self.Awake();
        }
    }
}
