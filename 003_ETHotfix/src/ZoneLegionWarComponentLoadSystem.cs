/*
 * Forwards the load callback for ZoneLegionWarComponent to static
 * ZoneLegionWarComponentSystem.Load, holding no state itself.
 */
using ETModel;
using MongoDB.Bson;
using NLog;

namespace ETHotfix
{
    [ObjectSystem]
    public class ZoneLegionWarComponentLoadSystem : LoadSystem<ZoneLegionWarComponent>
    {
        public override void Load(ZoneLegionWarComponent self)
        {
            ZoneLegionWarComponentSystem.Load(self);
        }
    }
}
