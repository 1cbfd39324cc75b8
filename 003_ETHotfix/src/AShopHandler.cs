/*
 * Base handler for one configured shop. It takes its id and name from the shop config, and it
 * handles purchases and refreshes against the role's PlayShop. DoBuy charges the total price in
 * gold, diamonds or another item and spends limited stock. It then calls the overridable DoBonus,
 * LogToDB and AddTaskProg in that order. Unless forced, DoRefreshShop checks and spends the daily
 * refresh before it regenerates the goods. Subclasses change the bonus, refresh and task steps.
 */
using ETModel;

namespace ETHotfix
{
    public abstract class AShopHandler : IShopHandler
    {
        public ShopsConfig Config;

        public AShopHandler(ShopsConfig config)
        {
            this.Config = config;
            this.ID = config.Id;
            this.Name = config.Name;
            // Index is the id as a string; ShopHandlerExtensions.TryStart uses it as the key for
            // the role's shop entry.
            this.Index = this.ID.ToString();
        }

        public override DData Export()
        {
            DData data = new DData();
            // A new shop starts with an empty items container; TryStart stores this data under the
            // role's shops.
            data.Set("items", (object) new DData());
            return data;
        }

        protected virtual void DoBonus(Role role, PlayShop shop, PlayShopConfig config, int itemId, int num, int magicType)
        {
            BonusInfo firstBonus = config.GetFirstBonus();
            if (firstBonus.Amount <= 0)
                return;
            RoleExtension.GiveBonus(role, firstBonus.Type, itemId, firstBonus.Amount * num, this.Name, magicType, firstBonus.Seed);
        }

        /// <summary>
        /// Returns null on success. It returns an empty string when the quantity is not positive,
        /// when the role lacks this shop, or when the total price would overflow.
        /// </summary>
        public virtual string DoBuy(Role role, int configId, int itemId, int num)
        {
            if (num <= 0)
                return string.Empty;
            PlayShop shop = RoleExtension.GetShop(role, this.ID);
            if (shop == null)
                return string.Empty;
            PlayShopConfig goodsConfig = ShopExtension.GetGoodsConfig(shop, configId);
            int priceByGood = RoleExtension.GetShopItemPrice(((IRoleEntity) shop).Domain, goodsConfig);
            if (priceByGood > 0)
            {
                // Rejects quantities whose total would pass int.MaxValue: with a unit price of
                // 1000, any num above 2147483 fails here.
                if (num > int.MaxValue / priceByGood)
                    return string.Empty;
                priceByGood *= num;
                switch (goodsConfig.CostItem)
                {
                    case 1001:
                        RoleExtension.UseGold(role, priceByGood, this.Name);
                        break;
                    case 1002:
                        RoleExtension.UseDiamond(role, priceByGood, this.Name);
                        break;
                    default:
                        RoleExtension.CostItem(role, goodsConfig.CostItem, priceByGood, this.Name);
                        break;
                }
            }
            // Only goods with a positive limit have their stock reduced.
            if (goodsConfig.Limit > 0)
                ShopExtension.CostBuyItem(shop, configId, num);
            // Shop id 8 passes magic type 0 to the bonus; every other shop passes 101.
            this.DoBonus(role, shop, goodsConfig, itemId, num, this.ID == 8 ? 0 : 101);
            // The logged price is the total, or the unmultiplied price when that price was not
            // positive.
            this.LogToDB(role, shop, goodsConfig, num, priceByGood);
            RoleExtension.AddRecord(role, 1036, num);
            this.AddTaskProg(role, num);
            return (string) null;
        }

        public virtual string DoRefreshShop(Role role, bool isForce)
        {
            PlayShop shop = RoleExtension.GetShop(role, this.ID);
            if (shop == null)
                return "Activity_Expired";
            if (!isForce)
            {
                string err = ShopExtension.CheckShopDailyRefreshCount(shop);
                if (err != null)
                    return err;
                string str = ShopExtension.CheckRefreshCost(shop);
                if (str != null)
                    return str;
                // Count and cost are spent only after both checks pass; a forced refresh skips the
                // checks and spends nothing.
                ShopExtension.CostRefreshCount(shop);
                ShopExtension.CostRefreshItem(shop);
            }
            ShopExtension.RefreshShopGood(shop);
            return (string) null;
        }

        protected virtual void AddTaskProg(Role role, int num) => RoleExtension.AddDailyTaskProg(role, 3, num);

        /// <summary>
        /// Errors from the shop log are caught and written to the error log, so they do not escape
        /// DoBuy after payment and bonus.
        /// </summary>
        protected void LogToDB(Role role, PlayShop shop, PlayShopConfig config, int num, int price)
        {
            try
            {
                TA.LogShop(role, config, num, price, this.Name);
            }
            catch (System.Exception ex)
            {
                Log.Error(ex);
            }
        }
    }
}
