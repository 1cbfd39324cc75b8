/*
 * An ObjectSystem hook that runs the component's Update each tick, which flushes dirty chat boxes
 * to room listeners.
 */
using ETModel;

namespace ETHotfix
{
    [ObjectSystem]
    public class BulletChatUpdateSystem : UpdateSystem<BulletChatComponent>
    {
        public override void Update(BulletChatComponent self)
        {
            self.Update();
        }
    }
}
