/*
 * Keeps a player's resonance state on ResonanceInfo: hero and holy-item slots with their
 * cooldowns, a packed resonance value per equipment type, per-hero equipment groups, and a list of
 * seven hero UIDs used before the max mapping is unlocked. RefreshHeroResonance rebuilds that list
 * and the shared UnitLevel, then always calls RefreshEquipResonance. RefreshEquipResonance folds
 * GetEquipData into packed values and, when something changed, calls TryRefreshResonateEquips so
 * the affected heroes recompute. Slot contents and cooldowns live in the DData members under the
 * keys built by GetSlotKey and GetSlotCoolKey. The Check* methods return a message key string on
 * failure and null when the action may proceed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ETModel;

namespace ETHotfix {
    public static class ResonanceInfoExtension {
        /// <summary>
        /// The key is the equip type's enum name followed by the hero's UID string, so each (type,
        /// hero) pair has its own entry. GetEquipGroup reads the same key.
        /// </summary>
        public static void SetEquipGroup(this ResonanceInfo self, EquipType equipType, long unitIID, int groupId) {
            self.GoldEquips ??= new DData();
            self.GoldEquips.Set($"{equipType}{unitIID.UID()}", groupId);
            // This assigns the mutated instance back to the member. If the member is a property,
            // this runs its setter; the in-place Set above does not.
            self.GoldEquips = self.GoldEquips;
        }

        /// <summary>
        /// Holy slots store the int item id, while unit slots store the UID string. CheckHolyItem
        /// searches for an int and CheckUnit searches for a string, so each search depends on this
        /// difference.
        /// </summary>
        public static void SetHolyItemSlot(this ResonanceInfo self, int slot, int id) {
            self.SetSlot((int) SlotKind.Holy, slot, id);
        }

        /// <summary>
        /// Returns true when the level, the step or both differ from the stored values. The task
        /// max record is written on every call, even when nothing changed.
        /// </summary>
        public static bool SetResonateLevel(this ResonanceInfo self, int level, int step) {
            var changed = false;
            if (self.UnitLevel != level) {
                self.UnitLevel = level;
                changed        = true;
            }

            if (self.UnitResLevelStep != step) {
                self.UnitResLevelStep = step;
                changed               = true;
            }

            self.Domain.SetTaskMaxRecord(TaskType.reach_unit_resonance_level, level);
            return changed;
        }

        /// <summary>
        /// Cooldowns are kept in SlotCool, a DData separate from SlotData, so a cooldown key never
        /// clashes with a content key. The stored time is compared against DateMgr.Game.Now by the
        /// Check* methods.
        /// </summary>
        public static void SetSlotCool(this ResonanceInfo self, int kind, int slot, int time) {
            self.SlotCool ??= new DData();
            self.SlotCool.Set(GetSlotCoolKey(kind, slot), time);
            self.SlotCool = self.SlotCool;
        }

        public static void SetUnitSlot(this ResonanceInfo self, int slot, long iid) {
            // UID() turns the long iid into the string form stored in the slot. GetUnit turns it
            // back with the same extension.
            self.SetSlot((int) SlotKind.Unit, slot, iid.UID());
        }

        /// <summary>
        /// This is the single writer for slot contents. Taking an object lets one DData hold both
        /// string unit UIDs and int holy ids.
        /// </summary>
        private static void SetSlot(this ResonanceInfo self, int kind, int slot, object value) {
            self.SlotData ??= new DData();
            self.SlotData.Set(GetSlotKey(kind, slot), value);
            self.SlotData = self.SlotData;
        }

        /// <summary>
        /// Writes 0 for every equip type. Zero is the packed value that GetEquipInfo(int) decodes
        /// as an all-zero, no-resonance entry.
        /// </summary>
        public static void ClearEquipQuality(this ResonanceInfo self) {
            foreach (var equipType in GlobalConstant.EquipTypes) {
                self.SetEquipInfo((int) equipType, 0);
            }
        }

        /// <summary>
        /// Gating comes first: nothing happens while Resonance is locked. Before ResonanceMax is
        /// unlocked, fewer than seven listed heroes clears every type. Otherwise each type is
        /// rebuilt from the aggregate of the seven resonance heroes.
        /// </summary>
        public static void RefreshEquipResonance(this ResonanceInfo self) {
            if (!self.Domain.IsUnlock(UnlockKind.Resonance)) //未解锁共鸣
            {
                return;
            }

            if (!self.Domain.IsUnlock(UnlockKind.ResonanceMax)) {
                // Units can be null here; the null-coalescing makes that count as 0 heroes, which
                // leads to a clear.
                if ((self.Units?.Count ?? 0) < 7) //未解锁满级映射
                {
                    self.ClearEquipQuality();
                    return;
                }
            }

            var hasRemove = false;
            //遍历已上阵英雄神装
            var dicEquip = self.GetEquipData();
            foreach (var (equipType, equipInfo) in dicEquip) {
                // Num counts how many of the seven heroes carry this type at quality 4 or more. At
                // least 7 is required, so every one of the seven must carry it.
                if (equipInfo.Num >= 7) {
                    var val = 0;
                    // The five fields are packed into one int at the (offset, size) pairs (0,5),
                    // (6,5), (11,10), (21,6) and (27,4). GetEquipInfo(int) reads them back with
                    // the same pairs, so the two methods must change together.
                    val = val.SetBitsValue(0, 5, equipInfo.Awake);
                    val = val.SetBitsValue(6, 5, equipInfo.Star);
                    val = val.SetBitsValue(11, 10, equipInfo.Level);
                    val = val.SetBitsValue(21, 6, equipInfo.Quality);
                    val = val.SetBitsValue(27, 4, equipInfo.SLevel);
                    // Once hasRemove is true, the || short-circuits and the stored value is no
                    // longer read. The write below still happens for every type.
                    hasRemove = hasRemove || self.GetEquipValue((int) equipType) != val;
                    self.SetEquipInfo((int) equipType, val);
                    // Gold-or-better equipment also gets its per-hero group filled in by
                    // RefreshGoldEquip.
                    if (equipInfo.Quality.IsQualityGreaterOrEqual(Quality.Gold)) //3属性神装
                    {
                        self.RefreshGoldEquip(equipType);
                    }
                }
                else {
                    // A type present but carried by fewer than seven heroes always sets hasRemove
                    // and is logged, even when its stored value was already 0.
                    hasRemove = true;
                    self.SetEquipInfo((int) equipType, 0);
                    TA.LogResonanceEquip(self.Domain.Player, (int) equipType, equipInfo.Level, equipInfo.Quality,
                                         equipInfo.Awake, equipInfo.SLevel, equipInfo.Star);
                }
            }

            // A type no qualifying hero carries any more is missing from the data and is cleared too.
            foreach (var equipType in GlobalConstant.EquipTypes) {
                if (!dicEquip.ContainsKey(equipType)) {
                    hasRemove = hasRemove || self.GetEquipValue((int) equipType) != 0;
                    self.SetEquipInfo((int) equipType, 0);
                }
            }

            // The per-hero equipment refresh runs only when at least one packed value changed or a
            // type fell below the count.
            if (hasRemove) {
                self.TryRefreshResonateEquips();
            }
        }

        /// <summary>
        /// With ResonanceMax unlocked, slots 0 to 6 are the resonance slots, so this only walks
        /// slots 7 and up. Before that, it walks all slots from 0.
        /// </summary>
        public static void RefreshGoldEquip(this ResonanceInfo self, EquipType type) {
            if (!self.Domain.Player.IsUnlockResonance()) {
                return;
            }

            var count     = self.GetUnitSlotCount();
            var fromIndex = self.Domain.IsUnlock(UnlockKind.ResonanceMax) ? 7 : 0;
            for (var index = fromIndex; index < count; index++) {
                var unitIID = self.GetUnit(index);
                // GetEquipGroup already falls back to the config group when nothing positive is
                // stored. This branch is therefore taken only when both the stored value and the
                // config lookup are non-positive.
                if (self.GetEquipGroup(type, unitIID) <= 0) {
                    //在上阵
                    var unit = self.Domain.GetUnit(unitIID);
                    if (unit != null) {
                        self.SetEquipGroup(type, unitIID, EquipResonanceConfigCategory.Instance.GetEquipResonanceGroup(unit.UnitId));
                    }
                }
            }
        }

        /// <summary>
        /// Before ResonanceMax is unlocked, this recomputes Units and UnitLevel from the seven
        /// highest-level heroes. After unlock, it only forwards to RefreshEquipResonance.
        /// </summary>
        public static void RefreshHeroResonance(this ResonanceInfo self, bool unlockMax = true) {
            var hasRemove = false;
            if (!self.Domain.IsUnlock(UnlockKind.ResonanceMax)) {
                // Units is cleared and refilled in order from heroIids. Positions 0 to 6 of Units
                // later become slots 0 to 6 in UnlockResonanceMax.
                var heroInfo = self.Domain.UnitContainer.GetMaxLevelHeroes(7);

                //由Unit变为Uid
                self.Units ??= new List<string>();
                self.Units.Clear();
                foreach (var item in heroInfo.heroIids)
                {
                    self.Units.Add(item.UID());
                }
                self.Units = self.Units;

                var lastConfig = SingleComponent<UnlockHelper>.Instance.GetConfig(UnlockKind.ResonanceMax, true);
                // There are three outcomes. If unlockMax is allowed, the config is enabled and
                // heroLevel reaches UnlockValue, the level is pinned to UnlockValue and
                // ResonanceMax is unlocked. With fewer than seven heroes the level drops to 1.
                // Otherwise the level follows heroLevel.
                if (unlockMax && !lastConfig.Disable && !self.Domain.IsUnlock(UnlockKind.ResonanceMax) &&
                    heroInfo.heroLevel >= lastConfig.UnlockValue) {
                    hasRemove       = self.UnitLevel != lastConfig.UnlockValue;
                    self.UnitLevel  = lastConfig.UnlockValue;
                    self.Domain.DoUnlock(UnlockKind.ResonanceMax);
                }
                else if (heroInfo.heroIids.Count < 7) {
                    hasRemove      = self.UnitLevel != 1;
                    self.UnitLevel = 1;
                }
                else {
                    hasRemove      = self.UnitLevel != heroInfo.heroLevel;
                    self.UnitLevel = heroInfo.heroLevel;
                }
            }

            // Only a change of UnitLevel sends the leader-level message and makes every slotted
            // hero recompute its resonance.
            if (hasRemove) {
                self.Domain.AddExtraMessage(ExtraMessageType.GuardLeaderLevel, self.UnitLevel);
                var count = self.Domain.ResonanceInfo.GetUnitSlotCount();
                for (var index = 0; index < count; index++) {
                    var iid = self.Domain.ResonanceInfo.GetUnit(index);
                    if (iid > 0) {
                        var en = self.Domain.GetUnit(iid);
                        if (en == null) {
                            continue;
                        }

                        en.RefreshResonance();
                    }
                }
            }

            // This runs on every call, including after ResonanceMax is unlocked, because equipment
            // resonance depends on the current heroes.
            self.RefreshEquipResonance();
        }

        /// <summary>
        /// Rebuilds HolyItems and HolyLevel from the best seven holy entries. When HolyLevel
        /// changes, it refreshes the units tied to every holy slot.
        /// </summary>
        public static void RefreshHolyResonance(this ResonanceInfo self) {
            if (!self.Domain.IsUnlock(UnlockKind.ResonanceHoly)) {
                return;
            }

            self.HolyItems ??= new List<int>();
            self.HolyItems?.Clear();

            var heroHolyList = new List<(int, int)>();
            foreach (var holyConfig in HolyItemConfigCategory.Instance.Values)
            {
                var holyItem = self.Domain.GetHolyItem(holyConfig.Id);
                //为神物碎片则把碎片当神物穿戴
                if (holyItem != null && holyItem.Level >= 0) {
                    heroHolyList.Add((holyItem.ID, holyItem.Level));
                    continue;
                }

                var unit = self.Domain.UnitContainer.GetUnitByClassId(holyConfig.Id, (int)UnitType.HolyFragment);
                if (unit != null && unit.Quality.IsQualityGreaterOrEqual((int)Quality.UnlockColor)) {
                    // The -1 level makes the minimum below negative, so any fragment among the top
                    // seven ends with HolyLevel -1.
                    heroHolyList.Add((holyConfig.Id, -1));
                }
            }

            SortHelper.SortQ(heroHolyList, (v) => CompareUtil.HolyItemScoreSort(self.Domain, v), false);

            // slvel becomes the lowest level among the top count entries. For levels 30, 25 and 22
            // it is 22.
            var slvel = int.MaxValue;
            var count = Math.Min(heroHolyList.Count, 7);
            for (var i = 0; i < count; i++) {
                slvel = Math.Min(slvel, heroHolyList[i].Item2);
                self.HolyItems.Add(heroHolyList[i].Item1);
            }

            //不满足共鸣等级，则置为-1，前端显示为无
            slvel = slvel < 20 ? -1 : slvel;
            var oldLavel = self.HolyLevel;
            self.HolyLevel = count >= 7 ? slvel : -1;

            self.HolyItems = self.HolyItems;
            // Only a change reaches the slot loop, which refreshes every unit listed for each
            // non-empty holy slot. Unchanged levels cost nothing.
            if (self.HolyLevel != oldLavel) //有变化
            {
                var slotCount = self.GetHolySlotCount();
                for (var index = 0; index < slotCount; index++) {
                    var dataId = self.GetHolyItem(index);
                    if (dataId > 0) {
                        var unitIIds = self.Domain.GetUnitList(dataId);
                        if ((unitIIds?.Count ?? 0) > 0) {
                            foreach (var unitIID in unitIIds) {
                                var unit = self.Domain.GetUnit(unitIID);
                                if (unit == null) {
                                    continue;
                                }

                                unit.RefreshHoly();
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Computes UnitLimitLevel. It starts at 455 and adds a table bonus for each Guard and
        /// Charger unit whose unlock record reaches the quality of star 11, capped by the highest
        /// grow-factor level.
        /// </summary>
        public static void RefreshLevelLimit(this ResonanceInfo self) {
            //未解锁满级映射 不设置限制等级
            if (!self.Domain.IsUnlock(UnlockKind.ResonanceMax)) {
                return;
            }

            var val                        = 455;
            var minQ                       = 11;
            var minQuality                 = SingleComponent<UnitHelper>.Instance.GetQuality(minQ);
            var guardIds                   = UnitConfigCategory.Instance.GetUnitIdList(UnitType.Guard);
            for (int i = 0, count = guardIds.Count; i < count; i++) {
                var quality = self.Domain.GetRecord(RecordKey.UnlockUnitGuard, guardIds[i]);
                if (quality.IsQualityGreaterOrEqual(minQuality)) {
                    var qs = SingleComponent<CollectionUtil>.Instance.GetHeroQualityStar(quality);
                    // The table is indexed from star 11. A unit at star 11 adds entry 0 and one at
                    // star 13 adds entry 2, so the table needs an entry for every reachable star
                    // from 11 up.
                    var lv = CommonConfig.ResonanceUnitQualityLv[qs - minQ];
                    val += lv;
                }
            }

            var chargerIds = UnitConfigCategory.Instance.GetUnitIdList(UnitType.Charger);
            for (int i = 0, count = chargerIds.Count; i < count; i++) {
                var quality = self.Domain.GetRecord(RecordKey.UnlockUnitCharger, chargerIds[i]);
                if (quality.IsQualityGreaterOrEqual(minQuality)) {
                    var qs = SingleComponent<CollectionUtil>.Instance.GetHeroQualityStar(quality);
                    var lv = CommonConfig.ResonanceUnitQualityLv[qs - minQ];
                    val += lv;
                }
            }

            var maxId = UnitGrowFactorConfigCategory.Instance.GetMax().Level;
            // For example, if the sum is 600 and the largest grow-factor level is 500, the limit
            // is 500.
            self.UnitLimitLevel = Math.Min(maxId, val);
        }

        /// <summary>
        /// Returns true when any slot in the unlocked prefix holds a unit, even one whose entity is
        /// not found.
        /// </summary>
        public static bool TryRefreshResonateUnits(this ResonanceInfo self) {
            var hasRemove = false;
            var count      = self.GetUnitSlotCount();
            // This loop runs slots 0..count-1 and stops at the first locked slot, so later unlocked
            // slots are never reached.
            for (var index = 0; index < count; index++) {
                if (!self.IsUnitSlotUnlock(index)) {
                    break;
                }

                var iid  = self.GetUnit(index);
                if (iid > 0) {
                    hasRemove = true;
                    var en = self.Domain.GetUnit(iid);
                    if (en == null) {
                        continue;
                    }

                    en.RefreshGrow();
                }
            }
            
            //未解锁满级映射
            foreach (var uid in self.Units) {
                var en = self.Domain.GetUnit(uid.UID());
                if (en == null) {
                    continue;
                }

                en.RefreshGrow();
            }

            return hasRemove;
        }

        /// <summary>
        /// Mirrors TryRefreshResonateUnits but calls RefreshAllEquips. RefreshEquipResonance calls
        /// it after any packed value changes.
        /// </summary>
        public static bool TryRefreshResonateEquips(this ResonanceInfo self) {
            var hasRemove = false;
            var count      = self.GetUnitSlotCount();
            // This bound is inclusive, so slots 0 through count are visited until the first locked
            // slot.
            for (var index = 0; index <= count; index++) {
                if (!self.IsUnitSlotUnlock(index)) {
                    break;
                }

                var iid  = self.GetUnit(index);
                if (iid > 0) {
                    hasRemove = true;
                    var en = self.Domain.GetUnit(iid);
                    if (en == null) {
                        continue;
                    }

                    en.RefreshAllEquips();
                }
            }

            //未解锁满级映射
            foreach (var uid in self.Units) {
                var en = self.Domain.GetUnit(uid.UID());
                if (en == null) {
                    continue;
                }

                en.RefreshAllEquips();
            }

            return hasRemove;
        }

        /// <summary>
        /// Shifts every existing slot and its live cooldown up by seven. It then places the seven
        /// listed heroes into slots 0 to 6 at level 1 and empties Units.
        /// </summary>
        public static void UnlockResonanceMax(this ResonanceInfo self) {
            // Descending order matters. Moving slot i into i+7 overwrites only slots that have
            // already been moved; ascending order would overwrite slot 7 before moving it to 14.
            for (var i = self.GetUnitSlotCount() - 1; i >= 0; i--) {
                var unitIid = self.GetUnit(i);
                if (unitIid >= 0) {
                    self.SetUnitSlot(i + 7, unitIid);
                }

                var unitCoolTime = self.GetUnitSlotCool(i);
                // Only a cooldown that has not yet expired is copied to the new slot.
                if (unitCoolTime > 0 && unitCoolTime >= DateMgr.Game.Now) {
                    self.SetSlotCool((int) SlotKind.Unit, i + 7, unitCoolTime);
                }
                
                self.SetUnitSlotFlag(i + 7);
            }

            // Each listed hero gets slot index and its unlock flag. The level of the unit found
            // for that UID is reset to 1.
            for (var index = 0; index < 7; index++) {
                if (self.Units?.Count > index) {
                    self.SetUnitSlot(index, self.Units[index].UID());
                    self.SetUnitSlotFlag(index);
                    self.Domain.UnitContainer.GetUnit(self.Units[index]).Level = 1;
                }
            }

            // After the move the list is empty, so CheckResonanceUnit and GetEquipData switch to
            // slots 0 to 6.
            self.Units?.Clear();
            self.Units = self.Units;
        }

        public static void Awake(this ResonanceInfo self) {
        }

        /// <summary>
        /// Returns one ResonateUpType flag or 0. The checks are an else-if chain, so CanLevelUp
        /// hides Max, and Max hides LevelLimit.
        /// </summary>
        public static int GetResonateUpgradeType(this ResonanceInfo self) {
            var lv            = self.UnitLevel;
            var step          = self.UnitResLevelStep;
            var cfg           = UnitGrowFactorConfigCategory.Instance.GetConfig(lv, step);
            var nextCfg       = UnitGrowFactorConfigCategory.Instance.GetConfig(lv + 1, 0);
            var maxCfg        = UnitGrowFactorConfigCategory.Instance.GetMax();
            var bb            = 0;
            // CanLevelUp holds when the row for (level, step) has the Id directly before the row
            // for (level + 1, 0).
            if (cfg.Id == nextCfg.Id - 1) {
                bb |= ResonateUpType.CanLevelUp;
            }
            else if (cfg.Level >= maxCfg.Level) {
                bb |= ResonateUpType.Max;
            }
            else if (cfg.Level >= self.UnitLimitLevel) {
                bb |= ResonateUpType.LevelLimit;
            }

            return bb;
        }

        public static int GetUnitSlotCool(this ResonanceInfo self, int slot) {
            // A missing SlotCool or key yields 0, which every cooldown check treats as already
            // finished.
            return self.SlotCool?.QueryInt(GetSlotCoolKey((int) SlotKind.Unit, slot)) ?? 0;
        }

        /// <summary>
        /// 槽内iid
        /// </summary>
        public static long GetUnit(this ResonanceInfo self, int slot) {
            if (self.SlotData == null) {
                return 0;
            }

            // Unit slots hold a UID string, read back to a long. An empty or missing entry returns
            // 0.
            var val = self.SlotData.QueryString(GetSlotKey((int) SlotKind.Unit, slot));
            if (!string.IsNullOrEmpty(val)) {
                return val.UID();
            }

            return 0;
        }
        
        /// <summary>
        /// Returns the first slot holding iid, or -1 when none does. With no slot data at all it
        /// returns 0.
        /// </summary>
        public static int GetUnitSlot(this ResonanceInfo self, long iid) {
            if (self.SlotData == null) {
                return 0;
            }
            var count = self.GetUnitSlotCount();
            for (var slot = 0; slot < count; slot++) {
                if (self.GetUnit(slot) == iid) {
                    return slot;
                }
            }

            return -1;
        }

        /// <summary>
        /// 槽内神物ID
        /// </summary>
        public static int GetHolyItem(this ResonanceInfo self, int slot) {
            if (self.SlotData == null) {
                return 0;
            }

            return self.SlotData.QueryInt(GetSlotKey((int) SlotKind.Holy, slot));
        }

        public static int GetUnitSlotCount(this ResonanceInfo self) {
            var count = GetUnitMaxSlot(self.Domain);
            // The slot count is the max slot count (20, or 27 after the max unlock), lowered by
            // GetTotalUnitSlotFlag.
            return Math.Min(count,self.GetTotalUnitSlotFlag(count));
        }

        public static int GetHolySlotCount(this ResonanceInfo self) {
            var cfg = HolyItemResonanceLvConfigCategory.Instance.Get(self.HolyCoreLevel);
            // With HolyLevel 37 and cfg.Slot 2, (37 - 20) / 5 = 3 in integer division, so the
            // count is 1 + 2 + 3 = 6, capped at 20.
            var addCount = self.HolyLevel > 20 ? (self.HolyLevel - 20) / 5 : 0;
            return Math.Min(20, 1 + (cfg?.Slot ?? 0) + addCount);
        }
        
        public static int GetHolySlotCool(this ResonanceInfo self, int slot) {
            return self.SlotCool?.QueryInt(GetSlotCoolKey((int) SlotKind.Holy, slot)) ?? 0;
        }

        public static int GetEquipGroup(this ResonanceInfo self, EquipType equipType, long unitIID) {
            var val = self.GoldEquips?.QueryInt($"{equipType}{unitIID.UID()}") ?? 0;
            if (val <= 0) {
                // With no stored group, this uses the config group of the hero's UnitId. If Domain
                // or the unit is missing, UnitId 0 is looked up instead.
                val = EquipResonanceConfigCategory.Instance.GetEquipResonanceGroup(self.Domain?.GetUnit(unitIID)?.UnitId ?? 0);
            }

            return val;
        }

        /// <summary>
        /// -1：未满足等级、神装数量、工坊等级
        /// </summary>
        public static int GetHolyLevel(this ResonanceInfo self) {
            // Any stored level below 20 reads as -1, including the -1 written by
            // RefreshHolyResonance.
            if (self.HolyLevel < 20) {
                return -1;
            }

            return self.HolyLevel;
        }

        public static bool IsHolyLevelAvaliable(this ResonanceInfo self) {
            return self.HolyLevel >= 20;
        }

        public static ResonanceEquipInfo GetEquipInfo(this ResonanceInfo self, EquipType equipType) {
            return GetEquipInfo(self.GetEquipValue((int) equipType));
        }

        public static Dictionary<EquipType, ResonanceEquipInfo> GetEquipData(this ResonanceInfo self) {
            var dicEquip = new Dictionary<EquipType, ResonanceEquipInfo>();
            var isMax    = self.Domain.Player.IsUnlockResonanceMax();
            // The source of the seven heroes depends on the max unlock: slots 0 to 6 once it is
            // unlocked, otherwise the Units list. A missing entry gives a null hero.
            for (var i = 0; i < 7; i++) {
                var unitEns = isMax
                                  ? self.Domain.GetUnit(self.GetUnit(i))
                                  : (self.Units?.Count ?? 0) > i
                                      ? self.Domain.GetUnit(self.Units[i].UID())
                                      : null;
                // Only heroes at star 10 or more contribute equipment.
                if (unitEns != null && SingleComponent<CollectionUtil>.Instance.GetHeroQualityStar(unitEns.Quality) >= 10) {
                    foreach (var equipType in GlobalConstant.EquipTypes) {
                        var equipUid = unitEns.GetEquip(equipType);
                        var equip    = unitEns.Domain.GetHeroEquip(equipUid);
                        if (equip != null) {
                            var quality = equip.GetQuality();
                            // Equipment below quality 4 is ignored, so it lowers neither Num nor
                            // the minimums.
                            if (quality.IsQualityGreaterOrEqual(4)) {
                                if (dicEquip.ContainsKey(equipType)) {
                                    var oldInfo = dicEquip[equipType];
                                    // Every field keeps the minimum across heroes. Levels 30, 25
                                    // and 40 aggregate to 25.
                                    var lv      = Math.Min(oldInfo.Level, equip.Level);
                                    var star    = Math.Min(oldInfo.Star, equip.Star);
                                    var awake   = Math.Min(oldInfo.Awake, equip.Awake);
                                    var slv     = Math.Min(oldInfo.SLevel, equip.SLevel);
                                    // Both branches keep the lower quality and increase Num by
                                    // one.
                                    if (quality.IsQualitySmallerOrEqual(oldInfo.Quality)) {
                                        var count = oldInfo.Num;
                                        dicEquip[equipType] = ResonanceEquipInfo.Craate(quality, count + 1, lv, star, awake, slv);
                                    }
                                    else {
                                        var count = oldInfo.Num;
                                        dicEquip[equipType] = ResonanceEquipInfo.Craate(oldInfo.Quality, count + 1, lv, star, awake, slv);
                                    }
                                }
                                else {
                                    // The first hero carrying this type starts the entry with Num
                                    // 1 and its own values.
                                    dicEquip.Add(equipType,
                                                 ResonanceEquipInfo.Craate(quality, 1, equip.Level, equip.Star, equip.Awake, equip.SLevel));
                                }
                            }
                        }
                    }
                }
            }

            return dicEquip;
        }

        public static bool IsUnitSlotUnlock(this ResonanceInfo self, int slot) {
            // Slots 0 and 1 are always open. Higher slots depend on their stored flag.
            if (slot < 2) {
                return true;
            }

            return self.GetUnitSlotFlag(slot);
        }

        public static bool IsHolySlotUnlock(this ResonanceInfo self, int slot) {
            // Holy slot 0 is always open. Slot n needs a slot count above n.
            if (slot < 1) {
                return true;
            }

            return self.GetHolySlotCount() > slot;
        }

        /// <summary>
        /// Returns Unlocked when the slot is already open and UnlockFront when the previous slot is
        /// still locked. Null means the slot may be unlocked, which forces slots to open in order.
        /// </summary>
        public static string CheckUnlock(this ResonanceInfo self, int slot) {
            if (self.IsUnitSlotUnlock(slot)) {
                return "Unit_Resonate_Unlocked";
            }
            if (!self.IsUnitSlotUnlock(slot - 1)) {
                return "Unit_Resonate_UnlockFront";
            }
            
            return null;
        }

        /// <summary>
        /// The checks run in this order: lock, then whether the hero already sits in any slot, then
        /// cooldown. The first failure wins.
        /// </summary>
        public static string CheckSlotOnUnit(this ResonanceInfo self, int slot, long iid) {
            if (!self.IsUnitSlotUnlock(slot)) {
                return "Unit_Resonate_Lock";
            }

            if (self.CheckUnit(iid)) {
                return "Unit_Resonate_UnitOnSlot";
            }

            // The cooldown blocks only while it is strictly later than now.
            if (self.GetUnitSlotCool(slot) > DateMgr.Game.Now) {
                return "Unit_Resonate_Cool";
            }

            return null;
        }

        public static string CheckSlotOffUnit(this ResonanceInfo self, int slot) {
            if (!self.IsUnitSlotUnlock(slot)) {
                return "Unit_Resonate_Lock";
            }

            if (self.GetUnit(slot) <= 0) {
                return "Unit_Resonate_NoUnit";
            }

            return null;
        }

        public static string CheckSlotCoolTime(this ResonanceInfo self, int slot) {
            if (!self.IsUnitSlotUnlock(slot)) {
                return "Unit_Resonate_Lock";
            }

            var coolTime = self.GetUnitSlotCool(slot);
            if (DateMgr.Game.Now >= coolTime) {
                return "Unit_Resonate_CoolFinish";
            }

            // This point is reached only when Now < coolTime, so Now % coolTime equals Now and one
            // hour is added whenever Now is positive. With 5400 s left that gives 1 + 1 = 2 hours,
            // checked against 20 diamonds.
            var hour = (coolTime - DateMgr.Game.Now) / 3600 + (DateMgr.Game.Now % coolTime > 0 ? 1 : 0);
            if (!self.Domain.CheckDiamond(hour * 10)) {
                return "NotEnough_Diamond";
            }

            return null;
        }

        /// <summary>
        /// The checks run in order: holy level of at least 20, the item owned or its linked
        /// fragment at UnlockColor, the item not in leveled form, slot open, not already slotted,
        /// no cooldown.
        /// </summary>
        public static string CheckSlotOnHoly(this ResonanceInfo self, int slot, int unitID) {
            if (!self.IsHolyLevelAvaliable()) {
                return "Unit_Resonate_HolyCore_Lock";
            }

            var holyItem = self.Domain.GetHolyItem(unitID);
            if (holyItem == null && (self.Domain.UnitContainer.GetUnitByClassId(unitID, (int) UnitType.HolyFragment)
                                        ?.GetLinkUnitQuality() ?? 0).IsQualitySmaller((int) Quality.UnlockColor)) {
                return "HolyItem_UnLock";
            }

            // Owned holy items with a level of 0 or more are refused here. Only fragment-form
            // entries can be slotted.
            if (holyItem?.Level >= 0) {
                return "Unit_Resonate_Holy_CantOn";
            }

            if (!self.IsHolySlotUnlock(slot)) {
                return "Unit_Resonate_Lock";
            }

            if (self.CheckHolyItem(unitID)) {
                return "Unit_Resonate_HolyOnSlot";
            }

            if (self.GetHolySlotCool(slot) > DateMgr.Game.Now) {
                return "Unit_Resonate_Cool";
            }

            return null;
        }

        public static string CheckSlotOffHoly(this ResonanceInfo self, int slot) {
            if (!self.IsHolySlotUnlock(slot)) {
                return "Unit_Resonate_Lock";
            }

            if (self.GetHolyItem(slot) <= 0) {
                return "Unit_Resonate_NoHoly";
            }

            return null;
        }

        public static string CheckHolySlotCoolTime(this ResonanceInfo self, int slot) {
            if (self.GetHolySlotCount() <= slot) {
                return "Unit_Resonate_Lock";
            }

            var coolTime = self.GetHolySlotCool(slot);
            if (DateMgr.Game.Now >= coolTime) {
                return "Unit_Resonate_CoolFinish";
            }

            var hour = (coolTime - DateMgr.Game.Now) / 3600 + (DateMgr.Game.Now % coolTime > 0 ? 1 : 0);
            if (!self.Domain.CheckDiamond(hour * 10)) {
                return "NotEnough_Diamond";
            }

            return null;
        }

        public static string CheckHolyUpgrade(this ResonanceInfo self) {
            // This needs seven resonance holy items and a holy level of at least 40. The second
            // check already rejects levels below 20, so GetHolyLevel returns the real level here.
            if ((self.HolyItems?.Count ?? 0) < 7) {
                return "Unit_Resonate_HolyCore_Lock";
            }

            if (!self.IsHolyLevelAvaliable()) {
                return "Unit_Resonate_HolyCore_Lock";
            }

            if (self.GetHolyLevel() < 40) {
                return "Unit_Resonate_HolyCore_LevelLock";
            }

            if (self.HolyCoreLevel >= HolyItemResonanceLvConfigCategory.Instance.MaxId) {
                return "Unit_Resonate_Max_Level";
            }

            // The next core level's config lists up to two costs. A cost item of 0 or less means
            // that cost is skipped.
            var guideCfg = HolyItemResonanceLvConfigCategory.Instance.Get(self.HolyCoreLevel + 1);
            if (guideCfg.CostItem1 > 0 && !self.Domain.CheckCost(guideCfg.CostItem1, guideCfg.CostNum1)) {
                return "NotEnough_Item";
            }

            if (guideCfg.CostItem2 > 0 && !self.Domain.CheckCost(guideCfg.CostItem2, guideCfg.CostNum2)) {
                return "NotEnough_Item";
            }

            return null;
        }

        public static bool CheckResonanceUnit(this ResonanceInfo self, long iid) {
            if (iid <= 0) {
                return false;
            }

            // After the max unlock, membership means sitting in slots 0 to 6. Before it,
            // membership means being in the Units list.
            if (self.Domain.Player.IsUnlockResonanceMax()) {
                var slot = self.GetUnitSlot(iid);
                return slot >= 0 && slot < 7;
            }

            return self.Units?.Contains(iid.UID()) ?? false;
        }

        public static bool CheckUnit(this ResonanceInfo self, long iid) {
            var uid = iid.UID();
            // This searches every SlotData value, unit and holy alike, for the UID string. An int
            // holy id never matches it.
            return self.SlotData?.Values?.Contains(uid) ?? false;
        }

        public static bool CheckUnitSlot(this ResonanceInfo self, int slot) {
            var uid = self.SlotData?.QueryString(GetSlotKey((int) SlotKind.Unit, slot));
            // Returns true when the unit slot is empty or there is no slot data.
            if (string.IsNullOrEmpty(uid)) {
                return true;
            }

            return false;
        }

        public static bool CheckResonanceHolyItem(this ResonanceInfo self, int itemId) {
            return self.HolyItems?.Contains(itemId) ?? false;
        }

        public static bool CheckHolyItem(this ResonanceInfo self, int itemId) {
            return self.SlotData?.Values?.Contains(itemId) ?? false;
        }

        /// <summary>
        /// The group must exist in config before the hero's membership is checked.
        /// </summary>
        public static string CheckUnitEquipGroup(this ResonanceInfo self, long unitIID, int group) {
            if (EquipGroupSkillConfigCategory.Instance.Get(group) == null) {
                return "Unit_Resonate_EquipGroup_Empty";
            }

            if (!self.UnitInResonance(unitIID)) {
                return "Unit_Resonate_NoUnit";
            }

            return null;
        }

        public static bool UnitInResonance(this ResonanceInfo self, long iid) {
            // This covers both resonance membership and an ordinary slot.
            return self.CheckResonanceUnit(iid) || self.CheckUnit(iid);
        }

        public static bool HolyInResonance(this ResonanceInfo self, int unitId) {
            return self.CheckResonanceHolyItem(unitId) || self.CheckHolyItem(unitId);
        }

        /// <summary>
        /// Unit slot 3 maps to "u3" and holy slot 3 to "h3". Any other kind also maps to the unit
        /// form.
        /// </summary>
        public static string GetSlotKey(int kind, int slot) {
            if (kind == (int) SlotKind.Unit) {
                return $"u{slot}";
            }

            if (kind == (int) SlotKind.Holy) {
                return $"h{slot}";
            }

            return $"u{slot}";
        }

        public static string GetSlotCoolKey(int kind, int slot) {
            // Cooldown keys add a t: "ut3" for units and "ht3" for holy slots. Any other kind
            // falls to the holy form here.
            if (kind == (int) SlotKind.Unit) {
                return $"ut{slot}";
            }

            if (kind == (int) SlotKind.Holy) {
                return $"ht{slot}";
            }

            return $"ht{slot}";
        }

        public static int GetUnitMaxSlot(this Role role) {
            // The max unlock adds seven slots to make room for the shift done in
            // UnlockResonanceMax.
            return 20 + (role.Player.IsUnlockResonanceMax() ? 7 : 0);
        }

        public static ResonanceEquipInfo GetEquipInfo(this int value) {
            // Zero is the no-resonance marker. Num is not packed, so every decoded entry has Num
            // 0.
            if (value == 0) {
                return ResonanceEquipInfo.Craate(0, 0, 0, 0, 0, 0);
            }

            var awake   = value.GetBitsValue(0, 5);
            var start   = value.GetBitsValue(6, 5);
            var level   = value.GetBitsValue(11, 10);
            var quality = value.GetBitsValue(21, 6);
            var slvel   = value.GetBitsValue(27, 4);
            return ResonanceEquipInfo.Craate(quality, 0, level, start, awake, slvel);
        }
    }
}
