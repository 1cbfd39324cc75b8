/*
 * Lets the framework's object system call BattleServerTestComponent.Awake when that component is
 * created.
 */
using ETModel;
using MongoDB.Bson;

namespace ETHotfix
{
    [ObjectSystem]
    public class BattleServerTestAwakeSystem : AwakeSystem<BattleServerTestComponent>
    {
        public override void Awake(BattleServerTestComponent self)
        {
            self.Awake();
        }
    }
}
