/*
 * Forwards DrawHelper's Awake lifecycle call to its own Awake method.
 */
using ETModel;

namespace ETHotfix
{
    [ObjectSystem]
    public class DrawHelperAwakeSystem : AwakeSystem<DrawHelper>
    {
        public override void Awake(DrawHelper self) => self.Awake();
    }
}
