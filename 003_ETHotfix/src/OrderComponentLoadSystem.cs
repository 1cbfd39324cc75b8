/*
 * On each load of an OrderComponent, calls OrderComponentSystem.Load so its load task is bound
 * again.
 */
using ETModel;

namespace ETHotfix
{
    [ObjectSystem]
    public class OrderComponentLoadSystem : LoadSystem<OrderComponent>
    {
        public override void Load(OrderComponent self)
        {
            self.Load();
        }
    }
}
