using ETModel;

namespace ETHotfix
{
    /// <summary>
    /// Registered as an object system so awaking the game's rank component fills its handlers, as
    /// the zone and area rank components do.
    /// </summary>
    [ObjectSystem]
    public class RankComponentAwakeSystem : AwakeSystem<RankComponent>
    {
        public override void Awake(RankComponent self)
        {
            self.Awake();
        }
    }

    /// <summary>
    /// Runs on hotfix reload so the handlers are built again from the new assembly.
    /// </summary>
    [ObjectSystem]
    public class RankComponentLoadSystem : LoadSystem<RankComponent>
    {
        public override void Load(RankComponent self)
        {
            self.Load();
        }
    }
}
