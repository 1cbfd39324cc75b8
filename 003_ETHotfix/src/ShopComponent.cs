/*
 * Registers awake and load hooks for ShopComponent: creation calls ShopComponentSystem.Awake, and
 * a later load calls ShopComponentSystem.Load with true.
 */
using ETModel;
using Sirenix.OdinInspector;

namespace ETHotfix
{
    [ObjectSystem]
    public class ShopAwakeSystem : AwakeSystem<ShopComponent>
    {
        public override void Awake(ShopComponent self)
        {
            ShopComponentSystem.Awake(self);
        }
    }

    [ObjectSystem]
    public class ShopLoadSystem : LoadSystem<ShopComponent>
    {
        public override void Load(ShopComponent self)
        {
            ShopComponentSystem.Load(self, true);
        }
    }
}
