/*
 * Registers awake and load systems for PlayerSessionComponent that forward to
 * PlayerSessionComponentSystem, so its setup runs when the component is created and again on each
 * load.
 */
using ETModel;

namespace ETHotfix
{
    [ObjectSystem]
    public class PlayerSessionComponentAwakeSystem : AwakeSystem<PlayerSessionComponent>
    {
        public override void Awake(PlayerSessionComponent self)
        {
            PlayerSessionComponentSystem.Awake(self);
        }
    }

    [ObjectSystem]
    public class PlayerSessionComponentLoadSystem : LoadSystem<PlayerSessionComponent>
    {
        public override void Load(PlayerSessionComponent self)
        {
            PlayerSessionComponentSystem.Load(self);
        }
    }
}
