/*
 * When a PlayServiceComponent is loaded, hands the work to PlayServiceSystem.Load.
 */
using ETModel;

namespace ETHotfix
{
    [ObjectSystem]
    public class PlayServiceLoadSystem : LoadSystem<PlayServiceComponent>
    {
        public override void Load(PlayServiceComponent self)
        {
            PlayServiceSystem.Load(self);
        }
    }
}
