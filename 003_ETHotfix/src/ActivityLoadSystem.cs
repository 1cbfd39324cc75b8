/*
 * Registers a load hook that reruns ActivityComponentSystem.Load on an ActivityComponent, passing
 * true.
 */
using ETModel;

namespace ETHotfix
{
    [ObjectSystem]
    public class ActivityLoadSystem : LoadSystem<ActivityComponent>
    {
        public override void Load(ActivityComponent self)
        {
            ActivityComponentSystem.Load(self, true);
        }
    }
}
