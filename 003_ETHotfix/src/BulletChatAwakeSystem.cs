/*
 * An ObjectSystem hook that, when a BulletChatComponent awakes, runs its Awake extension, which
 * calls Load.
 */
using ETModel;

namespace ETHotfix
{
    [ObjectSystem]
    public class BulletChatAwakeSystem : AwakeSystem<BulletChatComponent>
    {
        public override void Awake(BulletChatComponent self)
        {
            self.Awake();
        }
    }
}
