/*
 * Holds the one-time repairs for another server group, each gated by SerProfile.TrySetFixed with
 * its own key. Execute runs most of them in a fixed order and also uses RepairRenmeDor for the
 * emblem repairs. The repairs refresh or rebuild shops, clear challenge-team slots, rewrite
 * skill-slot data, back-fill resonance drops by mail, reset resonance unlocks and recompute
 * reward-board points. RepairNone calls RepairGloryJourneyShop and RepairRefreshRaceShop with its
 * own keys, so those methods must not assume keys from this class.
 */
using ETModel;
using System.Collections.Generic;

namespace ETHotfix
{
    public static class RepairHive
    {
        public const int KeyExample = 0;
        public const int ChallengeTeam = 1;
        public const int FixTeamSkill = 2;
        public const int FixResonance = 3;
        public const int ResonanceDust = 4;
        public const int FixGloryJourney = 5;
        public const int FixGloryJourneyShop = 6;
        public const int RewardBoardMaxPoints = 7;
        public const int RefreshZoneCupShop20260211 = 8;
        public const int RefreshGodFallShop20260211 = 9;
        public const int UnitEmblem = 10;
        public const int UnitEmblem2 = 11;
        public const int UnitEmblem3 = 12;
        public const int UnitEmblem4 = 13;
        public const int RefreshRaceShop20260225 = 14;
        public const int RefreshThemeBoss = 15;
        /// <summary>
        /// Every call claims its key before doing anything, so the order only matters where two
        /// repairs touch the same data.
        /// </summary>
        public static void Execute(Role self)
        {
            RepairChallengeTeam(self, ChallengeTeam);
            RepairFixTeamSkill(self, FixTeamSkill);
            RepairResonanceDust(self, ResonanceDust);
            RepairGloryJourneyShop(self, FixGloryJourneyShop);
            RepairRewardBoardMaxPoints(self, RewardBoardMaxPoints);
            RepairRefreshZoneCupShop(self, RefreshZoneCupShop20260211);
            RepairRefreshGodFallShop(self, RefreshGodFallShop20260211);
            RepairRenmeDor.RepairUnitEmblem(self, UnitEmblem);
            RepairRenmeDor.RepairUnitEmblem2(self, UnitEmblem2);
            RepairRenmeDor.RepairUnitEmblem3(self, UnitEmblem3);
            RepairRenmeDor.RepairUnitEmblem4(self, UnitEmblem4);
            RepairRefreshRaceShop(self, RefreshRaceShop20260225);
            RepairThemeBossDamage(self, RefreshThemeBoss);
        } 
        //样例
        public static void RepairExample(Role self, int key)
        {
            if (!self.SerProfile.TrySetFixed(key))
                return;
        }
        #region GAME
        public static void RepairRefreshRaceShop(Role self, int key)
        {
            // Each shop repair claims its key even when the feature is locked or the shop is
            // missing, so it does not retry later.
            if (!self.SerProfile.TrySetFixed(key))
                return;

            if (self.IsUnlock(48))
            {
                var shop = self.Shops.Get(9);
                if (shop == null)
                    return;
                ShopExtension.RefreshShopGood(shop);
            }
        }
        public static void RepairRefreshZoneCupShop(Role self, int key)
        {
            if (!self.SerProfile.TrySetFixed(key))
                return;

            if (self.IsUnlock(128))
            {
                var shop = self.Shops.Get(17);
                if (shop == null)
                    return;
                ShopExtension.RefreshShopGood(shop);
            }
        }

        public static void RepairRefreshGodFallShop(Role self, int key)
        {
            if (!self.SerProfile.TrySetFixed(key))
                return;

            if (self.IsUnlock(157))
            {
                var shop = self.Shops.Get(26);
                if (shop == null)
                    return;
                ShopExtension.RefreshShopGood(shop);
            }
        }
        /// <summary>
        /// 光辉征途商店
        /// </summary>
        /// <param name="self"></param>
        /// <param name="key"></param>
        public static void RepairFixGloryJourney(this Role self, int key)
        {
            if (!self.SerProfile.TrySetFixed(key))
                return;

            // Re-rolls the goods of shop 19, but only when unlock 132 is set.
            if (!self.IsUnlock(132))
                return;

            var shop = self.Shops.Get(19);
            if (shop == null)
                return;

            ShopExtension.RefreshShopGood(shop);
        }

        /// <summary>
        /// Resets the resonance feature for players who have unlocked it, then unlocks it again
        /// from scratch.
        /// </summary>
        public static void RepairFixResonance(this Role self, int key)
        {
            if (!self.SerProfile.TrySetFixed(key))
                return;

            if (!self.IsUnlock(36))
                return;

            // Unlocks 36, 75 and 156 are cleared and ResonanceInfo is emptied before DoUnlock(36),
            // so the unlock runs against empty resonance data.
            const int id = 36;
            self.SetUnlock(id, false);
            const int id2 = 75;
            self.SetUnlock(id2, false);
            const int id3 = 156;
            self.SetUnlock(id3, false);

            self.ResonanceInfo.Clear();
            self.DoUnlock(id);
        }



        /// <summary>
        /// Empties slots 101 to 106 of the challenge team, but only when slot 201 holds a unit.
        /// </summary>
        public static void RepairChallengeTeam(this Role self, int key)
        {
            if (!self.SerProfile.TrySetFixed(key))
                return;
            var team = self.GetTeam(TeamType.Challenge);
            if (team == null)
                return;

            var mc = 201;
            var mUnit = team.GetUnit(mc);
            if (mUnit == null)
                return;
            DData cSlots = team.Slots;
            bool anyRemove = false;

            for (int i = 101; i <= 106; i++)
            {
                var cUnit = team.GetUnit(i);
                if (cUnit != null)
                {
                    team.IID2Slot.Remove(cUnit.IID);
                    team.ID2Unit.Remove(cUnit.UnitId);
                    cSlots.Remove(UnitSlotConfig.KEY(i));
                    self.CacheUnits.DownCacheUnit(cUnit, team.No, true);
                    anyRemove = true;
                }
            }
            // Writes the edited slot data back through the property and refreshes only when a unit
            // was removed.
            if (anyRemove)
            {
                team.Slots = cSlots;
                team.RefreshSlots(false);
            }

        }

        /// <summary>
        /// Replaces both data holders with fresh DData that store the current SkillSlots and
        /// CollectionSkills under key "0". Any earlier content of those holders is discarded.
        /// </summary>
        public static void RepairFixTeamSkill(this Role self, int key)
        {
            if (!self.SerProfile.TrySetFixed(key))
            {
                return;
            }

            self.Profile.SkillSlotsData = new DData();
            self.Profile.SkillSlotsData.Set(0.ToString(), self.Profile.SkillSlots);
            self.Profile.CollectionSkillsData = new DData();
            self.Profile.CollectionSkillsData.Set(0.ToString(), self.Profile.CollectionSkills);
        }

        /// <summary>
        /// Back-fills resonance drops for stages already cleared. Record 1086 holds the highest
        /// config Id already paid out.
        /// </summary>
        public static void RepairResonanceDust(this Role self, int key)
        {
            if (!self.SerProfile.TrySetFixed(key))
            {
                return;
            }
            var level = SingleComponent<LevelHelper>.Instance.GetTotalLevelCount(self.Profile.BattleChapter, self.Profile.BattleLevel, true);
            var progress = self.GetRecord(1086);
            int total = 0;
            // The walk stops at the first config whose LevelNeed exceeds the cleared-level count.
            // For example, with 30 levels cleared, progress 0 and configs needing 10, 20 and 40
            // levels, the first two are paid, the record becomes 2, and the walk ends at the
            // third.
            foreach (ResonanceDustConfig config in ResonanceDustConfigCategory.Instance.Values)
            {
                if (progress < config.Id)
                {
                    if (config.LevelNeed <= level)
                    {
                        total += config.ItemNum;
                        self.SetRecord(1086, config.Id);
                    }
                    if (config.LevelNeed > level)
                        break;
                }
            }
            // The mail is sent only when something was owed. It attaches item 1013 × total as mail
            // type 9.
            if(total > 0)
            {
                var mail1 = Mail.Personal.Create 
                    ("공명결정 보상", "새롭게 추가된 공명 시스템에 필요한 '공명 결정' 이 메인 스테이지 에서 드롭 되도록 설정 되었습니다. " +
                    "\n지휘관님께서 이미 클리어하신 메인 스테이지 구간에 대하여 해당 진행도에 맞춰 드롭 보상을 보정 지급해드렸습니다." +
                    "\n우편함에서 확인 부탁드립니다!");
                mail1.SetAttach(BonusInfo.Export(new int[] { 1013, total }), "GM");
                mail1.SetType(9);
                MailComponentSystem.Post(mail1, self.Guid);
            }
        }
        /// <summary>
        /// Rebuilds shop 19 while keeping each good's remaining purchase allowance from before the
        /// refresh.
        /// </summary>
        public static void RepairGloryJourneyShop(Role self, int key)
        {
            if (!self.SerProfile.TrySetFixed(key))
                return;
            if (!self.IsUnlock(132))
                return;
            var shop = self.Shops.Get(19);
            if (shop == null)
                return;
            var goods = shop.GetGoodsCategory().Values;
            Dictionary <int, int> dict = new Dictionary<int, int>();
            int i = 0;
            foreach (var map in goods)
            {
                // The first six goods, in category order, are allowed half their Limit, and the
                // rest their full Limit, minus the amount already bought. For example, Limit 9
                // with 2 bought gives 9/2 − 2 = 2, because of integer division.
                if(i < 6)
                {
                    dict.Add(map.Id, map.Limit/2 - (shop.GetItemCount(map.Id)));
                }
                if(i >= 6)
                {
                    dict.Add(map.Id, map.Limit - (shop.GetItemCount(map.Id)));
                }
                i++;
            }
            // The remainders are computed before RefreshShopGood and then passed to CostBuyItem
            // per good id after it.
            shop.RefreshShopGood();
            foreach(var item in dict)
            {
                shop.CostBuyItem(item.Key, item.Value);
            }
        }
        
        /// <summary>
        /// Recomputes RewardBoardMaxPoints from zero, summing that attribute over every adventure
        /// config whose Id is at or below Charge.Level.
        /// </summary>
        public static void RepairRewardBoardMaxPoints(Role self, int key)
        {
            if(!self.SerProfile.TrySetFixed(key))
            {
                return;
            }
            ProfitDataExtension.SetAttr(self.ProfitData, "RewardBoardMaxPoints", (global::Fix64)0);
            var profit = self.ProfitData;
            foreach(AdventureConfig adConfig in AdventureConfigCategory.Instance.Values)
            {
                // Returns at the first config whose Id exceeds the charge level. With configs
                // listed by rising Id and Charge.Level 3, only configs 1 to 3 are summed.
                if(self.Charge.Level < adConfig.Id)
                {
                    return;
                }
                var attrs = adConfig.GetAttrs();
                if (attrs == null || attrs.Count == 0)
                {
                    continue;
                }
                foreach (var a in attrs)
                {
                    if(a.Attr == "RewardBoardMaxPoints")
                    {
                        ProfitDataExtension.AddAttr(profit, a.Attr, a.Value);
                    }
                }
            }
        }
        public static void RepairThemeBossDamage(Role self, int key)
        {
            if (!self.SerProfile.TrySetFixed(key))
            {
                return;
            }
            int themeId = 3049;
            var theme = self.GetTheme<ThemeBoss>(themeId);
            // Caps theme 3049's boss damage at 8,500,000,000 and leaves lower values unchanged.
            if (theme == null || theme.BossDamage <= 8_500_000_000 )
                return;

            theme.BossDamage = 8_500_000_000;
        }
        #endregion GAME
    }
}
