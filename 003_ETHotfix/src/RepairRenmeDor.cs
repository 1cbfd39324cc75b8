/*
 * Holds one-time data repairs for a player Role, each tied to an integer key. Execute runs the
 * repairs in a fixed order. Each repair first passes its key to self.SerProfile.TrySetFixed and
 * returns at once when that call returns false, so the key decides whether the body runs. The
 * bodies refresh play shops, resend defense team data to an external service, rebuild the
 * RewardBoardMaxPoints attribute, and reconcile emblem records between EmblemEns.Equiper and the
 * units' emblem slots. The emblem repairs share state: each changes Equiper values or slot
 * contents that the later emblem repairs read.
 */
using ETModel;
using MongoDB.Bson;
using System;
using System.Collections.Generic;
using System.Linq;

namespace ETHotfix
{
    public static class RepairRenmeDor
    {
        #region Key
        /// <summary>
        /// Key for execution
        /// </summary>
        public const int KeyExample = 0;

        /// <summary>
        /// Each repair is given its own value, which keeps the TrySetFixed checks of different
        /// repairs apart; two repairs sharing a value would share one check.
        /// </summary>
        public const int UploadTeam20260122 = 3;
        public const int RewardBoardMaxPoints = 4;
        public const int UnitEmblem = 5;
        public const int UnitEmblem2 = 6;
        public const int UnitEmblem3 = 7;
        public const int UnitEmblem4 = 8;


        /// <summary>
        /// 20260211王座杯商店格子3残留金币
        /// </summary>
        public const int RefreshZoneCupShop20260211 = 9;

        public const int RefreshThemeBoss = 10;
        public const int UnitEmblem5 = 11;

        public const int RefreshTeam260326 = 12;

        #endregion

        #region RepairContent

        /// <summary>
        /// Order matters for the emblem repairs. RepairUnitEmblem clears Equiper records the unit
        /// does not back up, RepairUnitEmblem2 and 3 rewrite Equiper from slot 0, RepairUnitEmblem4
        /// resolves emblems held by more than one slot, and RepairUnitEmblem5 clears Equiper values
        /// that point to units that no longer exist.
        /// </summary>
        public static void Execute(Role self)
        {
            // RepairUploadTeamTeam is async void, so Execute does not wait for the network reply;
            // the repairs below run while the upload may still be pending.
            RepairUploadTeamTeam(self, UploadTeam20260122);

            RepairRewardBoardMaxPoints(self, RewardBoardMaxPoints);
            RepairUnitEmblem(self, UnitEmblem);
            RepairUnitEmblem2(self, UnitEmblem2);
            RepairUnitEmblem3(self, UnitEmblem3);
            RepairUnitEmblem4(self, UnitEmblem4);
            RepairRefreshZoneCupShop(self, RefreshZoneCupShop20260211);

            RepairThemeBossDamage(self, RefreshThemeBoss);

            RepairUnitEmblem5(self, UnitEmblem5);
        }

        /// <summary>
        /// 模板代码
        /// </summary>
        public static void RepairExample(Role self, int key)
        {
            // Every repair starts with this gate and returns when TrySetFixed returns false.
            if (!self.SerProfile.TrySetFixed(key)) return;
        }

        /// <summary>
        /// 修复角斗场治疗药水数量<br/>
        /// 刷新竞技商店
        /// </summary>
        public static void RepairRefreshRaceShop(Role self, int key)
        {
            if (!self.SerProfile.TrySetFixed(key)) return;

            // Only roles with RaceTower unlocked get the shop refreshed, but the key has already
            // gone through TrySetFixed by this point for locked roles too.
            if (self.IsUnlock(UnlockKind.RaceTower) == true)
            {
                PlayShop playShop = self.Shops.Get((int)PlayShopType.Race);
                if (playShop == null) return;

                playShop.RefreshShopGood();
            }
        }

        /// <summary>
        /// 修复武林竞技大会数据<br/>
        /// 刷新商店
        /// </summary>
        public static void RepairRefreshZoneCupShop(Role self, int key)
        {
            if (!self.SerProfile.TrySetFixed(key)) return;

            // Same pattern as the race shop: unlock check, then refresh only when the ZoneCup shop
            // exists.
            if (self.IsUnlock(UnlockKind.ZoneCupDan) == true)
            {
                PlayShop playShop = self.Shops.Get((int)PlayShopType.ZoneCup);
                if (playShop == null) return;
                playShop.RefreshShopGood();
            }
        }

        /// <summary>
        /// 光之陨落修复<br/>
        /// 刷新商店
        /// </summary>
        public static void RepairRefreshGodFallShop(Role self, int key)
        {
            if (!self.SerProfile.TrySetFixed(key)) return;

            if (self.IsUnlock(UnlockKind.GodFall) == true)
            {
                PlayShop playShop = self.Shops.Get((int)PlayShopType.GodFallPvP);
                if (playShop == null) return;
                playShop.RefreshShopGood();
            }
        }

        /// <summary>
        /// 把完成的更新队伍<br/>
        /// 保证队伍数据和日志的完全一致
        /// </summary>
        public static async void RepairUploadTeamTeam(this Role self, int key)
        {
            if (!self.SerProfile.TrySetFixed(key)) return;

            // The TowerDef team is required. When it is null the method returns and the themed
            // team is not uploaded either, although the key has already gone through TrySetFixed.
            var lq = self.GetTeam(TeamType.TowerDef);

            if (lq == null) return;

            // UploadTeamData is async void and not awaited, so both uploads can be in flight at
            // once, and their failures are only logged.
            UploadTeamData(self, lq);

            var mn58 = self.GetTeam(TeamType.Theme_TowerDef20260318);

            if (mn58 != null)
            {
                UploadTeamData(self, mn58);
            }
        }

        private static async void UploadTeamData(Role self, TeamEns teamEns)
        {
            // Builds a flat DData request whose values are strings: guid, power, team number and
            // Shape, followed by a nested DData string for each filled slot.
            var req = new DData();

            req.Set("guid", self.Guid);
            req.Set("linepower", teamEns.Power.ToString());
            req.Set("linenum", teamEns.No.ToString());
            req.Set("castle", $"{teamEns.Shape}");

            UnitEns army = teamEns.GetUnit((int)TeamSlot.Army);
            if (army != null)
            {
                // Each slot value is a DData pairing unit id with power, serialized with ToString.
                // An empty slot leaves its key out of the request.
                DData army_req = new DData($"{army.UnitId}", $"{army.Power}");
                req.Set("army", army_req.ToString());
            }

            UnitEns armor = teamEns.GetUnit((int)TeamSlot.Armor);
            if (armor != null)
            {
                DData armor_req = new DData($"{armor.UnitId}", $"{armor.Power}");
                req.Set("armor", armor_req.ToString());
            }

            UnitEns turret = teamEns.GetUnit((int)TeamSlot.Turret);
            if (turret != null)
            {
                DData turret_req = new DData($"{turret.UnitId}", $"{turret.Power}");
                req.Set("turret", turret_req.ToString());
            }

            DData hero_req = new DData();
            DData pioneer_req = new DData();
            // Walks the units placed in the team and skips those missing from the role. Charger
            // units go under pioneer and Guard units under hero, each as its id mapped to
            // "level:quality:power". For example, level 10, quality 3 and power 500 give
            // "10:3:500". Other unit types are not sent.
            foreach (var kv in teamEns.IID2Slot)
            {
                UnitEns unitEns = self.GetUnit(kv.Key);

                if (unitEns == null) continue;

                UnitType unitType = unitEns.Config().UnitType;

                switch ((UnitType)unitType)
                {
                    case UnitType.Charger:
                        pioneer_req.Add($"{unitEns.UnitId}", $"{unitEns.Level}:{unitEns.Quality}:{unitEns.Power}");
                        break;
                    case UnitType.Guard:
                        hero_req.Add($"{unitEns.UnitId}", $"{unitEns.Level}:{unitEns.Quality}:{unitEns.Power}");
                        break;
                    default:
                        break;
                }
            }

            // Empty hero or pioneer groups are left out rather than sent empty.
            if (hero_req.Count > 0)
                req.Set("hero", hero_req.ToString());
            if (pioneer_req.Count> 0)
                req.Set("pioneer", pioneer_req.ToString());

            DData rep = await DA.SendLineArray(req);
            // A reply without a code reads as 0 and counts as failure. Any code other than 200 is
            // logged with the whole reply, and there is no retry.
            var code = rep.QueryInt("code", 0);
            if (code != 200)
            {
                Log.Error($"Send LineArray failed : [ guid : {self.Guid}, result : {rep} ]");
                return;
            }
        }

        /// <summary>
        /// 修复 奖励告示牌升级丢失最大积分的问题
        /// </summary>
        public static void RepairRewardBoardMaxPoints(Role self, int key)
        {
            if (!self.SerProfile.TrySetFixed(key)) return;

            // The attribute is set by name first, and the loop below only calls AddAttr on it.
            self.ProfitData.SetAttr("RewardBoardMaxPoints");

            var data = self.ProfitData;
            foreach (AdventureConfig cfg in AdventureConfigCategory.Instance.Values)
            {
                // The loop breaks at the first config whose Id exceeds Charge.Level, so it relies
                // on configs coming in ascending Id order. For example, at level 3, configs 1 to 3
                // contribute and the loop stops at Id 4.
                if (self.Charge.Level < cfg.Id) break;

                var datas = cfg.GetAttrs();
                if (datas == null || datas.Count <= 0) continue;

                foreach (var attrInfo in datas)
                {
                    // Only entries for RewardBoardMaxPoints are added; other attributes of the
                    // same config are left alone.
                    if (attrInfo.Attr != "RewardBoardMaxPoints") continue;
                    data.AddAttr(attrInfo.Attr, attrInfo.Value);
                }
            }
        }

        /// <summary>
        /// 检查圣器佩戴记录与卡牌信息是否一致
        /// </summary>
        public static void RepairUnitEmblem(Role self, int key)
        {
            if (!self.SerProfile.TrySetFixed(key)) return;

            foreach (EmblemEns ens in self.Emblems.Values)
            {
                // Emblems with an Equiper of 0 or less count as unequipped. An Equiper pointing to
                // a missing unit is kept here.
                if (ens.Equiper <= 0) continue;

                var unitEns = self.GetUnit(ens.Equiper);
                if (unitEns == null) continue;

                int slot = unitEns.GetEmblemSlot(ens.IID);
                // A negative slot means the unit does not hold this emblem, so the emblem's
                // Equiper is cleared. The unit side is not changed.
                if (slot < 0)
                {
                    ens.Equiper = 0;
                    continue;
                }
            }
        }

        /// <summary>
        /// 检查圣器佩戴记录与卡牌信息是否一致
        /// </summary>
        public static void RepairUnitEmblem2(Role self, int key)
        {
            if (!self.SerProfile.TrySetFixed(key)) return;

            foreach (UnitEns unitEns in self.UnitContainer.Values)
            {
                // Only slot 0 is checked. Its emblem gets Equiper set to this unit, overwriting
                // any other unit's claim. Ids with no matching emblem are skipped here, and
                // RepairUnitEmblem3 clears them later.
                if (unitEns.GetEmblem(0) <= 0) continue;

                var emblemIt = unitEns.GetEmblem(0);
                var emblemEns = self.Emblems.Get(emblemIt);
                if (emblemEns != null)
                {
                    emblemEns.Equiper = unitEns.IID;
                }
            }
        }

        /// <summary>
        /// 检查圣器佩戴记录与卡牌信息是否一致
        /// </summary>
        public static void RepairUnitEmblem3(Role self, int key)
        {
            if (!self.SerProfile.TrySetFixed(key)) return;

            foreach (UnitEns unitEns in self.UnitContainer.Values)
            {
                if (unitEns.GetEmblem(0) <= 0) continue;

                var emblemIt = unitEns.GetEmblem(0);
                var emblemEns = self.Emblems.Get(emblemIt);
                // Unlike RepairUnitEmblem2, a slot-0 id with no matching emblem is cleared on the
                // unit.
                if (emblemEns == null)
                {
                    unitEns.SetEmblem(0, 0);
                    continue;
                }

                emblemEns.Equiper = unitEns.IID;
            }
        }

        /// <summary>
        /// 清除圣器重复装备的问题<br/>
        /// 一个圣器只能由一个单位装备
        /// </summary>
        public static void RepairUnitEmblem4(Role self, int fixKey)
        {
            if (!self.SerProfile.TrySetFixed(fixKey)) return;

            // Maps each emblem id to every (unit, power, slot) holding it, across slots 0 and 1.
            var map = new Dictionary<long, List<(long unitIid, long power, int slot)>>();

            foreach (UnitEns unitEns in self.UnitContainer.Values)
            {
                // Only two emblem slots are scanned, so one unit holding the same emblem in both
                // slots counts as two holders.
                for (int slot = 0, size = 2; slot < size; slot++)
                {
                    if (unitEns.GetEmblem(slot) <= 0) continue;

                    var emblemIt = unitEns.GetEmblem(slot);
                    var emblemEns = self.Emblems.Get(emblemIt);
                    if (emblemEns == null)
                    {
                        unitEns.SetEmblem(slot, 0);
                        continue;
                    }

                    if (!map.ContainsKey(emblemIt))
                    {
                        map.Add(emblemIt, new List<(long unitIid, long power, int slot)>());
                    }

                    map[emblemIt].Add((unitEns.IID, unitEns.Power, slot));
                }
            }

            if (map.Count <= 0) return;

            var keys = new List<long>(map.Keys);

            foreach (long emblemIt in keys)
            {
                var list = map[emblemIt];
                if (list.Count <= 1) continue;

                // Sorting by power in descending order lets the strongest holder keep the emblem.
                // For example, with holders of power 900 and 700, the 900 unit becomes Equiper and
                // the 700 unit's slot is set to 0. Equal powers have no guaranteed order, because
                // List.Sort is unstable.
                list.Sort((a, b) => b.power.CompareTo(a.power));

                var holdEmblem = self.Emblems.Get(emblemIt);
                if (holdEmblem != null)
                {
                    holdEmblem.Equiper = list[0].unitIid;
                }

                for (int i = 1; i < list.Count; i++)
                {
                    UnitEns unit = self.GetUnit(list[i].unitIid);
                    if (unit != null)
                    {
                        unit.SetEmblem(list[i].slot, 0);
                    }
                }
            }
        }

        /// <summary>
        /// 修复主题Boss时间段排名<br/>
        /// 补偿之前时间段内的伤害
        /// </summary>
        public static void RepairThemeBossDamage(Role self, int key)
        {
            if (!self.SerProfile.TrySetFixed(key)) return;

            // The theme id is fixed. The method returns when the handler, the role's ThemeBoss
            // data or the component is missing.
            int themeId = 3049;
            ThemeComponent tc = SingleComponent<ThemeComponent>.Instance;

            Theme_ThemeBoss handler = tc?.GetHandler<Theme_ThemeBoss>(themeId);
            if (handler == null) return;

            var theme = self.GetTheme<ThemeBoss>(themeId);
            if (theme == null) return;

            var zt = SingleComponent<ThemeComponent>.Instance;
            if (zt == null) return;

            // Passes the role's accumulated BossDamage to the ranking, using the handler's
            // RankDate.
            zt.TryInsertRank(self, theme, theme.BossDamage, handler.RankDate);
        }

        /// <summary>
        /// Final emblem pass: clears Equiper on emblems whose unit no longer exists, a case
        /// RepairUnitEmblem leaves as it is.
        /// </summary>
        public static void RepairUnitEmblem5(Role self, int fixKey)
        {
            if (!self.SerProfile.TrySetFixed(fixKey)) return;

            foreach (EmblemEns ens in self.Emblems.Values)
            {
                if (ens.Equiper > 0)
                {
                    var unit = self.GetUnit(ens.Equiper);
                    if (unit == null)
                    {
                        ens.Equiper = 0;
                    }
                }
            }


        }
        #endregion
    }
}
