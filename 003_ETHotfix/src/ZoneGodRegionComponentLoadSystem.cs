/*
 * Registered through ObjectSystem; forwards the component's load callback to
 * ZoneGodRegionComponentSystem.Load.
 */
using ETModel;

namespace ETHotfix
{
    [ObjectSystem]
    public class ZoneGodRegionComponentLoadSystem : LoadSystem<ZoneGodRegionComponent>
    {
        public override void Load(ZoneGodRegionComponent self)
        {
            ZoneGodRegionComponentSystem.Load(self);
        }
    }
}
