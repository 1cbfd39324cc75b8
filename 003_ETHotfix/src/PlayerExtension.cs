using System;
using System.Collections.Generic;
using System.Linq;
using ETModel;
#if ENABLE_TDANALYTICS
using CN.TalkingData;
#endif

namespace ETHotfix
{
    public static partial class PlayerExtension
    {
        public const string PushNotificationKey = "push_noti";

        /*********************************** 玩家属性刷新 ***********************************/

        /// <summary>刷新全属性</summary>
        public static void FixPlayerAttrs(this Player self)
        {
            self.Role.FixPlayerAttrs();
        }

        /// <summary>刷新全属性</summary>
        public static void FixPlayerAttrs(this Role self)
        {
            self.ProfitData.Reset();

            if (self.Collections != null && self.IsUnlock(UnlockKind.Collections)) {
                foreach (CollectionEns ens in self.Collections.Values) {
                    if (ens.IsActive) {
                        CollectionConfig config = CollectionConfigCategory.Instance.Get(ens.ID);

                        RefreshNormalAttr(ens, config.BaseAttr, 0, true);
                        RefreshNormalAttr(ens, config.FixedAttr, 0, true);

                        int star = ens.Star;
                        if (star > 0) {
                            RefreshNormalAttr(ens, config.BaseAttr, star, true);
                            RefreshNormalAttr(ens, config.FixedAttr, star, true);
                        }
                    }
                }
            }

            int adventureLevel = self.Charge.Level;
            AdventureConfig adventureConfig = null;
            foreach (var kv in AdventureConfigCategory.Instance.Values) {
                adventureConfig = kv as AdventureConfig;
                if (adventureLevel < adventureConfig.Id) {
                    break;
                }
                self.RefreshAdventureAttr(adventureConfig, true);
            }
        }

        /// <summary>刷新属性</summary>
        public static void RefreshNormalAttr(this CollectionEns self, int[] attrIds, int upLevel, bool reset = false)
        {
            foreach (int attrId in attrIds) {
                CollectionAttrConfig config = CollectionAttrConfigCategory.Instance.Get(attrId) as CollectionAttrConfig;

                Fix64 value = upLevel > 0 ? config.Grow * upLevel : config.Value;

                if (config.Type == ArtifactAttrType.Condition) {
                    GlobalAttrRequire requireType = CollectionConditionConfigCategory.Instance.GetCollectionCondition(config.Cond);
                    int multiple = SingleComponent<GlobalAttrHelper>.Instance.GetMultiply(((IRoleEntity)self).Domain, requireType, config.Require, config.GetLimit(self.Star));
                    value *= multiple;
                    self.SetConditionLevel((int)requireType, multiple);
                }

                if (PlayerAttrConfigCategory.Instance.IsPlayerAttr(config.Attr)) {
                    ((IRoleEntity)self).Domain.ProfitData.RefreshAttr(config.Attr, value, config.Item, "收藏品属性", 3);
                }
            }
        }

        public static void RefreshAdventureAttr(this Role role, AdventureConfig config, bool reset = false)
        {
            var attrs = config.GetAttrs();
            if (attrs == null || attrs.Count <= 0) {
                return;
            }
            ProfitData profit = role.ProfitData;
            foreach (var kvs in attrs) {
                profit.RefreshAttr(kvs, "冒险家属性", 0, reset);
            }
        }

        public static void ResetPowerChipAttr(this Role self)
        {
            for (int i = 1; i <= self.PowerChip.Level; i++) {
                PowerChipConfig powerChipConfig = PowerChipConfigCategory.Instance.Get(i);
                if (powerChipConfig == null) {
                    continue;
                }
                self.ProfitData.AddAttr(powerChipConfig.Attr, powerChipConfig.AttrValue);
            }
        }

        public static void RefreshPowerChipAttr(this Player self, PowerChipConfig config)
        {
            self.Role.RefreshPowerChipAttr(config);
        }

        public static void RefreshPowerChipAttr(this Role self, PowerChipConfig config)
        {
            if (config.Attr == null) {
                return;
            }
            if (!PlayerAttrConfigCategory.Instance.IsPlayerAttr(config.Attr)) {
                return;
            }
            self.ProfitData.AddAttr(config.Attr, config.AttrValue);
        }

        public static void RefreshPowerChipScienceAttr(this Player self, PowerChipScienceConfig config)
        {
            self.Role.RefreshPowerChipScienceAttr(config);
        }

        public static void RefreshPowerChipScienceAttr(this Role self, PowerChipScienceConfig config)
        {
            if (config.Attr == null) {
                return;
            }
            if (!PlayerAttrConfigCategory.Instance.IsPlayerAttr(config.Attr)) {
                return;
            }
            self.ProfitData.AddAttr(config.Attr, config.AttrValue);
        }

        /// <summary>刷新属性</summary>
        public static void RefreshAttr(this ProfitData self, AttrInfo data, string logFrom, int magicType, bool reset = false)
        {
            switch (data.Attr) {
                case "ExtBonus": {
                        if (reset || data.Value <= 0 || data.Item <= 0) {
                            return;
                        }
                        ((IRoleObject)self).Domain.GiveBonus(data.Item, data.Value.int_value, logFrom, magicType);
                        break;
                    }
                case "ExtUnlock": {
                        if (reset || data.Value <= 0) {
                            return;
                        }
                        ((IRoleObject)self).Domain.DoUnlock(data.Value.int_value);
                        break;
                    }
                default: {
                        if (PlayerAttrConfigCategory.Instance.IsPlayerAttr(data.Attr)) {
                            ((IRoleObject)self).Domain.PreRefreshSpecialAttr(data.Attr);
                            self.AddAttr(data.Attr, data.Value);
                            ((IRoleObject)self).Domain.RefreshSpecialAttr(data.Attr);
                        }
                        break;
                    }
            }
        }

        public static void RefreshAttr(this ProfitData self, string attr, Fix64 value, int item, string logFrom, int magicType, bool reset = false)
        {
            ((IRoleObject)self).Domain.PreRefreshSpecialAttr(attr);

            using (AttrInfo data = AttrInfo.Create(attr, value, item))
                self.RefreshAttr(data, logFrom, magicType, reset);
        }

        private static void PreRefreshSpecialAttr(this Role self, string key)
        {
            if (PlayerAttrConfig.IsExploreAttrib(key)) {
                self.ExploreBalance(true);
            }
        }

        private static void RefreshSpecialAttr(this Role self, string key)
        {
            if (PlayerAttrConfig.IsExploreAttrib(key)) {
                self.ExploreBalance(true);
            }
        }

        /*********************************** 升级 ***********************************/

        /// <summary>经验升级</summary>
        public static void AfterLevelUp(this Player self, int beforeLevel)
        {
            int currentLevel = self.Level;

            self.RefreshSlotUnlock(beforeLevel, currentLevel);

            for (int i = beforeLevel; i < currentLevel; ++i) {
                EnginePistonConfig config = EnginePistonConfigCategory.Instance.Get(i + 1);
                if (config != null) {
                    if (config.Piston > 0) {
                        self.GiveBonus(1052, config.Piston, "堡垒升级", 1);
                    }
                    if (config.Diamond > 0) {
                        self.GiveBonus(1002, config.Diamond, "堡垒升级", 1);
                    }
                }
                GiftPackComponentSystem.TryPush(SingleComponent<GiftPackComponent>.Instance, self.Role, GiftPacksConfig.Level, i + 1);
            }
            self.Lodes.TryUnlockLode();

            self.Role.RefreshChainGift(beforeLevel);
            self.Role.RefreshHeroBoost(beforeLevel);

            self.AddExtraMessage(30, self.Castle.IID);

            LogUtil.CastleLevelUp(self, beforeLevel, currentLevel);
            self.CheckMails(UnlockType.Level);
        }

        public static void AddExp(this Player self, long value, string logFrom, int magicType = 0)
        {
            self.Role.AddExp(value, logFrom, magicType);
        }

        /// <summary>经验升级</summary>
        public static void InternalAddExp(this Player self, long value)
        {
            if (value <= 0) {
                return;
            }

            self.Castle.Exp += value;
            int oldLevel = self.Castle.Level;
            while (self.Castle.Exp >= self.NextExp) {
                ++self.Castle.Level;
                self.Castle.Exp -= self.NextExp;
                self.RefreshNextExp(self.Castle.Level);
            }

            if (self.Castle.Level > oldLevel) {
                self.Figure.Level = self.Castle.Level;

                self.Role.UpdateTaskAppendBonus(3, self.Castle.Level);

                self.AfterLevelUp(oldLevel);

                self.SetGlobalAttrRecord(GlobalAttrRequire.UnclokSite, UnitSlotConfigCategory.Instance.GetUnlockCount(self.Castle.Level, self));
            }

            self.AddExtraMessage(31, self.Castle.IID);
        }

        /*********************************** 货币 ***********************************/

        public static void UseGold(this Player self, int value, string logFrom)
        {
            self.Role.UseGold(value, logFrom);
        }

        public static void AddGold(this Player self, long value, string logFrom, int magicType = 0)
        {
            self.Role.AddGold(value, logFrom, magicType);
        }

        public static void UseUnitExp(this Player self, int value, string logFrom)
        {
            self.Role.UseUnitExp(value, logFrom);
        }

        public static void AddUnitExp(this Player self, long value, string logFrom, int magicType = 0)
        {
            self.Role.AddUnitExp(value, logFrom, magicType);
        }

        public static void UseDiamond(this Player self, int value, string logFrom)
        {
            self.Role.UseDiamond(value, logFrom);
        }

        public static void AddDiamond(this Player self, long value, string logFrom, int magicType = 0)
        {
            self.Role.AddDiamond(value, logFrom, magicType);
        }

        public static void SetUnlock(this Player player, int id, bool flag = true)
        {
            player.Role.SetUnlock(id, flag);
        }

        public static void SetAllUnlock(this Player player)
        {
            player.Role.SetAllUnlock();
        }

        public static void UseBox(this Player self, int id, int amount, string logFrom, int magicType = 0)
        {
            self.Role.UseBox(id, amount, logFrom, out _, magicType);
        }

        public static void GiveBonus(this Player self, int classId, int amount, string logFrom, int magicType = 0, long seed = 0)
        {
            self.Role.GiveBonus(classId, amount, logFrom, magicType, seed);
        }

        public static void GiveBonus(this Player self, ItemType type, int amount, string logFrom, int magicType = 0)
        {
            self.Role.GiveBonus(type, amount, logFrom, magicType);
        }

        public static void GiveBonus(this Player self, ItemType type, int classId, int amount, string logFrom, int magicType = 0)
        {
            self.Role.GiveBonus(type, classId, amount, logFrom, magicType);
        }

        public static void GiveBonus(this Player self, IList<BonusInfo> bonusInfos, string logFrom, int magicType = 0)
        {
            self.Role.GiveBonus(bonusInfos, logFrom, magicType);
        }

        public static void GiveBonus(this Player self, RewardInfo reward, string logFrom, int magicType = 0)
        {
            self.Role.GiveBonus(reward, logFrom, magicType);
        }

        public static void GiveBonus(this Player self, RewardInfos rewardInfos, string logFrom, int magicType = 0)
        {
            self.Role.GiveBonus(rewardInfos, logFrom, magicType);
        }

        public static void CostItem(this Player self, int classId, int amount, string logFrom, bool addThemeProg = true)
        {
            self.Role.CostItem(classId, amount, logFrom, addThemeProg);
        }

        public static void CostEquip(this Player self, string index, int amount, string logFrom)
        {
            self.Role.CostEquip(index, amount, logFrom);
        }

        /// <summary>
        /// 锁定玩家的物品，默认锁定
        /// isLock为true时，不能使用
        /// </summary>
        public static bool LockItem(this Player self, long iid, bool isLock)
        {
            EquipEns equip = self.GetBagEquip(iid);
            if (equip != null) {
                equip.Lock = isLock;
                return true;
            }

            HeroEquipEns heroEquip = self.GetHeroEquip(iid);
            if (heroEquip != null) {
                heroEquip.Lock = isLock;
                return true;
            }

            ItemEns item = self.GetItem(iid);
            if (item != null) {
                item.Lock = isLock;
                return true;
            }

            return false;
        }

        /// <summary>使用道具</summary>
        public static DData UseItem(this Player player, int id, int count)
        {
            if (count <= 0) {
                count = 1;
            }

            ItemConfig itemConfig = ItemConfigCategory.Instance.Get(id);
            if (itemConfig == null) {
                return ResponseUtil.CommonError("Data_Error");
            }

            if (itemConfig.ItemType.Is(ItemType.Box)) {
                var boxGroupConfig = BoxConfigCategory.Instance.GetConfig(id);
                switch (boxGroupConfig.BoxType) {
                    case BoxType.CoinBox:
                    case BoxType.UnitExpBox:
                    case BoxType.ExpBox:
                    case BoxType.DustBox:
                    case BoxType.CoreBox:
                        return ResponseUtil.CommonError("Data_Error");
                    case BoxType.SpecialRandomBox:
                        return player.UseSpecialRandomBox(boxGroupConfig, count, "打开宝箱");
                }
            }

            if (player.GetItemNum(itemConfig.Id) < count) {
                return ResponseUtil.CommonError("NotEnough_Item");
            }

            bool canUse = false;
            DData specialUse = null;

            switch (itemConfig.ItemType) {
                case ItemType.SoulStone: {
                        specialUse = player.UseSoulStone(itemConfig, count, out canUse);
                        count -= count % CommonConfig.SoulStoneCount[itemConfig.Quality];
                        break;
                    }
                case ItemType.Chip: {
                        specialUse = player.UseChip(itemConfig, count, out canUse, out count);
                        break;
                    }
                case ItemType.Shape: {
                        specialUse = player.UseShape(itemConfig, count, out canUse, out count);
                        break;
                    }
                default: {
                        if (itemConfig.IsUse) {
                            canUse = true;

                            int canUsed = 0;

                            if (ItemType.Currency.Is(itemConfig.ItemType)) {
                                player.Role.AddRandomItem(id, count, "道具使用", 0);
                            }
                            else {
                                canUsed = player.Role.UseBox(id, count, "打开宝箱", out _, 0, true);
                                if (canUsed < count) {
                                    count = canUsed;
                                }
                                if (count == 0 && player.Role.GetUsedSpace() >= 500) {
                                    specialUse = ResponseUtil.CommonError("Bag_Full");
                                }
                            }
                        }
                        break;
                    }
            }

            if (specialUse != null) {
                return specialUse;
            }

            if (!canUse) {
                return ResponseUtil.CommonError("Item_Disable");
            }
            if (count > 0) {
                player.CostItem(id, count, "道具使用");
            }
            return null;
        }

        private static DData UseSoulStone(this Player player, ItemConfig itemConfig, int count, out bool canUse)
        {
            canUse = true;
            int quality = itemConfig.Quality;
            int poolQualty = SingleComponent<CollectionUtil>.Instance.IsQualityGreater(quality, (int)Quality.Gold) ? (int)Quality.Gold : quality;
            int useCount = count / CommonConfig.SoulStoneCount[quality];
            if (useCount <= 0) {
                return ResponseUtil.CommonError("Server_Error");
            }

            if (player.UnitContainer.GetHerosCount() >= player.GetHeroBagLimit()) {
                return ResponseUtil.CommonError("Unit_HeroBagFull");
            }

            List<List<int>> drawPools = new List<List<int>>();
            List<int> drawProps = new List<int>();
            List<int> pool = null;

            int totalWeight = 10000;
            int weight;

            bool isOpenAward = itemConfig.Id == 1810;

            int dimmingIndex = -1;

            weight = itemConfig.Other.QueryInt("BlueProp", 0);
            if (weight > 0) {
                pool = player.GetSoulStonePool((int)Quality.Blue, itemConfig.ChildType);
                if (pool != null && pool.Count > 0) {
                    totalWeight -= weight;
                    drawProps.Add(weight);
                    drawPools.Add(pool);
                }
            }

            weight = itemConfig.Other.QueryInt("SSProp", 0);
            if (weight > 0) {
                pool = player.GetSoulStonePool((int)Quality.Orange, itemConfig.ChildType, ExDrawType.SS);
                if (pool != null && pool.Count > 0) {
                    totalWeight -= weight;
                    drawProps.Add(weight);
                    drawPools.Add(pool);
                }
            }

            weight = itemConfig.Other.QueryInt("SSSProp", 0);
            if (weight > 0) {
                pool = player.GetSoulStonePool((int)Quality.Orange, itemConfig.ChildType, ExDrawType.SSS);
                if (pool != null && pool.Count > 0) {
                    totalWeight -= weight;
                    drawProps.Add(weight);
                    drawPools.Add(pool);
                }
            }

            weight = itemConfig.Other.QueryInt("DimmingProp", 0);
            if (weight > 0) {
                pool = player.GetSoulStonePool((int)Quality.Orange, itemConfig.ChildType, ExDrawType.Dimming);
                if (pool != null && pool.Count > 0) {
                    dimmingIndex = drawProps.Count;
                    totalWeight -= weight;
                    drawProps.Add(weight);
                    drawPools.Add(pool);
                }
            }

            if (totalWeight > 0) {
                pool = player.GetSoulStonePool(quality, itemConfig.ChildType);
                if (pool != null && pool.Count > 0) {
                    drawProps.Add(totalWeight);
                    drawPools.Add(pool);
                }
            }

            if (drawProps.Count == 0) {
                return ResponseUtil.CommonError("ItemUse_NotHero");
            }

            if (isOpenAward) {
                if (player.TotalPassLevel >= SingleComponent<LevelHelper>.Instance.GetTotalLevelCount(CommonConfig.SoulStoneFirstLv[0], CommonConfig.SoulStoneFirstLv[1]) &&
                    player.GetRecord(1019) <= 0) {
                    useCount--;
                    int[] firstPool = CommonConfig.SoulStoneFirstLvPool;
                    int firstUnit = firstPool[RandomX.I.Next(firstPool.Length)];
                    player.AddUnit(firstUnit, "道具使用", 0, poolQualty);
                    player.AddRecord(1019, 1);
                    player.AddRecord(1020, 1);
                }
            }
            else if (itemConfig.Id == 1790 && player.GetRecord(1021) <= 0) {
                useCount--;
                int firstUnit = player.GetFirstSpecialSoulStoneUnit(quality);
                player.AddUnit(firstUnit, "道具使用", 0, poolQualty);
                player.AddRecord(1021, 1);
            }

            Dictionary<int, int> quality2weight = DrawUnitPropConfigCategory.Instance.GetDrawWeights(DrawUnitPropConfigCategory.Instance.MaxDrawCount, (int)Quality.Orange);
            for (int i = 0; i < useCount; i++) {
                if (isOpenAward) {
                    if (dimmingIndex >= 0 && drawProps.Count > dimmingIndex) {
                        if (player.GetRecord(1020) + i > 10 && player.Profile.SoulCount > 10) {
                            drawProps[dimmingIndex] = itemConfig.Other.QueryInt("DimmingProp", 0);
                        }
                        else {
                            drawProps[dimmingIndex] = 0;
                        }
                    }
                }
                int poolIndex = RandomX.I.Select(drawProps);

                pool = drawPools[poolIndex];

                int id = SingleComponent<DrawHelper>.Instance.Select(player, pool, null, quality2weight, ExDrawType.All);

                player.AddUnit(id, "道具使用", 0, poolQualty);

                if (itemConfig.Id == 1810
                    || itemConfig.Id == 1790
                    ) {
                    player.HornSoulStone(id);
                }

                if (isOpenAward) {
                    UnitRace race = UnitConfigCategory.Instance.GetUnitRace(id);

                    if (race == UnitRace.Demigod || race == UnitRace.Darkin) {
                        player.Profile.SoulCount = 0;
                    }
                    else {
                        player.Profile.SoulCount++;
                    }
                }
            }
            if (isOpenAward) {
                player.AddRecord(1020, useCount);
            }

            return null;
        }

        private static int GetFirstSoulStoneUnit(this Player player, int quality)
        {
            var pool = player.GetSoulStonePool(quality, 0);
            return pool[RandomX.I.Next(pool.Count)];
        }

        private static int GetFirstSpecialSoulStoneUnit(this Player player, int quality)
        {
            var pool = player.GetSoulStonePool(quality, 0, ExDrawType.SS);
            return pool[RandomX.I.Next(pool.Count)];
        }

        private static List<int> GetSoulStonePool(this Player player, int quality, int childType, ExDrawType exDrawType = ExDrawType.None)
        {
            return GetSoulStonePool(player.IsSlotUnlock(201), quality, childType, exDrawType, player);
        }


        private static DData UseChip(this Player player, ItemConfig itemConfig, int count, out bool canUse, out int realCount)
        {
            canUse = false;
            realCount = count;
            ChipType chipType = (ChipType)itemConfig.ChildType;
            switch (chipType) {
                case ChipType.UnitChip: {
                        canUse = true;
                        int unitCount = SingleComponent<ItemHelper>.Instance.GetUnitPieceNum(itemConfig.Quality);
                        realCount = unitCount * count;
                        if (player.GetItemNum(itemConfig.Id) < realCount) {
                            return ResponseUtil.CommonError("NotEnough_Item");
                        }
                        for (int i = 0; i < count; i++) {
                            player.AddUnit(itemConfig.Compound, "使用英雄碎片", 0);
                        }
                        break;
                    }
                case ChipType.Weapon: {
                        canUse = true;
                        realCount = 100 * count;
                        if (player.GetItemNum(itemConfig.Id) < realCount) {
                            return ResponseUtil.CommonError("NotEnough_Item");
                        }
                        for (int i = 0; i < count; ++i) {
                            List<int> golds = ItemConfigCategory.Instance.GetItemsByQualityType(ItemType.Equip, Quality.Gold);
                            int itemId = golds[RandomX.I.Next(golds.Count)];
                            player.GiveBonus(itemId, 1, "道具使用");
                        }
                        break;
                    }
            }

            return null;
        }

        private static DData UseShape(this Player player, ItemConfig itemConfig, int count, out bool canUse, out int realCount)
        {
            canUse = false;
            realCount = count;

            if (!player.IsUnlock(UnlockKind.Book)) {
                return ResponseUtil.CommonError("ItemUse_BookLevel");
            }

            player.ShapeContainer.AddItemShape(itemConfig.Id);
            canUse = true;
            return null;
        }

        /*********************************** 王座 ***********************************/

        public static void TakeOnThrone(this Player self, int throne, int slot, long unit)
        {
            ThroneEns ens = self.Thrones.Get(throne);
            List<long> slots = ens.Units;
            if (slots == null) {
                slots = new List<long>();
                int quality = (int)ItemConfigCategory.Instance.GetItemQuality(throne);
                int maxSlot = ThroneStarConfigCategory.Instance.GetMaxSlot(quality);
                for (int i = 0; i < maxSlot; ++i) {
                    slots.Add(0);
                }
            }
            if (slots.Count <= slot) {
                for (int i = slots.Count, count = slot + 1; i < count; ++i) {
                    slots.Add(i == slot ? unit : 0);
                }
            }
            else {
                slots[slot] = unit;
            }
            ens.Units = slots;
        }

        public static void TakeOffThrone(this Player self, long unitIID, bool showBonus = false)
        {
            foreach (ThroneEns ens in self.Thrones.Values) {
                self.TakeOffThrone(ens.ClassId, unitIID, showBonus);
            }
        }

        public static string TakeOffThrone(this Player self, int throne, long unitIId, bool showBonus = false)
        {
            ThroneEns ens = self.Thrones.Get(throne);
            List<long> slots = ens.Units;
            if (slots == null || !slots.Contains(unitIId)) {
                return "Throne_NotEquip";
            }
            int slot = slots.IndexOf(unitIId);
            slots[slot] = 0;
            ens.Units = slots;
            if (showBonus) {
                self.Role.Rewards.Add(throne, 1);
            }
            return null;
        }

        /*********************************** 打开宝箱 ************************************/

        public static void UseCoinBox(this Player player, int count, bool isShop)
        {
            RewardInfos infos = player.GetCoinBox(count, isShop);
            if (infos.Rewards.Count > 0) {
                player.GiveBonus(infos, "打开宝箱");
            }
        }

        public static void UseUnitExpBox(this Player player, int count)
        {
            RewardInfos infos = player.GetUnitExpBox(count);
            if (infos.Rewards.Count > 0) {
                player.GiveBonus(infos, "打开宝箱");
            }
        }

        public static void UseExpBox(this Player player, int count)
        {
            RewardInfos infos = player.GetExpBox(count);
            if (infos.Rewards.Count > 0) {
                player.GiveBonus(infos, "打开宝箱");
            }
        }

        public static void UseDustBox(this Player player, int count)
        {
            RewardInfos infos = player.GetDustBox(count);
            if (infos.Rewards.Count > 0) {
                player.GiveBonus(infos, "打开宝箱");
            }
        }

        public static void SetTutorials(this Player self, string key)
        {
            int typeKey = TutorialMgr.Instance.GetTypeKey(key);
            if (!self.Profile.GetTutorialFinish(typeKey)) {
                self.Profile.SetTutorials(typeKey, true);
            }
        }

        /*********************************** 抽鹊桥 ************************************/

        public static DData TryDraw(this Role self, DrawType drawType, int times, ref DrawParam param, string logFrom, UnitRace race = UnitRace.None)
        {
            string flowID = RadixHelper.UID(IdGenerater.GenerateId());
            DData result = new DData();
            int[] cards = new int[times];
            ExDrawType[] exDrawTypes = new ExDrawType[times];
            bool[] states = new bool[times];

            bool autoDimiss = self.HasRecord(5) || App.Options.IsStressMode;

            ExDrawType exDrawType;

            RandomX random = RandomX.I;

            int normalTimes = param.NormalTimes;

            DrawResult drawResult = SingleComponent<DrawHelper>.Instance.PreDraw(ref param, cards, exDrawTypes, drawType, random);

            var qualityPool = GetDrawPool(self.IsSlotUnlock(201), race);
            var dropWeights = DrawUnitPropConfigCategory.Instance.GetDrawWeights(self.DrawInfo.TotalNormalTimes, (int)Quality.Orange, drawType);

            var wishCards = GetDrawWishCards(self, drawType, race, out Dictionary<int, int> quality2num, out Dictionary<int, int> id2quality);

            Dictionary<int, int> select = null;

            for (int i = 0; i < times; i++) {
                int logId = i + 1;
                bool isDrawResult = logId == drawResult.GuardSpecial
                    || logId == drawResult.GuardNormal
                    || logId == drawResult.OrangeSSS
                    || logId == drawResult.Dimming
                    || logId == drawResult.OrangeSS;

                int simulatedSinceLastOrange = normalTimes++;//记录表用

                exDrawType = exDrawTypes[i];

                int unit = 0;
                int quality = 0;

                bool isFix = cards[i] > (int)Quality.Max;

                if (isFix) {
                    normalTimes = 0;
                    unit = cards[i];
                    quality = UnitConfigCategory.Instance.GetUnitQuality(unit);
                }
                else {
                    quality = cards[i];
                    unit = SpecialDraw(self, drawType, ref exDrawType, ref quality, times, logId, random);
                    if (quality.IsQualityGreaterOrEqual(Quality.Orange)) {
                        normalTimes = 0;
                        if (unit == 0) {
                            unit = self.DrawWishCard(drawType, exDrawType, times, logId, quality, quality2num, id2quality, random);
                        }
                        if (unit == 0) {
                            unit = SingleComponent<DrawHelper>.Instance.Select(self.Player, qualityPool[quality], select, dropWeights, exDrawType, random, extProps: param.ExtProps);
                        }
                        if (unit == 0) {
                            Log.Error($"***{drawType}没有{(Quality)quality}卡池***");
                            quality = (int)Quality.Blue;
                        }
                    }
                    if (unit == 0) {
                        unit = self.DrawWishCard(drawType, exDrawType, times, logId, quality, quality2num, id2quality, random);
                        if (unit == 0) {
                            unit = SingleComponent<DrawHelper>.Instance.Select(self.Player, qualityPool[quality], select, dropWeights, exDrawType, random, extProps: null);
                        }
                    }

                    if (times > 1) {
                        if (select == null) {
                            select = Pools.GetDict<int, int>();
                        }
                        select.AddValue(unit, 1);
                    }
                }

                cards[i] = unit;

                states[i] = !self.HasRecord(1509, unit);

                {
                    if (UnitConfigCategory.Instance.Get(unit).IsSSS()) {
                        self.AddRecord(1083, 1);
                    }
                }

                if (unit > 0) {
                    bool canBonus = false;

                    if (autoDimiss) {
                        if (quality == 0) {
                            canBonus = true;
                            self.AutoDimissUnit(unit, quality, logFrom);
                        }
                        else {
                            canBonus = App.Options.IsStressMode;
                        }
                    }

                    if (!canBonus) {
                        self.GiveBonus(unit, 1, logFrom, 1);
                    }

                    self.AfterDraw(drawType, exDrawType, unit, UnitRace.None);
                }

                switch (param.HornType) {
                    case HornType.None: {
                            break;
                        }
                    case HornType.ThemeDraw: {
                            if (unit == param.SpecialCard) {
                                self.Player.ServerHorn(param.HornType, self.Name, unit, (int)drawType);
                            }
                            break;
                        }
                    default: {
                            if (!isFix) {
                                HornDraw(self.Player, param.HornType, self.Name, (int)drawType, unit, quality);
                            }
                            break;
                        }
                }

#if ENABLE_TDANALYTICS
                TA.LogDraw(self.Player, flowID, param.LogCamp, times, wishCards, logId, unit, isDrawResult, simulatedSinceLastOrange, normalTimes, param.IsFree);
#endif
            }

            Pools.Release(select);
            Pools.Release(id2quality);
            Pools.Release(quality2num);

            if (drawType != DrawType.Score) {
                self.Player.AddGlobalAttrRecord(GlobalAttrRequire.DrawUnit, times);
            }

            result.Set("cards", cards);
            result.Set("states", states);
            result.Set("dimiss", self.ExportBonus());
            return result;
        }

        private static int[] GetDrawWishCards(Role self, DrawType drawType, UnitRace race, out Dictionary<int, int> quality2num, out Dictionary<int, int> id2quality)
        {
            quality2num = null;
            id2quality = null;

            if (drawType == 0) {
                int[] wishCards = self.DrawInfo.GetRaceWishs((int)race);

                if (wishCards != null) {
                    foreach (var unitId in wishCards) {
                        UnitConfig config = UnitConfigCategory.Instance.Get(unitId);
                        if (config != null) {
                            if (quality2num == null) {
                                quality2num = Pools.GetDict<int, int>();
                            }
                            quality2num.AddValue(config.Quality, 1);

                            if (id2quality == null) {
                                id2quality = Pools.GetDict<int, int>();
                            }
                            id2quality[unitId] = config.Quality;
                        }
                    }
                }

                return wishCards;
            }

            return null;
        }
    }
}
