using System.Collections.Generic;
using ETModel;

namespace ETHotfix
{
    /// <summary>
    /// The role commands of hero spirits and their plans (HerospiritAndPlan.cs). Each needed item
    /// of a row is spent once to activate it and once per star (as RepairDorneTra counts them); the
    /// plan in use spends from the bag, another plan from what the plans leave (GetPlanItemRemain).
    /// </summary>
    public static partial class HeroSpiritContainerExtension
    {
        /// <summary>
        /// Plans 0..3, as RepairDorneTra walks them.
        /// </summary>
        public const int PlanCount = 4;

        private static int GetArgPlan(Player player, DData args)
        {
            return args.QueryInt("plan", player.HeroSpiritInfo.Plan);
        }

        private static bool IsPlan(int plan)
        {
            return plan >= 0 && plan < PlanCount;
        }

        /// <summary>
        /// Spends one of each needed item of the row for the plan and records its use.
        /// </summary>
        private static void CostNeeds(Player player, HeroSpiritConfig config, int plan, int times, string logFrom)
        {
            foreach (int item in config.Needs)
            {
                if (plan == player.HeroSpiritInfo.Plan)
                    player.Role.CostItem(item, times, logFrom);
                player.HeroSpiritInfo.AddPlanItemUse(plan, item, times);
            }
        }

        /// <summary>
        /// After a change: the attributes of the plan in use, and the best achievement with its rank
        /// board (1019, which RepairDorneTra lowers).
        /// </summary>
        private static void AfterChange(Player player, int plan)
        {
            var role = player.Role;
            if (plan != role.HeroSpiritInfo.Plan)
                return;
            if (role.CultivateData.Groups != null)
                role.CultivateData.RefreshHeroSpirit();
            int achieve = role.HeroSpiritContainer.GetTotalAchieve(plan);
            if (role.HeroSpiritInfo.MaxAchieve < achieve)
            {
                role.HeroSpiritInfo.MaxAchieve = achieve;
                Api.Rank.TryInsertAsync(RankConfig.ZoneHeroSpirit, role.Guid, achieve);
            }
        }

        private static string CheckRow(Player player, int plan, HeroSpiritConfig config)
        {
            if (!player.IsUnlock(UnlockKind.HeroSpirit))
                return "Unlock_Function";
            if (!IsPlan(plan) || config == null || config.Disable || config.IsSkill())
                return "Data_Error";
            if (!player.HeroSpiritContainer.IsChapterUnlock(plan, config.Chapter))
                return "Data_Error";
            return string.Empty;
        }

        /// <summary>
        /// Activates a row (id) in a plan (plan, the one in use by default).
        /// </summary>
        public static async ETTask<DData> CMD_HEROSPIRIT_ACTIVE(this HeroSpiritContainer self, Player player, DData args)
        {
            int plan = GetArgPlan(player, args);
            var config = HeroSpiritConfigCategory.Instance.Get(args.QueryInt("id"));
            string err = CheckRow(player, plan, config);
            if (!string.IsNullOrEmpty(err)) return ResponseUtil.CommonError(err);
            var ens = self.GetEns(plan, config.Id);
            if (ens != null && ens.IsActive) return ResponseUtil.CommonError("Data_Error");
            err = config.IsSatisfy(player, plan, false, false);
            if (!string.IsNullOrEmpty(err)) return ResponseUtil.CommonError(err);
            CostNeeds(player, config, plan, 1, LogFrom.HeroSpirit);
            int ensId = HeroSpiritEns.GetEnsId(plan, config.Id);
            if (ens == null)
            {
                self.New(RadixHelper.UID(ensId), new DData("a", true, "st", 0));
            }
            else
            {
                ens.IsActive = true;
                ens.Star = 0;
                HeroSpiritEns.AfterEnsRefresh(ens, null, true);
            }
            AfterChange(player, plan);
            return ResponseUtil.Success;
        }

        /// <summary>
        /// Raises an active row (id) of a plan by one star, up to the row's Star.
        /// </summary>
        public static async ETTask<DData> CMD_HEROSPIRIT_STAR(this HeroSpiritContainer self, Player player, DData args)
        {
            int plan = GetArgPlan(player, args);
            var config = HeroSpiritConfigCategory.Instance.Get(args.QueryInt("id"));
            string err = CheckRow(player, plan, config);
            if (!string.IsNullOrEmpty(err)) return ResponseUtil.CommonError(err);
            var ens = self.GetEns(plan, config.Id);
            if (ens == null || !ens.IsActive) return ResponseUtil.CommonError("Data_Error");
            err = config.IsSatisfy(player, plan, false, false);
            if (!string.IsNullOrEmpty(err)) return ResponseUtil.CommonError(err);
            CostNeeds(player, config, plan, 1, LogFrom.HeroSpirit);
            ens.Star += 1;
            HeroSpiritEns.AfterEnsRefresh(ens, null, true);
            AfterChange(player, plan);
            return ResponseUtil.Success;
        }

        /// <summary>
        /// Marks a row (id) of a plan as wished for (wish, true by default), which the DrawWish
        /// filter reads.
        /// </summary>
        public static async ETTask<DData> CMD_HEROSPIRIT_WISH(this HeroSpiritContainer self, Player player, DData args)
        {
            int plan = GetArgPlan(player, args);
            var config = HeroSpiritConfigCategory.Instance.Get(args.QueryInt("id"));
            string err = CheckRow(player, plan, config);
            if (!string.IsNullOrEmpty(err)) return ResponseUtil.CommonError(err);
            bool wish = args.QueryBoolean("wish", true);
            var ens = self.GetEns(plan, config.Id);
            if (ens == null)
                self.New(RadixHelper.UID(HeroSpiritEns.GetEnsId(plan, config.Id)), new DData("w", wish));
            else
                ens.IsWish = wish;
            return ResponseUtil.Success;
        }

        /// <summary>
        /// Awakens a chapter skill (chapter, no 1-2) one star further once the chapter's
        /// achievement reaches the row's need for that star (IsSatisfySkill).
        /// </summary>
        public static async ETTask<DData> CMD_HEROSPIRIT_SKILL_AWAKE(this HeroSpiritContainer self, Player player, DData args)
        {
            if (!player.IsUnlock(UnlockKind.HeroSpirit)) return ResponseUtil.CommonError("Unlock_Function");
            int plan = GetArgPlan(player, args);
            if (!IsPlan(plan)) return ResponseUtil.CommonError("Data_Error");
            var config = HeroSpiritConfigCategory.Instance.GetSkill(args.QueryInt("chapter"), args.QueryInt("no"));
            if (config == null) return ResponseUtil.CommonError("Data_Error");
            string err = config.IsSatisfySkill(self, plan);
            if (!string.IsNullOrEmpty(err)) return ResponseUtil.CommonError(err);
            var ens = self.GetEns(plan, config.Id);
            if (ens == null)
            {
                self.New(RadixHelper.UID(HeroSpiritEns.GetEnsId(plan, config.Id)), new DData("a", true, "st", 1));
            }
            else
            {
                ens.IsActive = true;
                ens.Star += 1;
                HeroSpiritEns.AfterEnsRefresh(ens, null, true);
            }
            AfterChange(player, plan);
            return ResponseUtil.Success;
        }

        /// <summary>
        /// Takes back the rows of a plan (of one chapter when chapter > 0) as RepairDorneTra does:
        /// the plan in use gets its spent items back, wished rows stay wished and inactive, the
        /// others go. Returns the number of rows taken back.
        /// </summary>
        private static int ResetRows(Player player, int plan, int chapter)
        {
            var role = player.Role;
            var container = role.HeroSpiritContainer;
            int count = 0;
            foreach (HeroSpiritConfig config in HeroSpiritConfigCategory.Instance.GetAll())
            {
                if (chapter > 0 && config.Chapter != chapter)
                    continue;
                var ens = container.GetEns(plan, config.Id);
                if (ens == null || !ens.IsActive)
                    continue;
                if (!config.IsSkill())
                {
                    int times = 1 + ens.Star;
                    foreach (int item in config.Needs)
                    {
                        if (plan == role.HeroSpiritInfo.Plan)
                            role.GiveBonus(item, times, LogFrom.HeroSpiritReset);
                        role.HeroSpiritInfo.AddPlanItemUse(plan, item, -times);
                    }
                }
                count++;
                if (ens.IsWish)
                {
                    ens.Star = 0;
                    ens.IsActive = false;
                    HeroSpiritEns.AfterEnsRefresh(ens, null, true);
                }
                else
                {
                    container.Remove(HeroSpiritEns.GetEnsId(plan, config.Id));
                }
            }
            if (count > 0 && plan == role.HeroSpiritInfo.Plan && role.CultivateData.Groups != null)
                role.CultivateData.RefreshHeroSpirit();
            return count;
        }

        /// <summary>
        /// Takes back every row of a plan. No file gives the reset's cooldown or price
        /// (HeroSpirit_ResetCoolDown, ResetTime): none is applied.
        /// </summary>
        public static async ETTask<DData> CMD_HEROSPIRIT_RESET(this HeroSpiritContainer self, Player player, DData args)
        {
            int plan = GetArgPlan(player, args);
            if (!IsPlan(plan)) return ResponseUtil.CommonError("Data_Error");
            if (ResetRows(player, plan, 0) <= 0) return ResponseUtil.CommonError("HeroSpirit_Reset_Null");
            return ResponseUtil.Success;
        }

        /// <summary>
        /// Takes back the rows of one chapter (chapter) of a plan.
        /// </summary>
        public static async ETTask<DData> CMD_HEROSPIRIT_RESET_CHAPTER(this HeroSpiritContainer self, Player player, DData args)
        {
            int plan = GetArgPlan(player, args);
            int chapter = args.QueryInt("chapter");
            if (!IsPlan(plan) || chapter <= 0 || chapter > HeroSpiritConfigCategory.Instance.MaxChapter)
                return ResponseUtil.CommonError("Data_Error");
            if (ResetRows(player, plan, chapter) <= 0) return ResponseUtil.CommonError("HeroSpirit_Reset_Null");
            return ResponseUtil.Success;
        }

        /// <summary>
        /// Draws hero spirits with a draw item (key, 1320 on) times times, the way
        /// DrawHelper.Debug_DrawHeroSpirit draws: a box by the key's box weights, then an item of
        /// the key's group in that box.
        /// </summary>
        public static async ETTask<DData> CMD_HEROSPIRIT_DRAW(this HeroSpiritContainer self, Player player, DData args)
        {
            if (!player.IsUnlock(UnlockKind.HeroSpirit)) return ResponseUtil.CommonError("Unlock_Function");
            int key = args.QueryInt("key");
            int times = args.QueryInt("times", 1);
            if (key < 1320 || times <= 0) return ResponseUtil.CommonError("Data_Error");
            var boxProps = HeroSpiritDrawConfigCategory.Instance.GetBoxProp(key);
            if (boxProps == null) return ResponseUtil.CommonError("Data_Error");
            if (player.GetItemNum(key) < times) return ResponseUtil.CommonError("NotEnough_Item");
            int groupId = key - 1320 + 1;
            player.CostItem(key, times, LogFrom.HeroSpiritDraw);
            for (int i = 0; i < times; i++)
            {
                var boxIndex = RandomX.I.Select(boxProps) + 1;
                var itemList = HeroSpiritDrawConfigCategory.Instance.GetItemList(groupId, boxIndex);
                if (itemList == null || itemList.Count <= 0)
                    continue;
                player.Role.GiveBonus(itemList[RandomX.I.Next(itemList.Count)], 1, LogFrom.HeroSpiritDraw);
            }
            var response = new DData();
            response.Set("bonus", player.Role.ExportBonus());
            return response;
        }

        /// <summary>
        /// Switches the plan in use (plan): the old plan's items go back to the bag and the new
        /// plan's are taken from it (GetPlanItemRemain counts the plan in use from the bag).
        /// </summary>
        public static async ETTask<DData> CMD_HEROSPIRIT_PLAN_SWITCH(this HeroSpiritContainer self, Player player, DData args)
        {
            var info = player.HeroSpiritInfo;
            int plan = args.QueryInt("plan");
            if (!IsPlan(plan) || plan == info.Plan) return ResponseUtil.CommonError("Data_Error");
            var role = player.Role;
            var oldItems = info.GetPlanItems(info.Plan);
            foreach (var itemKey in oldItems.Keys)
            {
                int num = oldItems.QueryInt(itemKey);
                if (num > 0 && int.TryParse(itemKey, out var itemId))
                    role.GiveBonus(itemId, num, LogFrom.HeroSpiritSwitch);
            }
            var newItems = info.GetPlanItems(plan);
            foreach (var itemKey in newItems.Keys)
            {
                int num = newItems.QueryInt(itemKey);
                if (num > 0 && int.TryParse(itemKey, out var itemId))
                    role.CostItem(itemId, num, LogFrom.HeroSpiritSwitch);
            }
            info.Plan = plan;
            AfterChange(player, plan);
            return ResponseUtil.Success;
        }

        /// <summary>
        /// Names a plan (name, at most PLAN_NAME_LIMIT characters; empty clears it).
        /// </summary>
        public static async ETTask<DData> CMD_HEROSPIRIT_PLAN_RENAME(this HeroSpiritContainer self, Player player, DData args)
        {
            int plan = args.QueryInt("plan");
            string name = args.QueryString("name");
            if (!IsPlan(plan) || (name != null && name.Length > HeroSpiritInfoExtension.PLAN_NAME_LIMIT))
                return ResponseUtil.CommonError("Data_Error");
            player.HeroSpiritInfo.SetPlanName(plan, name);
            return ResponseUtil.Success;
        }

        /// <summary>
        /// Sets the order of the attribute filters of a plan (order: filter indices).
        /// </summary>
        public static async ETTask<DData> CMD_HEROSPIRIT_PLAN_ATTR_ORDER(this HeroSpiritContainer self, Player player, DData args)
        {
            int plan = args.QueryInt("plan");
            if (!IsPlan(plan)) return ResponseUtil.CommonError("Data_Error");
            player.HeroSpiritInfo.SetPlanOrder(plan, args.QueryIntList("order"));
            return ResponseUtil.Success;
        }

        /// <summary>
        /// Turns an attribute filter (index) of a plan off or on (disable).
        /// </summary>
        public static async ETTask<DData> CMD_HEROSPIRIT_PLAN_ATTR_DISABLE(this HeroSpiritContainer self, Player player, DData args)
        {
            int plan = args.QueryInt("plan");
            int index = args.QueryInt("index", -1);
            if (!IsPlan(plan) || index < 0 || index >= HeroSpiritConfigCategory.AttrsFilterList.Count)
                return ResponseUtil.CommonError("Data_Error");
            player.HeroSpiritInfo.SetPlanDisable(plan, index, args.QueryBoolean("disable", true));
            return ResponseUtil.Success;
        }

        /// <summary>
        /// Puts a plan's filter and chapter settings back to their defaults.
        /// </summary>
        public static async ETTask<DData> CMD_HEROSPIRIT_PLAN_RESET(this HeroSpiritContainer self, Player player, DData args)
        {
            int plan = args.QueryInt("plan");
            if (!IsPlan(plan)) return ResponseUtil.CommonError("Data_Error");
            var data = player.HeroSpiritInfo.GetPlan(plan);
            data.Remove("order");
            data.Remove("disable");
            data.Remove("cptorder");
            data.Remove("cptupper");
            data.Remove("cptdisable");
            player.HeroSpiritInfo.PlanData = player.HeroSpiritInfo.PlanData;
            return ResponseUtil.Success;
        }

        /// <summary>
        /// Raises one row (id) of a plan as far as its items and the achievement asked for
        /// (achieve, more than the plan has) allow (GetMaxUpdateStar).
        /// </summary>
        public static async ETTask<DData> CMD_HEROSPIRIT_PLAN_UPDATE(this HeroSpiritContainer self, Player player, DData args)
        {
            int plan = args.QueryInt("plan");
            var config = HeroSpiritConfigCategory.Instance.Get(args.QueryInt("id"));
            string err = CheckRow(player, plan, config);
            if (!string.IsNullOrEmpty(err)) return ResponseUtil.CommonError(err);
            if (UpdateRow(player, plan, config, args.QueryInt("achieve") - self.GetTotalAchieve(plan)) <= 0)
                return ResponseUtil.CommonError("NotEnough_Item");
            AfterChange(player, plan);
            return ResponseUtil.Success;
        }

        /// <summary>
        /// Raises the rows the plan's filters pick (GetAvailableConfigs), in their order, until the
        /// achievement asked for (achieve) is reached.
        /// </summary>
        public static async ETTask<DData> CMD_HEROSPIRIT_PLAN_UPDATEALL(this HeroSpiritContainer self, Player player, DData args)
        {
            int plan = args.QueryInt("plan");
            if (!IsPlan(plan)) return ResponseUtil.CommonError("Data_Error");
            if (!player.IsUnlock(UnlockKind.HeroSpirit)) return ResponseUtil.CommonError("Unlock_Function");
            int achieve = args.QueryInt("achieve");
            int count = 0;
            foreach (int id in player.HeroSpiritInfo.GetAvailableConfigs(plan))
            {
                int remain = achieve - self.GetTotalAchieve(plan);
                if (remain <= 0)
                    break;
                count += UpdateRow(player, plan, HeroSpiritConfigCategory.Instance.Get(id), remain);
            }
            if (count <= 0) return ResponseUtil.CommonError("HeroSpirit_Refresh_Null");
            AfterChange(player, plan);
            return ResponseUtil.Success;
        }

        private static int UpdateRow(Player player, int plan, HeroSpiritConfig config, int remainAchieve)
        {
            var container = player.HeroSpiritContainer;
            int times = config.GetMaxUpdateStar(player, plan, remainAchieve);
            for (int i = 0; i < times; i++)
            {
                CostNeeds(player, config, plan, 1, LogFrom.HeroSpiritAuto);
                var ens = container.GetEns(plan, config.Id);
                if (ens == null)
                {
                    container.New(RadixHelper.UID(HeroSpiritEns.GetEnsId(plan, config.Id)), new DData("a", true, "st", 0));
                }
                else
                {
                    if (ens.IsActive)
                        ens.Star += 1;
                    else
                        ens.IsActive = true;
                    HeroSpiritEns.AfterEnsRefresh(ens, null, true);
                }
            }
            return times;
        }

        /// <summary>
        /// Sets a plan's chapter order (order), caps (upper) and switches (disable).
        /// </summary>
        public static async ETTask<DData> CMD_HEROSPIRIT_PLAN_CHAPTERCONFIG(this HeroSpiritContainer self, Player player, DData args)
        {
            int plan = args.QueryInt("plan");
            if (!IsPlan(plan)) return ResponseUtil.CommonError("Data_Error");
            var info = player.HeroSpiritInfo;
            var order = args.QueryIntList("order");
            if (order != null && order.Count > 0 && order.Count < HeroSpiritConfigCategory.Instance.MaxChapter)
                return ResponseUtil.CommonError("Data_Error");
            info.SetPlanChapterOrder(plan, order);
            info.SetPlanChapterUpper(plan, args.QueryIntList("upper") ?? new List<int>());
            info.SetPlanChapterDisable(plan, args.QueryBooleanList("disable") ?? new List<bool>());
            return ResponseUtil.Success;
        }
    }
}
