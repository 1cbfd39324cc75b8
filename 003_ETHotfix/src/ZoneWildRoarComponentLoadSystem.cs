/*
 * Hooks ZoneWildRoarComponent into hot reload, forwarding each Load to
 * ZoneWildRoarComponentSystem.Load.
 */
using ETModel;

namespace ETHotfix
{
    [ObjectSystem]
    public class ZoneWildRoarComponentLoadSystem : LoadSystem<ZoneWildRoarComponent>
    {
        public override void Load(ZoneWildRoarComponent self)
        {
            ZoneWildRoarComponentSystem.Load(self);
        }
    }
}
