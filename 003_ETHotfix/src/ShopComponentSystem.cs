/*
 * Builds and runs the shop system. At load it uses reflection to collect constructors for each
 * AShopHandler and PlayShop subclass, keyed by type name, creates one handler per ShopsConfig
 * entry, and installs a Creator that builds a role's PlayShop from its shop id. Refresh and
 * purchase requests look up the handler by shop id. A purchase must first pass CheckBuy, which
 * tests shop existence, chapter and VIP gates, stock, currency and whether the role can hold the
 * goods; only then does the handler perform the buy.
 */
using ETModel;
using System.Collections.Generic;
using System.Reflection;
using System;

namespace ETHotfix
{
    public static class ShopComponentSystem
    {
        /// <summary>
        /// Rebuilds the handler tables; the constructor table must be filled before LoadShops,
        /// because LoadShop looks handler names up in it.
        /// </summary>
        public static void LoadHandler(this ShopComponent self, bool reload)
        {
            self.Unload();

            self.LoadHandlerFactory();
            self.LoadShops(reload);
        }

        private static void LoadHandlerFactory(this ShopComponent self)
        {
            // Keys are handler class names, matched against ShopsConfig.Handler; each value is the
            // constructor that takes a single ShopsConfig.
            self.HandlerConstructors.Clear();
            var types = Game.EventSystem.GetSubclass(typeof(AShopHandler));
            foreach (var type in types)
            {
                Type[] constructorType = { typeof(ShopsConfig) };
                ConstructorInfo constructorInfo = type.GetConstructor(constructorType);
                self.HandlerConstructors.Add(type.Name, constructorInfo);
            }
        }

        public static AShopHandler GetHandler(this ShopComponent self, int id)
        {
            if (self.Handlers.TryGetValue(id, out var handler))
                return handler as AShopHandler;
            return null;
        }

        private static void LoadShops(this ShopComponent self, bool reload)
        {
            foreach (ShopsConfig t in SingleComponent<ConfigComponent>.Instance.GetAll(typeof(ShopsConfig)))
            {
                self.LoadShop(t, reload);
            }
        }

        private static void LoadShop(this ShopComponent self, ShopsConfig config, bool reload)
        {
            AShopHandler instance;
            ConstructorInfo constructorInfo;
            // A config whose Handler name has no matching class falls back to Shop_Common, so that
            // class must be among the AShopHandler subclasses. A repeated config Id replaces the
            // earlier handler.
            if (self.HandlerConstructors.TryGetValue(config.Handler, out constructorInfo))
            {
                instance = constructorInfo.Invoke(new object[] { config }) as AShopHandler;
                self.Handlers[config.Id] = instance;
            }
            else
            {
                constructorInfo = self.HandlerConstructors["Shop_Common"];
                instance = constructorInfo.Invoke(new object[] { config }) as AShopHandler;
                self.Handlers[config.Id] = instance;
            }
            // Init runs on every newly built handler, whichever branch built it.
            instance.Init();
        }
        
        public static void OnEnterWorld(this ShopComponent self, Role role)
        {
            foreach (var kv in self.Handlers)
            {
                // On entering the world, every handler gets TryStart for the role.
                kv.Value.TryStart(role);
            }
        }
        
        public static int DAILY_SIGN_MISS_COST = 50;

        //刷新接口，最终刷新都会通过这个接口刷新
        public static DData SHOP_REFRESH(this ShopComponent self, Role role, DData args, bool isForce = false)
        {
            int id = args.QueryInt("id", 0);
            AShopHandler handler = self.GetHandler(id);
            if(handler == null) return ResponseUtil.CommonError("Data_Error");
            // A forced refresh first calls TryStart and then refreshes; a non-null message from
            // the handler becomes the error key.
            if(isForce) handler.TryStart(role);
            string msg = handler.DoRefreshShop(role, isForce);
            if(msg != null) return ResponseUtil.CommonError(msg);
            return ResponseUtil.Success;
        }

        public static DData SHOP_BUYITEM(this ShopComponent self, Role role, DData args)
        {
            int id = args.QueryInt("id", 0);
            int configId = args.QueryInt("goodsId", 0);
            int itemId = args.QueryInt("itemId", 0);
            int num = args.QueryInt("num", 0);
            // Zero or negative counts are rejected; larger counts are capped at 9999, so 20000
            // becomes 9999.
            if (num <= 0) return ResponseUtil.CommonError("Data_Error");
            num = Math.Min(num, 9999);
            int costId = 0;
            // Every check runs before the handler buys; on failure nothing is bought and the
            // check's key is returned.
            string msg = self.CheckBuy(role, id, configId, itemId, num, ref costId);
            if (msg != null) return ResponseUtil.CommonError(msg);
            
            AShopHandler handler = self.GetHandler(id);
            if (handler == null) return ResponseUtil.CommonError("Data_Error");
            msg = handler.DoBuy(role, configId, itemId, num);
            if (msg != null) return ResponseUtil.CommonError(msg);
            
            return ResponseUtil.Success;
        }

        /// <summary>
        /// Same flow as SHOP_BUYITEM for server-side callers, but it returns the error key, or null
        /// on success, instead of a response.
        /// </summary>
        public static string BuyItem(this ShopComponent self, Role role, int shopId, int goodsId, int itemId, int num)
        {
            if (num <= 0) return "Data_Error";
            num = Math.Min(num, 9999);
            int costId = 0;
            string msg = self.CheckBuy(role, shopId, goodsId, itemId, num, ref costId);
            if (msg != null) return msg;
            
            AShopHandler handler = self.GetHandler(shopId);
            if (handler == null) return "Data_Error";
            msg = handler.DoBuy(role, goodsId, itemId, num);
            if (msg != null) return msg;
            
            return null;
        }

        public static DData SHOP_BUYITEM_AUTO(this ShopComponent self, Role role, DData args)
        {
            int shopId = args.QueryInt("id", 0);
            // Entries are bought in list order. The first invalid count, failed check or failed
            // buy ends the loop, earlier entries stay bought, and the response is success either
            // way.
            List<DData> goods = args.QueryDataList("l");
            if (goods != null && goods.Count > 0)
            {
                foreach (DData data in goods)
                {
                    int goodsId = data.QueryInt("goodsId", 0);
                    int itemId = data.QueryInt("itemId", 0);
                    int num = data.QueryInt("num", 0);
                    if (num <= 0) break;
                    num = Math.Min(num, 9999);
                    int costId = 0;
                    string msg = self.CheckBuy(role, shopId, goodsId, itemId, num, ref costId);
                    if (msg != null) break;
            
                    AShopHandler handler = self.GetHandler(shopId);
                    if (handler == null) break;
                    msg = handler.DoBuy(role, goodsId, itemId, num);
                    if (msg != null) break;
                }
            }
            return ResponseUtil.Success;
        }

        public static void Awake(this ShopComponent self)
        {
            self.Load(false);
        }

        public static void Load(this ShopComponent self, bool reload = false)
        {
            self.LoadConstructors();
            // Creator builds a role's PlayShop from the container, the stored index and the entity
            // data by way of Construct.
            self.Creator = (container, Index, entityDB) => self.Construct(container, Index, entityDB);
            self.LoadHandler(reload);
        }

        private static PlayShop Construct(this ShopComponent self, ShopContainer container, string index, DData entityDB)
        {
            // The index is the shop config id as text, and int.Parse throws for non-numeric text.
            // An unknown config or entity class logs an error and yields null.
            var config = ShopsConfigCategory.Instance.Get(int.Parse(index));
            if (config == null)
            {
                Log.Error("Can't find the Shop type of " + index);
                return null;
            }
            if (!self.Constructors.TryGetValue(config.Entity, out var constructor))
            {
                Log.Error("Can't find the activity type of " + config.Entity);
                return null;
            }
            return constructor.Invoke(new object[] { container, index, entityDB }) as PlayShop;
        }

        private static void LoadConstructors(this ShopComponent self)
        {
            self.Constructors.Clear();
            var types = Game.EventSystem.GetSubclass(typeof(PlayShop));
            // Only constructors taking (DContainer, string, DData) are picked; Construct invokes
            // them with the container, index and stored data.
            Type[] constructorType = { typeof(DContainer), typeof(string), typeof(DData) };
            foreach (var type in types)
            {
                self.Constructors.Add(type.Name, type.GetConstructor(constructorType));
            }
        }

        public static string CheckBuy(this ShopComponent self, Role role, int shopId, int configId, int itemId, int num, ref int costId)
        {
            // Error keys come in this order: expired shop, chapter or VIP lock, sold out, currency
            // shortfall, then reward capacity; null means the purchase may go ahead.
            PlayShop shop = role.GetShop(shopId);
            if (shop == null) { return "Activity_Expired"; }
            var config = shop.GetGoodsConfig(configId);
            int chapter = role.Profile.BattleChapter;
            switch (config)
            {
                case DailyShopConfig daily:
                {
                    // A daily item with Chapter 0 or less is open at once; otherwise the role's
                    // battle chapter must reach it, so Chapter 5 blocks a role at chapter 4.
                    if (daily.Chapter > 0 && daily.Chapter > chapter) { return "Activity_Locked"; }
                    break;
                }
                case MysticalShopConfig mysitical:
                {
                    var activeRoleItem = shop.ShopItems.QueryData(RadixHelper.UID(configId));
                    // A mystical item flagged vip in the shop's stored item data needs an active
                    // season card.
                    if (activeRoleItem != null && !role.IsInSeasonCard() && activeRoleItem.QueryBoolean("vip", false))
                    {
                        return "VipCardUnlockCanBuy";
                    }
                    break;
                }
            }
            // Stock is checked only for items with a positive Limit.
            if (config.Limit > 0 && shop.IsSellout(configId, num)) { return "Shop_Item_NoEnough"; }
            num = Math.Min(num, 9999);
            string msg = self.CheckCurrencyCost(role, shop, config, num);
            if (msg != null)
            {
                // costId is set to the item's cost id only when the currency check fails;
                // otherwise it keeps the value passed in.
                costId = config.CostItem;
                return msg;
            }
            
            foreach (var bonus in config.GetBonusInfos())
            {
                // Currency reward types are skipped. Every other reward is checked as num copies
                // when more than one is bought, so num 3 checks a list holding the same bonus
                // three times.
                switch (bonus.Type)
                {
                    case ItemType.Gold:
                        continue;
                    case ItemType.Diamond:
                        continue;
                    case ItemType.Cost:
                        continue;
                    case ItemType.SeasonGold:
                        continue;
                    case ItemType.FraterGold:
                        continue;
                    case ItemType.RedDiamond:
                        continue;
                }
                if (num <= 1)
                {
                    msg = role.CheckBonus(bonus);
                }
                else
                {
                    List<BonusInfo> list = new List<BonusInfo>();
                    for (int i = 0; i < num; i++)
                    {
                        list.Add(bonus);
                    }
                    msg = role.CheckBonus(list);
                }
                if (msg != null)
                {
                    return msg;
                }
            }

            // msg is null here once all checks have passed.
            return msg;
        }

        public static string CheckCurrencyCost(this ShopComponent self, Role role, PlayShop shop, PlayShopConfig config, int num)
        {
            // The total cost is unit price times count, so price 20 and num 5 need 100; num is at
            // most 9999 here.
            int basePrice = role.GetShopItemPrice(config);
            num = Math.Min(num, 9999);
            // Each listed cost item id gets its own shortage key, and any other id uses CheckCost
            // with NotEnough_Item. Ids 1001 and 1002 are checked through CheckGold and
            // CheckDiamond instead of CheckCost.
            switch (config.CostItem)
            {
                case 1001:
                    if (!role.CheckGold(basePrice * num)) return "NotEnough_Gold";
                    break;
                case 1002:
                    if (!role.CheckDiamond(basePrice * num)) return "NotEnough_Diamond";
                    break;
                case 1006:
                    if (!role.CheckCost(config.CostItem, basePrice * num)) return "Ladder_Gold_NoEnough";
                    break;
                case 1027:
                    if (!role.CheckCost(config.CostItem, basePrice * num)) return "Arena_Gold_NoEnough";
                    break;
                case 1017:
                    if (!role.CheckCost(config.CostItem, basePrice * num)) return "DismissCoin_NoEnough";
                    break;
                case 1032:
                    if (!role.CheckCost(config.CostItem, basePrice * num)) return "LegionCoin_NoEnough";
                    break;
                case 1042:
                    if (!role.CheckCost(config.CostItem, basePrice * num)) return "TrialPrint_NoEnough";
                    break;
                case 1130:
                    if (!role.CheckCost(config.CostItem, basePrice * num)) return "RemnantCoin_NoEnough";
                    break;
                default:
                    if (!role.CheckCost(config.CostItem, basePrice * num)) return "NotEnough_Item";
                    break;
            }

            return null;
        }

        public static string CheckRefresh(this ShopComponent self, Role role, int shopId)
        {
            return null;
        }
    }
}
