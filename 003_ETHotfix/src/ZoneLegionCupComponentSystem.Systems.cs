/*
 * Forwards each ZoneLegionCupComponent's awake and load lifecycle callbacks to the static
 * ZoneLegionCupComponentSystem methods, which hold the actual logic.
 */
using MongoDB.Bson;
using ETModel;
using MongoDB.Driver;
using NLog;

namespace ETHotfix
{
    [ObjectSystem]
    public class ZoneLegionCupComponentAwakeSystem : AwakeSystem<ZoneLegionCupComponent>
    {
        public override void Awake(ZoneLegionCupComponent self)
        {
            ZoneLegionCupComponentSystem.Awake(self);
        }
    }

    [ObjectSystem]
    public class ZoneLegionCupComponentLoadSystem : LoadSystem<ZoneLegionCupComponent>
    {
        /// <summary>
        /// Passes the component through unchanged, so any reload behaviour is defined only in
        /// ZoneLegionCupComponentSystem.Load.
        /// </summary>
        public override void Load(ZoneLegionCupComponent self)
        {
            ZoneLegionCupComponentSystem.Load(self);
        }
    }
}
