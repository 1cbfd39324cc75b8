/*
 * Forwards the awake of a PlayerComponent to its Awake extension method.
 */
using ETModel;

namespace ETHotfix
{
    [ObjectSystem]
    public class PlayerComponentAwakeSystem : AwakeSystem<PlayerComponent>
    {
        public override void Awake(PlayerComponent self)
        {
            self.Awake();
        }
    }
}
