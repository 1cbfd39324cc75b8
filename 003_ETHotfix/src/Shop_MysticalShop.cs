/*
 * Mystical shop handler. Refreshes work like the emblem shop's but cost 20 diamonds when not free,
 * and used free refreshes come back over time. DiamondRefreshTime marks when the recovery clock
 * started. Each refresh first returns one used count for every 7200 units of game time that have
 * passed. Every refresh, forced or not, advances daily task 17 and theme 44. The bonus matches the
 * emblem shop's.
 */
using ETModel;

namespace ETHotfix
{
    public class Shop_MysticalShop : AShopHandler
    {
        public Shop_MysticalShop(ShopsConfig config) : base(config)
        {
        }

        public override string DoRefreshShop(Role role , bool isForce)
        {
            MysticalShop mysticalShop1 = RoleExtension.GetShop(role, this.ID) as MysticalShop;
            if (mysticalShop1 == null)
                return "Activity_Expired";
            ShopsConfig shopsConfig = ShopsConfigCategory.Instance.Get(((PlayShop) mysticalShop1).ID);
            if (!shopsConfig.IsRefresh)
                return "Activity_Expired";
            if (!isForce)
            {
                string err = ShopExtension.CheckShopDailyRefreshCount(mysticalShop1);
                if (err != null)
                    return err;
                string str = ShopExtension.CheckRefreshCost(mysticalShop1);
                if (str != null)
                    return str;
                int refValue = ShopExtension.GetUsedDailyRefreshCount(mysticalShop1);
                // Recovery example: with 3 used refreshes and 15000 elapsed, 2 are returned,
                // leaving 1. The start time moves ahead by 14400, so the remaining 600 still
                // counts toward the next return. Reaching 0 stops the clock.
                int refreshValueEx = mysticalShop1.DiamondRefreshTime;
                if (refreshValueEx != 0)
                {
                    int refTimes1 = (DateMgr.Game.Now - refreshValueEx) / 7200;
                    refValue -= refTimes1;
                    if (refValue <= 0)
                        refValue = 0;
                    PlayShop.DailyRefreshValue.Set((DObject) role.Daily , ((PlayShop) mysticalShop1).ID , refValue);
                    if ( refValue == 0 )
                    {
                        mysticalShop1.DiamondRefreshTime = 0;
                    }
                    else
                    {
                        mysticalShop1.DiamondRefreshTime += refTimes1 * 7200;
                    }
                }
                ShopExtension.GetMaxDailyRefreshCount(mysticalShop1);
                // A free refresh starts the recovery clock if it is not running. A paid one costs
                // 20 diamonds and increments the diamond refresh counter.
                if (ShopExtension.IsFreeRefresh(mysticalShop1))
                {
                    if (mysticalShop1.DiamondRefreshTime == 0)
                        mysticalShop1.DiamondRefreshTime = DateMgr.Game.Now;
                    ShopExtension.CostRefreshCount(mysticalShop1);
                }
                else
                {
                    RoleExtension.UseDiamond(((IRoleEntity) mysticalShop1).Domain , 20 , shopsConfig.RefRecord);
                    ++mysticalShop1.DiamondRefreshValue;
                }
                // Only refreshes that are not forced add task record 1096.
                RoleExtension.AddTaskRecord(role, 1096, 1);
            }
            ShopExtension.RefreshShopGood((PlayShop) mysticalShop1);
            RoleExtension.AddDailyTaskProg(role, 17, 1);
            ThemeExtension.AddThemeProg(role, 44, 1, 0);
            return (string) null;
        }

        protected override void DoBonus(Role role, PlayShop shop, PlayShopConfig config, int itemId, int num, int magicType)
        {
            BonusInfo firstBonus = config.GetFirstBonus();
            if (firstBonus.Amount <= 0)
                return;
            ItemType itemType = ItemConfigCategory.Instance.GetItemType(itemId);
            if (itemType == ItemType.EmblemBox)
            {
                long seed = shop.ShopItems.QueryData(RadixHelper.UID(config.Id))?.QueryLong("seed") ?? 0L;
                RoleExtension.GiveBonus(role, itemType, itemId, firstBonus.Amount * num, this.Name, magicType, seed);
            }
            else
                RoleExtension.GiveBonus(role, firstBonus.Type, itemId, firstBonus.Amount * num, this.Name, magicType, firstBonus.Seed);
        }
    }
}
