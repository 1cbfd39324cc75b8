/*
 * Routes WhiteListComponent's awake and hot-reload load callbacks to WhiteListSystem's Awake and
 * Load, so both lifecycle points run logic kept in that static class.
 */
using ETModel;
namespace ETHotfix
{
    [ObjectSystem]
    public class WhiteListAwakeSystem : AwakeSystem<WhiteListComponent>
    {
        public override void Awake(WhiteListComponent self)
        {
            WhiteListSystem.Awake(self);
        }
    }

    [ObjectSystem]
    public class WhiteListLoadSystem : LoadSystem<WhiteListComponent>
    {
        public override void Load(WhiteListComponent self)
        {
            WhiteListSystem.Load(self);
        }
    }
}
