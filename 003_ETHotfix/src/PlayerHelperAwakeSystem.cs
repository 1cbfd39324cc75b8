/*
 * When the object system awakes a PlayerHelper, this forwards the call to its Awake method.
 */
using ETModel;
using MongoDB.Bson;

namespace ETHotfix
{
    [ObjectSystem]
    public class PlayerHelperAwakeSystem : AwakeSystem<PlayerHelper>
    {
        public override void Awake(PlayerHelper self)
        {
            self.Awake();
        }
    }
}
