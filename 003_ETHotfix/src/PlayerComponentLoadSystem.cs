/*
 * Forwards each load of a PlayerComponent to its Load extension method.
 */
using ETModel;

namespace ETHotfix
{
    [ObjectSystem]
    public class PlayerComponentLoadSystem : LoadSystem<PlayerComponent>
    {
        public override void Load(PlayerComponent self)
        {
            self.Load();
        }
    }
}
