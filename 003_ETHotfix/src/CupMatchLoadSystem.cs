/*
 * Routes the framework's load event for CupMatchComponent to CupMatchSystem.Load.
 */
using ETModel;

namespace ETHotfix
{
    [ObjectSystem]
    public class CupMatchLoadSystem : LoadSystem<CupMatchComponent>
    {
        public override void Load(CupMatchComponent self)
        {
            CupMatchSystem.Load(self);
        }
    }
}
