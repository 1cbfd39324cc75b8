/*
 * Extension methods for shop objects: they read each shop's configuration, track refresh
 * allowances and costs, and rebuild the stock held in ShopItems. Stock is a DData keyed by
 * RadixHelper.UID of a config id, and each entry holds a "num" remaining and an "item" id that
 * GetItemCount, IsSellout and CostBuyItem read or lower. UpdateDaily, UpdateWeekly and
 * UpdateMonthly on a ShopContainer reach RefreshShopGood, which restocks a shop only when its
 * configured IntervalUnit matches the period. It then picks a per-type RefreshShop by runtime
 * type. The refresh checks return null on success and an error key otherwise, apart from the cost
 * calls.
 */
using ETModel;
using System;
using System.Collections.Generic;
using System.Linq;

namespace ETHotfix
{
    /// <summary>
    /// Each method looks the shop configuration up again through ShopsConfigCategory by self.ID
    /// instead of keeping a copy, so a config change is seen on the next call.
    /// </summary>
    public static class ShopExtension
    {
        /// <summary>
        /// 获得商店配置
        /// </summary>
        public static ShopsConfig GetConfig(this PlayShop self)
        {
            return ShopsConfigCategory.Instance.Get(self.ID);
        }

        /// <summary>
        /// 判断物品充足
        /// </summary>
        /// <param name="configId">配置ID</param>
        /// <param name="num">数量</param>
        /// <returns>是否售空</returns>
        public static bool IsSellout(this PlayShop self, int configId, int num)
        {
            // True when stock is strictly below num. With 2 left, num 3 gives true and num 2 gives
            // false. A missing entry counts as 0, so any positive num reports sold out.
            return GetItemCount(self, configId) < num;
        }

        /// <summary>
        /// 获得物品数量
        /// </summary>
        /// <param name="configId">配置ID</param>
        /// <returns>物品数量</returns>
        public static int GetItemCount(this PlayShop self, int configId)
        {
            var shopItems = self.ShopItems;
            // Entries are keyed by the UID string of the config id, not the raw int. The
            // null-conditional chain yields 0 when ShopItems is null, when the entry is absent, or
            // when QueryInt gives null.
            return shopItems?.QueryData(RadixHelper.UID(configId))?.QueryInt("num") ?? 0;
        }
        
        /// <summary>
        /// 获得商品配置种类
        /// </summary>
        public static PlayShopConfigCategory GetGoodsCategory(this PlayShop self)
        {
            // The shop config names its own goods category. GetGoodsConfig and the generic, castle
            // peak, god region and dice refreshes all list goods through it.
            return ShopsConfigCategory.Instance.Get(self.ID).GetCategory();
        }
        
        /// <summary>
        /// 获得商品配置
        /// </summary>
        /// <param name="configId">配置ID</param>
        /// <returns>商品配置</returns>
        public static PlayShopConfig GetGoodsConfig(this PlayShop self, int configId)
        {
            // The null-conditional only guards a null category, not a missing configId.
            return self.GetGoodsCategory()?.Get(configId);
        }

        /// <summary>
        /// When LimitRefresh is false, CheckShopDailyRefreshCount allows the refresh without
        /// checking any count.
        /// </summary>
        public static bool GetLimitRefresh(this PlayShop self)
        {
            return ShopsConfigCategory.Instance.Get(self.ID).LimitRefresh;
        }

        /// <summary>
        /// 获得最大刷新次数
        /// </summary>
        /// <returns>次数</returns>
        public static int GetRefreshCount(this PlayShop self)
        {
            var config = ShopsConfigCategory.Instance.Get(self.ID);
            // A shop whose config disallows refreshing reports a maximum of 0 whatever
            // RefreshCount says. When limits apply, CheckShopDailyRefreshCount rejects it with
            // Shop_NoRefreshCount.
            if (config.IsRefresh == false)
            {
                return 0;
            }
            return config.RefreshCount;
        }

        /// <summary>
        /// 获得最大每日刷新次数
        /// </summary>
        /// <returns>次数</returns>
        public static int GetMaxDailyRefreshCount(this PlayShop self)
        {
            // Same value as GetRefreshCount. The word "daily" does not narrow it, because the
            // period the count is measured over comes from IntervalUnit.
            return self.GetRefreshCount();
        }

        /// <summary>
        /// 获得已使用每日刷新次数
        /// </summary>
        /// <returns>次数</returns>
        public static int GetUsedDailyRefreshCount(this PlayShop self)
        {
            // Reads the used count from the counter that matches the shop's IntervalUnit, keyed by
            // self.ID inside the matching Domain period store. Any unit other than daily, weekly
            // or monthly reports 0 used.
            switch (ShopsConfigCategory.Instance.Get(self.ID).IntervalUnit)
            {
                case TimeUnitType.Daily:
                    return PlayShop.DailyRefreshValue.Get(self.Domain.Daily, self.ID);
                case TimeUnitType.Weekly:
                    return PlayShop.WeeklyRefreshValue.Get(self.Domain.Weekly, self.ID);
                case TimeUnitType.Monthly:
                    return PlayShop.MonthlyRefreshValue.Get(self.Domain.Monthly, self.ID);
                default:
                    return 0;
            }
        }

        /// <summary>
        /// 消耗刷新次数
        /// </summary>
        public static void CostRefreshCount(this PlayShop self)
        {
            // Increments the same period counter that GetUsedDailyRefreshCount reads, so later
            // checks in that period see the refresh. Units other than the three listed record
            // nothing.
            switch (ShopsConfigCategory.Instance.Get(self.ID).IntervalUnit)
            {
                case TimeUnitType.Daily:
                    PlayShop.DailyRefreshValue.Add(self.Domain.Daily, self.ID, 1);
                    break;
                case TimeUnitType.Weekly:
                    PlayShop.WeeklyRefreshValue.Add(self.Domain.Weekly, self.ID, 1);
                    break;
                case TimeUnitType.Monthly:
                    PlayShop.MonthlyRefreshValue.Add(self.Domain.Monthly, self.ID, 1);
                    break;
            }
        }

        /// <summary>
        /// 检查刷新消耗
        /// </summary>
        /// <returns>为null时，成功，非null时则是显示的错误字符串</returns>
        public static string CheckRefreshCost(this PlayShop self)
        {
            // Error keys come back as strings and success as null, so callers test for null before
            // charging.
            var config = ShopsConfigCategory.Instance.Get(self.ID);
            if(config.IsRefresh == false)
            {
                return "Shop_NoRefresh";
            }

            // Mystical and emblem shops skip RefCostItem entirely. A free refresh passes;
            // otherwise the player needs a fixed diamond balance, 20 for mystical and 100 for
            // emblem, read straight from Profile.Diamond rather than through CheckDiamond.
            if (self is MysticalShop mShop)
            {
                if (!mShop.IsFreeRefresh())
                {
                    if (mShop.Domain.Profile.Diamond < 20)
                    {
                        return "NotEnough_Diamond";
                    }
                }
                return null;
            }
            else if (self is EmblemShop eShop)
            {
                if (!eShop.IsFreeRefresh())
                {
                    if (eShop.Domain.Profile.Diamond < 100)
                    {
                        return "NotEnough_Diamond";
                    }
                }
                return null;
            }
            // Every other shop pays what its config says: item 1001 is checked as gold, 1002 as
            // diamond, and any other id as an inventory item.
            switch (config.RefCostItem)
            {
                case 1001:        // 金币
                    if (self.Domain.CheckGold(config.RefCostICount) == false)
                    {
                        return "NotEnough_Gold";
                    }
                    break;
                case 1002:     // 钻石
                    if (self.Domain.CheckDiamond(config.RefCostICount) == false)
                    {
                        return "NotEnough_Diamond";
                    }
                    break;
                default:                            // 道具
                    // Passes when the held count equals the cost exactly, for example a cost of 5
                    // with 5 held.
                    if (config.RefCostICount > self.Domain.GetItemNum(config.RefCostItem))
                    {
                        return "NotEnough_Item";
                    }
                    break;
            }

            return null;
        }

        /// <summary>
        /// 检查是否能消耗刷新次数
        /// </summary>
        /// <returns>为null时，成功，非null时则是显示的错误字符串</returns>
        public static string CheckShopDailyRefreshCount(this PlayShop self)
        {
            // The checks run in this order: no limit configured passes at once; a maximum of zero
            // rejects next; mystical and emblem shops then apply their own caps; only the
            // remaining shops compare used refreshes against the maximum.
            if (!self.GetLimitRefresh()) return null;
            //最大刷新次数
            var maxDailyRefreshCount = self.GetMaxDailyRefreshCount();
            if (maxDailyRefreshCount <= 0)
            {
                return "Shop_NoRefreshCount";
            }

            // For mystical and emblem shops the period count is not compared here while a free
            // refresh remains. Once the free refreshes are gone, DiamondRefreshValue caps paid
            // refreshes at 100 for mystical and 30 for emblem.
            if (self is MysticalShop mShop)
            {
                if (!mShop.IsFreeRefresh())
                {
                    if (mShop.DiamondRefreshValue >= 100)
                    {
                        return "Shop_MaxRefreshCount";
                    }
                }
                return null;
            }
            else if (self is EmblemShop eShop)
            {
                if (!eShop.IsFreeRefresh())
                {
                    if (eShop.DiamondRefreshValue >= 30)
                    {
                        return "Shop_MaxRefreshCount";
                    }
                }
                return null;
            }
            //已使用刷新次数
            var usedDailyRefreshCount = self.GetUsedDailyRefreshCount();
            // With a maximum of 3, a used count of 3 rejects and a used count of 2 still allows
            // one more.
            if (usedDailyRefreshCount >= maxDailyRefreshCount)
            {
                return "Shop_MaxRefreshCount";
            }

            return null;
        }

        /// <summary>
        /// 是否免费刷新
        /// </summary>
        /// <returns>免费成功，否则失败</returns>
        public static bool IsFreeRefresh(this PlayShop self)
        {
            // Mystical shops regain free refreshes over time: each full 7200 units of
            // DateMgr.Game.Now elapsed since DiamondRefreshTime adds one. A DiamondRefreshTime of
            // 0 means no regain is tracked, so only max against used decides.
            if (self is MysticalShop mShop)
            {
                //最大刷新次数
                var maxDailyRefreshCount = self.GetMaxDailyRefreshCount();
                //已使用刷新次数
                var usedDailyRefreshCount = self.GetUsedDailyRefreshCount();
                //当前时间
                var now = DateMgr.Game.Now;
                //上次钻石刷新时间
                var diamondRefreshTime = mShop.DiamondRefreshTime;

                if (diamondRefreshTime == 0)
                {
                    return maxDailyRefreshCount > usedDailyRefreshCount;
                }
                else
                {
                    //经过的时间
                    var passTime = now - diamondRefreshTime;
                    //增加的次数
                    var addCount = passTime > 0 ? passTime / 7200 : 0;
                
                    // Example: max 2, used 2 and addCount 2 give 2 - 2 + 2 = 2 > 0, so the refresh
                    // is free. With addCount 0 the result is 0 and it is not free.
                    return maxDailyRefreshCount - usedDailyRefreshCount + addCount > 0;
                }
            }
            else if (self is EmblemShop eShop)
            {
                var maxDailyRefreshCount = self.GetMaxDailyRefreshCount();
                var usedDailyRefreshCount = self.GetUsedDailyRefreshCount();
                // Emblem shops have no time-based regain. A refresh is free only while used is
                // below max.
                return maxDailyRefreshCount - usedDailyRefreshCount > 0;
            }
            // Every other shop type is never free, so CheckRefreshCost and
            // CheckShopDailyRefreshCount only call this for mystical and emblem shops.
            return false;
        }

        /// <summary>
        /// 是否最大刷新次数
        /// </summary>
        /// <returns>是则成功，否则失败</returns>
        public static bool IsMaxRefresh(this PlayShop self)
        {
            // For mystical shops the result is true when the regained allowance restores the full
            // maximum. A DiamondRefreshTime of 0 returns true without looking at the counts.
            if (self is MysticalShop mShop)
            {
                //最大刷新次数
                var maxDailyRefreshCount = self.GetMaxDailyRefreshCount();
                //已使用刷新次数
                var usedDailyRefreshCount = self.GetUsedDailyRefreshCount();
                //当前时间
                var now = DateMgr.Game.Now;
                //上次钻石刷新时间
                var diamondRefreshTime = mShop.DiamondRefreshTime;

                if (diamondRefreshTime == 0)
                {
                    return true;
                }
                else
                {
                    //经过的时间
                    var passTime = now - diamondRefreshTime;
                    //增加的次数
                    var addCount = passTime > 0 ? passTime / 7200 : 0;

                    // The expression reduces to addCount >= used. For example, used 1 with an
                    // elapsed time of 8000 gives addCount 1, so the result is true.
                    return maxDailyRefreshCount - usedDailyRefreshCount + addCount >= maxDailyRefreshCount;
                }
            }
            else if (self is EmblemShop eShop)
            {
                var maxDailyRefreshCount = self.GetMaxDailyRefreshCount();
                var usedDailyRefreshCount = self.GetUsedDailyRefreshCount();
                // Emblem shops report true only when the maximum is above zero and nothing has
                // been used yet. Any used refresh, or a maximum of 0, gives false.
                if (maxDailyRefreshCount > usedDailyRefreshCount)
                {
                    return usedDailyRefreshCount == 0;
                }
                return false;
            }
            return false;
        }

        /// <summary>
        /// 消耗刷新消耗
        /// </summary>
        public static void CostRefreshItem(this PlayShop self)
        {
            var config = ShopsConfigCategory.Instance.Get(self.ID);
            // Unlike CheckRefreshCost, there is no mystical or emblem branch here. Every shop
            // whose config allows refreshing pays RefCostICount of RefCostItem, and RefRecord is
            // passed to the gold, diamond or item spend call.
            if (config.IsRefresh == false)
            {
                return ;
            }
            switch (config.RefCostItem)
            {
                case 1001:        // 金币
                    self.Domain.UseGold(config.RefCostICount, config.RefRecord);
                    break;
                case 1002:     // 钻石
                    self.Domain.UseDiamond(config.RefCostICount, config.RefRecord);
                    break;
                default:                            // 道具
                    self.Domain.CostItem(config.RefCostItem, config.RefCostICount, config.RefRecord);
                    break;
            }
        }

        /// <summary>
        /// 消耗购买物品
        /// </summary>
        /// <param name="configId">物品配置ID</param>
        /// <param name="num">消耗数量</param>
        public static void CostBuyItem(this PlayShop self, int configId, int num)
        {
            // Lowers one entry's stock by num in place and writes the entry back under the same
            // UID key, so 5 in stock less a purchase of 2 leaves 3. No lower bound is applied
            // here; IsSellout(configId, num) returning false is the check that keeps val - num at
            // or above zero.
            string key = RadixHelper.UID(configId);
            DData shopItem = self.ShopItems.QueryData(key);
            var val = (shopItem?.QueryInt("num") ?? 0);
            shopItem.Set("num", val - num);
            self.ShopItems.Set(key, shopItem);
            // Reassigns ShopItems to itself after the in-place change, so a setter behind the
            // property, if there is one, sees the updated data.
            self.ShopItems = self.ShopItems; 
        }

        /// <summary>
        /// 日刷新
        /// </summary>
        public static void UpdateDaily(this ShopContainer self)
        {
            // Sends the daily tick to every shop in the container. The per-type handling lives in
            // OnDaily.
            foreach (PlayShop shop in self.Values)
            {
                shop.OnDaily();
            }
        }

        /// <summary>
        /// 周刷新
        /// </summary>
        public static void UpdateWeekly(this ShopContainer self)
        {
            // Weekly counterpart of UpdateDaily. OnWeekly leaves remnant shops out.
            foreach (PlayShop shop in self.Values)
            {
                shop.OnWeekly();
            }
        }

        /// <summary>
        /// 月刷新
        /// </summary>
        public static void UpdateMonthly(this ShopContainer self)
        {
            // Monthly counterpart. OnMonthly handles every shop type the same way.
            foreach (PlayShop shop in self.Values)
            {
                shop.OnMonthly();
            }
        }

        /// <summary>
        /// Mystical shops reset both their paid-refresh counter and the regain timer; emblem shops
        /// reset only the counter. Remnant shops skip the daily restock. Every other type goes to
        /// RefreshShopGood, which still restocks only if the config's IntervalUnit is Daily.
        /// </summary>
        private static void OnDaily(this PlayShop self)
        {
            if (self is MysticalShop  mShop)
            {
                mShop.DiamondRefreshValue = 0;
                mShop.DiamondRefreshTime = 0;
                self.RefreshShopGood(TimeUnitType.Daily);
            }
            else if (self is EmblemShop eShop)
            {
                eShop.DiamondRefreshValue = 0;
                self.RefreshShopGood(TimeUnitType.Daily);
            }
            else if (self is RemnantShop)
            {
            }
            else
            {
                self.RefreshShopGood(TimeUnitType.Daily);
            }
        }

        /// <summary>
        /// Remnant shops skip weekly restocks. For the rest, RefreshShopGood still applies its
        /// interval filter.
        /// </summary>
        private static void OnWeekly(this PlayShop self)
        {
            if (!(self is RemnantShop))
            {
                self.RefreshShopGood(TimeUnitType.Weekly);
            }
        }

        /// <summary>
        /// No type is left out monthly, so a remnant shop configured as Monthly restocks here.
        /// </summary>
        private static void OnMonthly(this PlayShop self)
        {
            self.RefreshShopGood(TimeUnitType.Monthly);
        }

        /// <summary>
        /// 到刷新时间刷新物品
        /// </summary>
        private static void RefreshShopGood(this PlayShop self, TimeUnitType type)
        {
            // Because of this filter, each shop restocks on at most one of the three ticks: the
            // one matching its configured IntervalUnit.
            if(ShopsConfigCategory.Instance.Get(self.ID).IntervalUnit != type) return;
            self.RefreshShopGood();
        }

        /// <summary>
        /// 手动刷新物品
        /// </summary>
        public static void RefreshShopGood(this PlayShop self)
        {
            // The typed pattern variables make s.RefreshShop() bind to that shop's own overload.
            // Types not listed fall back to the PlayShop version, which lists every goods config
            // with no locks or random draws.
            switch (self)
            {
                case DailyShop s:
                    s.RefreshShop();
                    break;
                case LadderShop s:
                    s.RefreshShop();
                    break;
                case TrialShop s:
                    s.RefreshShop();
                    break;
                case MysticalShop s:
                    s.RefreshShop();
                    break;
                case EmblemShop s:
                    s.RefreshShop();
                    break;
                case CastlePeakShop s:
                    s.RefreshShop();
                    break;
                case DiceShop s:
                    s.RefreshShop();
                    break;
                case GodRegionShop s:
                    s.RefreshShop();
                    break;
                default:
                    self.RefreshShop();
                    break;
            }
        }

        /// <summary>
        /// 通用刷新
        /// </summary>
        public static void RefreshShop(this DailyShop self)
        {
            // Starts from a fresh DData and lists every daily config. Each entry starts with its
            // Limit as the remaining stock and BonusId1 as the item.
            self.ShopItems = new DData();
            //初始化商品
            foreach (DailyShopConfig goodsConfig in DailyShopConfigCategory.Instance.Values)
            {
                self.ShopItems.Add(RadixHelper.UID(goodsConfig.Id),
                                   new DData("num", goodsConfig.Limit, "item", goodsConfig.BonusId1));
            }
            // Same self-assignment as in CostBuyItem, done once the whole list is built.
            self.ShopItems = self.ShopItems; 
        }

        /// <summary>
        /// 天梯商店刷新商品
        /// </summary>
        public static void RefreshShop(this LadderShop self)
        {
            self.ShopItems = new DData();

            //初始化商品
            ICollection<PlayShopConfig> values = LadderShopConfigCategory.Instance.Values;
            // The unlock flags are computed once before the loop. Lock type 2 needs record 1046 at
            // quality 5 or above, lock type 3 needs slot 201 unlocked, and any other lock type is
            // always shown.
            bool lock2Val = self.Domain.GetRecord(1046).IsQualityGreaterOrEqual(5);
            bool lock3Val = self.Domain.IsSlotUnlock(201);
            foreach (var shopConfig in values)
            {
                LadderShopConfig goodsConfig = shopConfig as LadderShopConfig;
                bool visible = false;
                switch (goodsConfig.MLockType)
                {
                    case 2:
                        visible = lock2Val;
                        break;
                    case 3:
                        visible = lock3Val;
                        break;
                    default:
                        visible = true;
                        break;
                }
                if (visible)
                {
                    self.ShopItems.Add(RadixHelper.UID(goodsConfig.Id),
                                   new DData("num", goodsConfig.Limit, "item", goodsConfig.BonusId1));
                }
            }
            self.ShopItems = self.ShopItems; 
        }

        /// <summary>
        /// 试炼商店刷新商品
        /// </summary>
        public static void RefreshShop(this TrialShop self)
        {
            // Configs with IsRandom false are always listed. The rest form a pool, and
            // RandomX.I.SelectItems draws from it.
            self.ShopItems = new DData();
            var icoll = TrialShopConfigCategory.Instance.Values;
            //随机列表
            var randomList = new List<TrialShopConfig>();
            //初始化商品
            foreach (PlayShopConfig shopConfig in icoll)
            {
                TrialShopConfig goodsConfig = shopConfig as TrialShopConfig;
                //是固定的
                if(goodsConfig.IsRandom == false)
                {
                    self.ShopItems.Add(RadixHelper.UID(goodsConfig.Id),
                                   new DData("num", goodsConfig.Limit, "item", goodsConfig.BonusId1));
                }
                else
                {
                    //先加到随机列表
                    randomList.Add(goodsConfig);
                }
            }
            //随机数量
            if(randomList != null && randomList.Count > 0)
            {
                // Draws min(pool size, 3): a pool of 5 gives 3 picks and a pool of 2 gives 2. The
                // empty-pool case is already excluded by the enclosing check.
                var num = System.Math.Min(randomList.Count, 3);
                if(num > 0)
                {
                    foreach(var goodsConfig in RandomX.I.SelectItems(randomList, num))
                    {
                        self.ShopItems.Add(RadixHelper.UID(goodsConfig.BonusId1),
                                   new DData("num", goodsConfig.Limit, "item", goodsConfig.BonusId1));
                    }
                }
            }
            self.ShopItems = self.ShopItems;
        }

        /// <summary>
        /// 神秘商店刷新商品
        /// </summary>
        public static void RefreshShop(this MysticalShop self)
        {
            // Configs are grouped by Group and filtered by unlock rules. Then 6 are drawn by
            // weight from group 0 and 2 from group 1, with no repeats within a group.
            self.ShopItems = new DData();

            //初始化商品
            ICollection<PlayShopConfig> values = MysticalShopConfigCategory.Instance.Values;
            // Draw counts exist only for groups 0 and 1, and the dictionary indexer used at the
            // draw throws KeyNotFoundException for any other Group value.
            var groupShopConfigs = new Dictionary<int, List<MysticalShopConfig>>();
            //随机权重数量
            var randomWeightCounts = new Dictionary<int, int>();
            //每次随机数量
            randomWeightCounts.Add(0, 6);
            randomWeightCounts.Add(1, 2);
            //按分类存类
            var curCastleValue = self.Domain.Profile.BattleChapter;
            // These flags follow the same rules as in the ladder shop. The BattleChapter value
            // read just above is used for lock type 1.
            bool lock2Val = self.Domain.GetRecord(1046).IsQualityGreaterOrEqual(5);
            bool lock3Val = self.Domain.IsSlotUnlock(201);
            foreach (var shopConfig in values)
            {
                MysticalShopConfig goodsConfig = shopConfig as MysticalShopConfig;
                // The group key is created before the lock check, so a group can exist with an
                // empty list. SelectWeightedIndexes throws when a group's list is empty or shorter
                // than its draw count.
                if (!groupShopConfigs.ContainsKey(goodsConfig.Group))
                {
                    groupShopConfigs.Add(goodsConfig.Group, new List<MysticalShopConfig>());
                }
                switch (goodsConfig.MLockType)
                {
                    case 1:
                        // Lock type 1 compares BattleChapter with MLockValue. Chapter 4 against an
                        // MLockValue of 5 hides the config; chapter 5 shows it.
                        if (curCastleValue >= goodsConfig.MLockValue)
                        {
                            groupShopConfigs[goodsConfig.Group].Add(goodsConfig);
                        }
                        break;
                    case 2:
                        if (lock2Val)
                        {
                            groupShopConfigs[goodsConfig.Group].Add(goodsConfig);
                        }
                        break;
                    case 3:
                        if (lock3Val)
                        {
                            groupShopConfigs[goodsConfig.Group].Add(goodsConfig);
                        }
                        break;
                    default:
                        groupShopConfigs[goodsConfig.Group].Add(goodsConfig);
                        break;
                }
            }
            //按权重抽取(超出部分作为VIP商品)
            var vipList = new List<MysticalShopConfig>();
            foreach (var pair in groupShopConfigs)
            {
                var goodsConfigs = new List<int>();
                foreach (var pairVal in pair.Value)
                {
                    goodsConfigs.Add(pairVal.Weight);
                }

                // Returns distinct positions in pair.Value, in draw order, which keeps the count
                // logic below deterministic for a given draw.
                var randoms = SelectWeightedIndexes(self, goodsConfigs, randomWeightCounts[pair.Key]);
                var pairValTmp = new List<MysticalShopConfig>();
                foreach (var index in randoms)
                {
                    pairValTmp.Add(pair.Value[index]);
                }

                // In group 0 the draws at count 0 to 3 are listed normally and the later ones go
                // to vipList; group 1 lists every draw. With counts 6 and 2 this gives 4 plus 2
                // regular entries and 2 vip entries.
                var count = 0;
                foreach (var goodsConfig in pairValTmp)
                {
                    if (pair.Key == 1)
                    {
                        self.ShopItems.Add(RadixHelper.UID(goodsConfig.Id),
                                       new DData("num", goodsConfig.Limit, "item", goodsConfig.BonusId1));
                    }
                    else
                    {
                        if (count <= 3)
                        {
                            self.ShopItems.Add(RadixHelper.UID(goodsConfig.Id),
                                       new DData("num", goodsConfig.Limit, "item", goodsConfig.BonusId1));
                        }
                        else
                        {
                            if (!vipList.Contains(goodsConfig))
                            {
                                vipList.Add(goodsConfig);
                            }
                        }
                    }
                    count++;
                }
            }

            // VIP entries are added only after all groups are processed, and each carries an extra
            // "vip" flag set to true.
            if (vipList.Count > 0)
            {
                foreach (var goodsConfig in vipList)
                {
                    self.ShopItems.Add(RadixHelper.UID(goodsConfig.Id),
                                   new DData("num", goodsConfig.Limit, "item", goodsConfig.BonusId1, "vip", true));
                }
            }

            self.ShopItems = self.ShopItems; 
        }

        /// <summary>
        /// 神秘商店权重选择
        /// </summary>
        public static List<int> SelectWeightedIndexes(this MysticalShop self, List<int> weights, int count)
        {
            // 检查权重列表是否为空  
            if (weights == null || weights.Count == 0)
                throw new ArgumentException("null");
            // 检查 count 是否在有效范围内  
            if (count <= 0 || count > weights.Count)
                throw new ArgumentException("count");
            // 如果 count 等于权重列表的大小，则直接返回所有索引  
            if (count == weights.Count)
                return Enumerable.Range(0, weights.Count).ToList(); // 创建从0到weights.Count-1的索引列表  

            Random random = new Random();
            List<int> selectedIndexes = new List<int>();
            // The two temporary lists stay aligned, so removing the same position from both keeps
            // each remaining weight paired with its original index.
            List<int> tempWeights = new List<int>(weights); // 临时权重列表，用于选择过程  
            List<int> tempIndexes = Enumerable.Range(0, weights.Count).ToList(); // 临时索引列表  

            // 选择 count 个权重不同的元素  
            for (int i = 0; i < count; i++)
            {
                // 计算总权重  
                int totalWeight = tempWeights.Sum();
                // 生成一个随机数，范围从0到总权重  
                int randomValue = random.Next(totalWeight);
                // 累积权重  
                int accumulatedWeight = 0;
                // Roulette selection: randomValue falls in [0, total), and the first position
                // whose running sum exceeds it wins. With weights 3,1,6 the total is 10; a
                // randomValue of 3 fails at 3 and lands at the running sum of 4, picking index 1.
                // A zero weight never raises the sum, so it is never picked.
                int selectedIndex = -1;

                // 遍历权重列表，找到随机数落在的区间对应的索引  
                for (int j = 0; j < tempWeights.Count; j++)
                {
                    accumulatedWeight += tempWeights[j];
                    // 如果随机数小于累积权重，则当前索引值被选中  
                    if (randomValue < accumulatedWeight)
                    {
                        selectedIndex = j;
                        break;
                    }
                }

                // 得到原始索引  
                int originalIndex = tempIndexes[selectedIndex];
                // 将原始索引添加到已选索引列表中  
                selectedIndexes.Add(originalIndex);

                // 从临时权重列表和索引列表中移除已选元素，准备下一次选择  
                tempWeights.RemoveAt(selectedIndex);
                // Each pick is removed before the next round, so the result holds count distinct
                // original indexes.
                tempIndexes.RemoveAt(selectedIndex);
            }

            return selectedIndexes;
        }

        /// <summary>
        /// 高塔商店刷新商品
        /// </summary>
        public static void RefreshShop(this CastlePeakShop self)
        {
            // Reuses and clears the existing DData when there is one instead of allocating a new
            // one. The item id comes from GetFirstBonus().ClassId, not BonusId1.
            DData data = self.ShopItems ?? new DData();
            data.Clear();
            //初始化商品
            ICollection<PlayShopConfig> values = self.GetGoodsCategory().Values;
            // Only lock type 2 is checked, against record 1046 at quality 5 or above. Every other
            // lock type is always listed.
            bool lockVal = self.Domain.GetRecord(1046).IsQualityGreaterOrEqual(5);
            foreach (PlayShopConfig shopConfig in values) 
            {
                if ((shopConfig as CastlePeakShopConfig).MLockType == 2)
                {
                    if (lockVal)
                    {
                        data.Add(RadixHelper.UID(shopConfig.Id),
                                    new DData("num", shopConfig.Limit, "item", shopConfig.GetFirstBonus().ClassId));
                    }
                }
                else
                {
                    data.Add(RadixHelper.UID(shopConfig.Id),
                                    new DData("num", shopConfig.Limit, "item", shopConfig.GetFirstBonus().ClassId));
                }
            }
            self.ShopItems = data;
        }

        /// <summary>
        /// 沙海商店刷新商品
        /// </summary>
        public static void RefreshShop(this GodRegionShop self)
        {
            // Built the same way as the castle peak shop: the existing data is cleared and reused,
            // lock type 2 is the only gate, and items come from the first bonus's ClassId.
            DData data = self.ShopItems ?? new DData();
            data.Clear();
            //初始化商品
            ICollection<PlayShopConfig> values = self.GetGoodsCategory().Values;
            bool lockVal = self.Domain.GetRecord(1046).IsQualityGreaterOrEqual(5);
            foreach (PlayShopConfig shopConfig in values)
            {
                if ((shopConfig as GodRegionShopConfig).MLockType == 2)
                {
                    if (lockVal)
                    {
                        data.Add(RadixHelper.UID(shopConfig.Id),
                                    new DData("num", shopConfig.Limit, "item", shopConfig.GetFirstBonus().ClassId));
                    }
                }
                else
                {
                    data.Add(RadixHelper.UID(shopConfig.Id),
                                    new DData("num", shopConfig.Limit, "item", shopConfig.GetFirstBonus().ClassId));
                }
            }
            self.ShopItems = data;
        }
        
        /// <summary>
        /// 骰子商店刷新商品
        /// </summary>
        public static void RefreshShop(this DiceShop self)
        {
            // Clears the existing DData in place and applies the ladder shop's lock rules, with
            // lock type 1 added: BattleChapter must reach MLockValue.
            self.ShopItems = self.ShopItems ?? new DData();
            self.ShopItems.Clear();
            //初始化商品
            ICollection<PlayShopConfig> values = self.GetGoodsCategory().Values;
            var lock1Val = self.Domain.Profile.BattleChapter;
            bool lock2Val = self.Domain.GetRecord(1046).IsQualityGreaterOrEqual(5);
            bool lock3Val = self.Domain.IsSlotUnlock(201);
            foreach (var shopConfig in values)
            {
                DiceShopConfig goodsConfig = shopConfig as DiceShopConfig;
                bool visible = false;
                switch (goodsConfig.MLockType)
                {
                    case 1:
                        visible = lock1Val >= goodsConfig.MLockValue;
                        break;
                    case 2:
                        visible = lock2Val;
                        break;
                    case 3:
                        visible = lock3Val;
                        break;
                    default:
                        visible = true;
                        break;
                }
                if (visible)
                {
                    self.ShopItems.Add(RadixHelper.UID(goodsConfig.Id),
                                   new DData("num", goodsConfig.Limit, "item", goodsConfig.BonusId1));
                }
            }
            self.ShopItems = self.ShopItems; 
        }

        /// <summary>
        /// 纹章商店刷新商品
        /// </summary>
        public static void RefreshShop(this EmblemShop self)
        {
            // Configs are grouped and filtered with the same lock rules as the mystical shop. Then
            // 4 are drawn from group 0 and 2 from group 1 through RandomX.I.Select, with no vip
            // flag.
            self.ShopItems = new DData();

            //初始化商品
            ICollection<PlayShopConfig> values = EmblemShopConfigCategory.Instance.Values;
            var groupShopConfigs = new Dictionary<int, List<EmblemShopConfig>>();
            //随机权重数量
            var randomWeightCounts = new Dictionary<int, int>();
            //每次随机数量
            randomWeightCounts.Add(0, 4);
            randomWeightCounts.Add(1, 2);
            //按分类存类
            var curCastleValue = self.Domain.Profile.BattleChapter;
            bool lock2Val = self.Domain.GetRecord(1046).IsQualityGreaterOrEqual(5);
            bool lock3Val = self.Domain.IsSlotUnlock(201);
            foreach (var shopConfig in values)
            {
                EmblemShopConfig goodsConfig = shopConfig as EmblemShopConfig;
                if (!groupShopConfigs.ContainsKey(goodsConfig.Group))
                {
                    groupShopConfigs.Add(goodsConfig.Group, new List<EmblemShopConfig>());
                }
                switch (goodsConfig.MLockType)
                {
                    case 1:
                        if (curCastleValue >= goodsConfig.MLockValue)
                        {
                            groupShopConfigs[goodsConfig.Group].Add(goodsConfig);
                        }
                        break;
                    case 2:
                        if (lock2Val)
                        {
                            groupShopConfigs[goodsConfig.Group].Add(goodsConfig);
                        }
                        break;
                    case 3:
                        if (lock3Val)
                        {
                            groupShopConfigs[goodsConfig.Group].Add(goodsConfig);
                        }
                        break;
                    default:
                        groupShopConfigs[goodsConfig.Group].Add(goodsConfig);
                        break;
                }
            }
            //按权重抽取(已选中的权重置0)
            var vipList = new List<EmblemShopConfig>();
            foreach (var pair in groupShopConfigs)
            {
                // vipList is reused as each group's picked list. It is cleared here and added to
                // ShopItems at the end of the group.
                vipList.Clear();
                for (var i = 0; i < randomWeightCounts[pair.Key]; i++)
                {
                    // The weight list is rebuilt every round, and configs already picked get
                    // weight 0. If one is returned again, the Contains check below skips it, so a
                    // group can end with fewer entries than its count.
                    var goodsConfigs = new List<int>();
                    foreach (var pairVal in pair.Value)
                    {
                        if (vipList.Contains(pairVal))
                        {
                            goodsConfigs.Add(0);
                        }
                        else
                        {
                            goodsConfigs.Add(pairVal.Weight);
                        }
                    }

                    var randomIndex = RandomX.I.Select(goodsConfigs);
                    // A result outside the group's range is ignored, so that round picks nothing.
                    if(pair.Value.Count > randomIndex && randomIndex >= 0)
                    {
                        var goodsConfig = pair.Value[randomIndex];
                        if (!vipList.Contains(goodsConfig))
                        {
                            vipList.Add(goodsConfig);
                        }
                    }
                }

                foreach (var goodsConfig in vipList)
                {
                    self.ShopItems.Add(RadixHelper.UID(goodsConfig.Id),
                                       new DData("num", goodsConfig.Limit, "item", goodsConfig.BonusId1));
                }
            }

            self.ShopItems = self.ShopItems;
        }

        /// <summary>
        /// 兜底刷新
        /// </summary>
        public static void RefreshShop(this PlayShop self)
        {
            // Used for any type RefreshShopGood does not list. It clears and reuses the existing
            // data, then lists every config in the shop's goods category with no lock checks or
            // random draws.
            DData data = self.ShopItems ?? new DData();
            data.Clear();
            foreach (PlayShopConfig shopConfig in self.GetGoodsCategory().Values)
            {
                data.Add(RadixHelper.UID(shopConfig.Id), 
                         new DData("num", shopConfig.Limit, "item", shopConfig.GetFirstBonus().ClassId));
            }
            self.ShopItems = data;
        }
    }
}
