/*
 * An ObjectSystem hook that calls the BulletChatComponent's Load on each framework load event.
 */
using ETModel;

namespace ETHotfix
{
    [ObjectSystem]
    public class BulletChatLoadSystem : LoadSystem<BulletChatComponent>
    {
        public override void Load(BulletChatComponent self)
        {
            self.Load();
        }
    }
}
