/*
 * Routes the framework's awake and update callbacks for BattleServerComponent straight to that
 * component's own Awake and Update methods.
 */
using ETModel;

namespace ETHotfix
{
    [ObjectSystem]
    public class BattleServerAwakeSystem : AwakeSystem<BattleServerComponent>
    {
        public override void Awake(BattleServerComponent self)
        {
            self.Awake();
        }
    }
    [ObjectSystem]
    public class BattleServerUpdateSystem : UpdateSystem<BattleServerComponent>
    {
        public override void Update(BattleServerComponent self)
        {
            self.Update();
        }
    }
}
