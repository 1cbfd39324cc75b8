/*
 * Emblem shop handler. A refresh needs the shop to be an EmblemShop with refreshing enabled in its
 * config, and a refresh that is not free costs 100 diamonds. Its bonus gives emblem boxes with the
 * seed stored on the bought shop item instead of the config seed, and all bonuses use the itemId
 * argument.
 */
using ETModel;

namespace ETHotfix
{
    public class Shop_EmblemShop : AShopHandler
    {
        public Shop_EmblemShop(ShopsConfig config) : base(config)
        {
        }

        public override string DoRefreshShop(Role role , bool isForce)
        {
            EmblemShop emblemShop1 = RoleExtension.GetShop(role, this.ID) as EmblemShop;
            if (emblemShop1 == null)
                return "Activity_Expired";
            ShopsConfig shopsConfig = ShopsConfigCategory.Instance.Get(((PlayShop) emblemShop1).ID);
            // A shop whose config disallows refresh gets the same Activity_Expired answer as a
            // missing one.
            if (!shopsConfig.IsRefresh)
                return "Activity_Expired";
            if (!isForce)
            {
                string err = ShopExtension.CheckShopDailyRefreshCount(emblemShop1);
                if (err != null)
                    return err;
                string str = ShopExtension.CheckRefreshCost(emblemShop1);
                if (str != null)
                    return str;
                ShopExtension.GetUsedDailyRefreshCount(emblemShop1);
                // A free refresh spends the refresh count. Otherwise 100 diamonds are charged
                // under the config's record name, and the diamond refresh counter grows by one.
                if (ShopExtension.IsFreeRefresh(emblemShop1))
                {
                    ShopExtension.CostRefreshCount(emblemShop1);
                }
                else
                {
                    RoleExtension.UseDiamond(((IRoleEntity) emblemShop1).Domain , 100 , shopsConfig.RefRecord);
                    ++emblemShop1.DiamondRefreshValue;
                }
            }
            ShopExtension.RefreshShopGood((PlayShop) emblemShop1);
            return (string) null;
        }

        protected override void DoBonus(Role role, PlayShop shop, PlayShopConfig config, int itemId, int num, int magicType)
        {
            BonusInfo firstBonus = config.GetFirstBonus();
            if (firstBonus.Amount <= 0)
                return;
            // The item type comes from the itemId argument, not from the bonus class id.
            ItemType itemType = ItemConfigCategory.Instance.GetItemType(itemId);
            if (itemType == ItemType.EmblemBox)
            {
                // The seed is read from the shop item keyed by the config id; if the item or its
                // seed is absent, 0 is used.
                long seed = shop.ShopItems.QueryData(RadixHelper.UID(config.Id))?.QueryLong("seed") ?? 0L;
                RoleExtension.GiveBonus(role, itemType, itemId, firstBonus.Amount * num, this.Name, magicType, seed);
            }
            else
                RoleExtension.GiveBonus(role, firstBonus.Type, itemId, firstBonus.Amount * num, this.Name, magicType, firstBonus.Seed);
        }
    }
}
