/*
 * Holds the one-time data repairs for this server group, run per player through Execute. Each
 * repair first asks SerProfile.TrySetFixed with its own key and stops when that call returns
 * false. The key constants therefore act as the gate for each repair, distinct within this class.
 * The repairs refresh unlocked shops, rebuild hero-spirit plans and refund their items, cap one
 * theme boss's damage, and mail compensation to owners of one hero. RepairNone also calls
 * RepairThemeBossDamage and RepairHero14004 with its own keys.
 */
using System;
using System.Collections.Generic;
using ETModel;

namespace ETHotfix
{
    public static class RepairDorneTra
    {
        public const int KeyExample = 0;
        public const int RefreshZoneCupShop20260203 = 25;
        public const int RefreshRaceShop20260205 = 26;
        public const int RefreshHeroSpirit = 27;
        public const int RefreshGodFallShop20260211 = 28;
        public const int UnitEmblem = 29;
        public const int UnitEmblem2 = 30;
        public const int UnitEmblem3 = 31;
        public const int UnitEmblem4 = 32;
        public const int RefreshThemeBoss = 33;
        public const int RefreshHero14004 = 34;
        public const int RefreshTeam260326 = 35;

        /// <summary>
        /// The key passed, not the method, decides whether a repair is gated, so reusing a method
        /// elsewhere needs a separate key.
        /// </summary>
        public static void Execute(Role self)
        {
            RepairRefreshZoneCupShop(self, RefreshZoneCupShop20260203);
            RepairRefreshRaceShop(self, RefreshRaceShop20260205);
            RepairRefreshHeroSpirit(self, RefreshHeroSpirit);
            RepairRefreshGodFallShop(self, RefreshGodFallShop20260211);
            RepairRenmeDor.RepairUnitEmblem(self, UnitEmblem);
            RepairRenmeDor.RepairUnitEmblem2(self, UnitEmblem2);
            RepairRenmeDor.RepairUnitEmblem3(self, UnitEmblem3);
            RepairRenmeDor.RepairUnitEmblem4(self, UnitEmblem4);
            RepairThemeBossDamage(self, RefreshThemeBoss);
            RepairHero14004(self, RefreshHero14004);
        }
        //样例
        public static void RepairExample(Role self, int key)
        {
            // Template for a new repair: claim the key first, then change data only when the claim
            // succeeded.
            if (!self.SerProfile.TrySetFixed(key))
                return;
        }


        #region GAME
        /// <summary>
        /// Shop refresh repairs only apply when the matching feature is unlocked and the shop
        /// record exists. The key is claimed even when they do nothing, so a later unlock does not
        /// trigger them.
        /// </summary>
        public static void RepairRefreshRaceShop(Role self, int key)
        {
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
        /// Rebuilds the hero-spirit resource totals for each plan and resets any plan whose stored
        /// totals disagree with the totals implied by the active entries.
        /// </summary>
        public static void RepairRefreshHeroSpirit(Role self, int key)
        {
            if (!self.SerProfile.TrySetFixed(key))
                return;
            if (!self.IsUnlock(155))
                return;

            string result = string.Empty;
            int total = 0;
            bool hasUse = false;
            // Plans are indexed 0 to 3, and each one is checked on its own.
            for (int p = 0; p < 4; p++)
            {
                var calc = new Dictionary<int, int>();
                var all = HeroSpiritConfigCategory.Instance.GetAll();
                for (int i = 0; i < all.Length; i++)
                {
                    var config = (HeroSpiritConfig)all[i];
                    // Skill configs add nothing to the expected totals.
                    if (config.IsSkill())
                        continue;

                    int ensId = HeroSpiritEns.GetEnsId(p, config.Id);
                    var ens = self.HeroSpiritContainer.Get(ensId);
                    int activeCount = 0;
                    if (ens != null)
                    {
                        if (ens.IsActive)
                        {
                            // A present entry adds one for being active plus its Star. For
                            // example, an active entry at Star 2 adds 3 to every type in its
                            // config's Needs, and an inactive entry at Star 0 adds nothing.
                            activeCount += 1;
                        }
                        activeCount += ens.Star;
                    }
                    if (activeCount > 0)
                    {
                        for (int x = 0; x < config.Needs.Length; x++)
                        {
                            int type = config.Needs[x];
                            if (!calc.ContainsKey(type))
                                calc[type] = 0;
                            calc[type] += activeCount;
                        }
                    }
                }
                // Counts the need types whose stored total differs from the computed one. A
                // missing plan dictionary is read as 0 for every type, and types present only in
                // the stored data are not compared.
                int count = 0;
                var dict = self.HeroSpiritInfo.GetPlanItems(p);
                foreach (var kv in calc)
                {
                    int type = kv.Key;
                    int num = kv.Value;
                    if ((dict?.QueryInt(type.ToString()) ?? 0) != num)
                    {
                        count++;
                    }
                }
                total += count;
                if (count > 0)
                {
                    // Collects one entry per mismatched plan for the summary log line.
                    result += $"[方案{p + 1}]|{count} ";
                    if (p == self.HeroSpiritInfo.Plan)
                    {
                        // Only the active plan's stored items are refunded. Each key is parsed as
                        // a resource id and granted with its stored amount through GiveBonus, and
                        // keys that do not parse are skipped.
                        var data = self.HeroSpiritInfo.GetPlanItems(p);
                        foreach (var itemKey in data.Keys)
                        {
                            if (int.TryParse(itemKey, out var resourceId))
                            {
                                var num = data.QueryInt(itemKey);
                                self.GiveBonus(resourceId, num, "GM");
                            }
                        }
                    }

                    // Unlike the counting pass, this pass also covers skill configs. Wish entries
                    // are kept but reset to Star 0 and inactive, and every other active entry is
                    // removed from the container.
                    for (int i = 0; i < all.Length; i++)
                    {
                        var config = (HeroSpiritConfig)all[i];
                        int ensId = HeroSpiritEns.GetEnsId(p, config.Id);
                        var rr = self.HeroSpiritContainer.Get(ensId);
                        if (rr != null && rr.IsActive)
                        {
                            if (rr.IsWish)
                            {
                                rr.Star = 0;
                                rr.IsActive = false;
                                HeroSpiritEns.AfterEnsRefresh(rr, null, true);
                            }
                            else
                            {
                                self.HeroSpiritContainer.Remove(ensId);
                            }
                        }
                    }
                    // Clears the plan's spent items after the entries are reset, so the stored
                    // totals match the now empty plan.
                    self.HeroSpiritInfo.ClearPlanItemsUse(p);
                    if (p == self.HeroSpiritInfo.Plan)
                    {
                        hasUse = true;

                        // Recomputes cultivation and queues extra message 11/46 only when the
                        // player has cultivation groups.
                        if (self.CultivateData.Groups != null)
                        {
                            self.CultivateData.RefreshHeroSpirit();
                            self.AddExtraMessage(11, 46);
                        }

                        // MaxAchieve is only lowered, to the achievement still held after the
                        // reset, and the lowered value is sent to rank 1019.
                        int achieve = self.HeroSpiritContainer.GetTotalAchieve(p);
                        if (self.HeroSpiritInfo.MaxAchieve > achieve)
                        {
                            self.HeroSpiritInfo.MaxAchieve = achieve;
                            Api.Rank.TryInsertAsync(1019, self.Guid, achieve);
                        }
                    }
                }
            }
            if (total > 0)
            {
                self.LogInfo($"英魂录总修复数量{total}, 是否有使用方案|{hasUse}: {result}");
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
            // Caps the stored boss damage of theme 3049 at 8,500,000,000. A missing theme, or
            // damage at or below the cap, is left untouched.
            if (theme == null || theme.BossDamage <= 8_500_000_000)
                return;

            theme.BossDamage = 8_500_000_000;
        }
        #endregion Game

        #region MonthlyGift
        public static void RepairHero14004(Role self, int key)
        {
            if (!self.SerProfile.TrySetFixed(key))
            {
                return;
            }
            int configId = 14004;
            var unit = self.UnitContainer.GetUnitByClassId(configId, 1);
            // Only owners of unit 14004 whose quality is above 5 receive compensation.
            if (unit == null || unit.Quality.IsQualitySmallerOrEqual(5))
                return;
            int drawId0 = 1002;
            int num0 = 1500;
            int drawId1 = 1243;
            int num1 = 10;
            // The second reward grows with quality: 53 gives 10 × 2 = 20, 52 gives ceil(10 × 1.5)
            // = 15, and any other quality keeps 10. The first reward stays at 1500.
            if (unit.Quality.Equals(53))
                num1 = num1 * 2;
            else if (unit.Quality.Equals(52))
                num1 = (int)MathF.Ceiling(num1 * 1.5f);

            var mail = Mail.Personal.Create("英雄平衡性调整补偿",
                "您好！非常感谢您长期以来对英雄「符文猎手」的培养与支持。针对本次停服维护后「符文猎手」的技能平衡性调整，为弥补调整给高星培养带来的影响，我们特为您准备了专项补偿，以此回馈您的陪伴与理解。\n<color=#00000000>空格</color>补偿已为您发放至邮件附件，请您查收。\n<color=#00000000>空格</color>感谢您的理解与支持，祝您游戏愉快！");
            // The attachment array is read as id/count pairs: item 1002 × 1500 and item 1243 ×
            // num1.
            mail.SetAttach(BonusInfo.Export(new int[] { drawId0, num0, drawId1, num1 }), "GM");
            mail.SetType(1);
            MailComponentSystem.Post(mail, self.Guid);
        }
        #endregion MonthlyGift
    }
}
