/*
 * Routes the framework's awake event for CupMatchComponent to CupMatchSystem.Awake.
 */
using ETModel;

namespace ETHotfix
{
    [ObjectSystem]
    public class CupMatchAwakeSystem : AwakeSystem<CupMatchComponent>
    {
        public override void Awake(CupMatchComponent self)
        {
            CupMatchSystem.Awake(self);
        }
    }
}
