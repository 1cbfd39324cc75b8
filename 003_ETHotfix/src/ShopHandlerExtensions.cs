/*
 * Creates a role's shop the first time it qualifies. It does nothing if the role already has the
 * shop, or if the config is disabled or still locked for the player. Otherwise it adds the
 * handler's exported data under Index and sends a refresh for that shop id.
 */
using ETModel;

namespace ETHotfix
{
    public static class ShopHandlerExtensions
    {
        public static void TryStart(this IShopHandler self, Role role)
        {
            if (role.HasShop(self.ID))
                return;
            ShopsConfig shopsConfig = ShopsConfigCategory.Instance.Get(self.ID);
            if (shopsConfig.Disable || !role.Player.IsUnlock(shopsConfig.Unlock))
                return;
            ((DContainer) role.Shops).New(self.Index, self.Export());
            ShopComponentSystem.SHOP_REFRESH(SingleComponent<ShopComponent>.Instance, role, new DData("id", (object) self.ID));
        }
    }
}
