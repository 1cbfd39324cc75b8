/*
 * Runs GameWorldComponent's dirty-world sync and save on every late update.
 */
using ETModel;
namespace ETHotfix
{
    [ObjectSystem]
    public class GameWorldLateUpdateSystem : LateUpdateSystem<GameWorldComponent>
    {
        public override void LateUpdate(GameWorldComponent self)
        {
            self.LateUpdate();
        }
    }
}
