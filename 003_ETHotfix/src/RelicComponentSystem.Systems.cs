/*
 * Sends both the awake and load lifecycle events of a RelicComponent to RelicComponentSystem.Load,
 * so they share one setup path.
 */
using ETModel;

namespace ETHotfix
{
    [ObjectSystem]
    public class RelicComponentAwakeSystem : AwakeSystem<RelicComponent>
    {
        public override void Awake(RelicComponent self)
        {
            RelicComponentSystem.Load(self);
        }
    }

    [ObjectSystem]
    public class RelicComponentLoadSystem : LoadSystem<RelicComponent>
    {
        /// <summary>
        /// Calls the same method as Awake, so both events run identical setup.
        /// </summary>
        public override void Load(RelicComponent self)
        {
            RelicComponentSystem.Load(self);
        }
    }
}
