/*
 * Connects ZoneRankComponent to the framework's awake and load events, passing each event straight
 * to the component's own method of the same name.
 */
using ETModel;

namespace ETHotfix
{
    [ObjectSystem]
    public class ZoneRankComponentAwakeSystem : AwakeSystem<ZoneRankComponent>
    {
        public override void Awake(ZoneRankComponent self)
        {
            self.Awake();
        }
    }

    [ObjectSystem]
    public class ZoneRankComponentLoadSystem : LoadSystem<ZoneRankComponent>
    {
        public override void Load(ZoneRankComponent self)
        {
            self.Load();
        }
    }
}
