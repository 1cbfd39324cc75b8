/*
 * Validates and applies zodiac star upgrades, job resets and stele upgrades for a player. Each
 * Check method returns null when the action is allowed, or an error key string otherwise. Each
 * CMD_ handler runs the matching check first and returns ResponseUtil.CommonError with that key
 * before any state changes. Upgrade costs are summed row by row from the ZodiacAttrConfig rows of
 * the star's group, and a reset walks the same rows to refund what was spent. After a change, the
 * handlers refresh the cultivate attributes and add an ExCultivateData extra message to the
 * player.
 */
using System.Collections.Generic;
using ETModel;

namespace ETHotfix
{
    [HideInHierarchy]
    public class ZodiacHelper : SingleComponent<ZodiacHelper>
    {
        /// <summary>
        /// 检查星座升级条件
        /// </summary>
        public string CheckStarUpgrade(Player player, int starId, int addLevel = 1, bool showTip = false)
        {
            // A non-positive level step is rejected before any config lookup.
            if (addLevel <= 0) return "Data_Error";
            ZodiacConfig config = ZodiacConfigCategory.Instance.Get(starId);
            if (config == null) return "Data_Error";
            int curLevel = player.Zodiac.GetLevel(config.Id);
            // A MaxLv of zero or below means no cap. The second test stops a multi-level step from
            // overshooting the cap: with MaxLv 10 and current level 8, addLevel 3 fails while
            // addLevel 2 passes.
            if (config.MaxLv > 0 && curLevel >= config.MaxLv)
            {
                return "Zodiac_MaxLevel";
            }
            if (config.MaxLv > 0 && addLevel > config.MaxLv - curLevel)
            {
                return "Zodiac_MaxLevel";
            }
            int costItemId = 0;
            int costGold = 0;
            int costValue = 0;
            // Rows curLevel+1 through curLevel+addLevel are visited. With level 3 and addLevel 2,
            // rows 4 and 5 are read and their gold (say 100 and 150) sums to 250. Item counts are
            // summed too, but the item id comes from the last row only, so every row in one step
            // must use the same cost item for the total to mean anything.
            for (int i = 1; i <= addLevel; i++)
            {
                ZodiacAttrConfig attrConfig = ZodiacAttrConfigCategory.Instance.GetConfig(config.Group, curLevel + i);
                if (attrConfig == null) return "Data_Error";
                costGold += attrConfig.Gold;
                costValue += attrConfig.CostNum;
                costItemId = attrConfig.CostItem;
                // Any single row whose task requirement is not met fails the whole multi-level
                // step.
                if (attrConfig.Task > 0 && !attrConfig.CheckAttrTask(player, config.Job))
                {
                    return "Zodiac_Cond_DisArrived";
                }
            }
            // The item cost is checked before gold, and the gold check is skipped entirely when
            // the summed gold is zero.
            if (!player.CheckCost(costItemId, costValue))
            {
                return "Zodiac_UpgradeItem_Deficiency";
            }
            if (costGold > 0 && !player.CheckGold(costGold))
            {
                return "NotEnough_Gold";
            }
            return null;
        }


        /// <summary>
        /// 是否激活过职业星座
        /// </summary>
        public string CheckStarLevel(Player player, UnitJob job)
        {
            // Passes as soon as any star of the job has a level above zero. A job with no stars
            // configured fails with "Zodiac_UnActive".
            List<ZodiacConfig> list = ZodiacConfigCategory.Instance.GetJobAttrs(job);
            bool flag = false;
            foreach (ZodiacConfig item in list)
            {
                if (player.Zodiac.GetLevel(item.Id) <= 0)
                    continue;
                flag = true;
                break;
            }
            if (!flag)
            {
                return "Zodiac_UnActive";
            }
            return null;
        }

        /// <summary>
        /// 是否存在可重置的职业星座
        /// </summary>
        public string CheckStarReset(Player player, UnitJob job)
        {
            string result = CheckStarLevel(player, job);
            if (result != null)
            {
                return result;
            }
            // The first reset of each job is free: with no ZodiacReset record for the job, no
            // diamond check is made. Later resets require 1000 diamonds.
            if (player.GetRecord(RecordType.ZodiacReset, (int)job) <= 0)
            {
                return null;
            }
            if (!player.CheckDiamond(1000))
            {
                return "NotEnough_Diamond";
            }
            return null;
        }

        /// <summary>
        /// 能否完成职业星座满级
        /// </summary>
        public string CheckStarLimitUpgrade(Player player, UnitJob job)
        {
            // Every star except skill stars must be active. A job with no configured stars passes,
            // because the flag starts true.
            List<ZodiacConfig> list = ZodiacConfigCategory.Instance.GetJobAttrs(job);
            bool flag = true;
            foreach (var stal in list)
            {
                if (stal.Type == ZodiacType.SkillStar) continue;
                if (player.Zodiac.GetLevel(stal.Id) <= 0)
                {
                    flag = false;
                    break;
                }
            }
            if (!flag)
            {
                return "Zodiac_Limit_Upgrade";
            }
            return null;
        }

        /// <summary>
        /// 检查星碑升级条件
        /// </summary>
        public string CheckSteleUpgrade(Player player, bool showTip = false)
        {
            var stele = GetCurSteleConfig(player.Zodiac);
            int curLevel = player.Zodiac.SteleLevel;
            if (curLevel >= ZodiacSteleConfigCategory.Instance.MaxLevel)
            {
                return "Zodiac_Stele_MaxLevel";
            }
            // The stele's row index is measured from the current step's starting level. With
            // SteleLevel 12 and a step config whose Level is 10, row 3 of that group is used. Only
            // the item cost is checked for the stele.
            int level = curLevel - stele.Level;
            ZodiacAttrConfig attrConfig = ZodiacAttrConfigCategory.Instance.GetConfig(stele.Group, level + 1);
            if (!player.CheckCost(attrConfig.CostItem, attrConfig.CostNum))
            {
                return "Zodiac_UpgradeItem_Deficiency";
            }
            return null;
        }

        /// <summary>
        /// Level 1 or below keeps the bare skill name; higher levels append the number, so "Skill"
        /// at level 3 becomes "Skill3".
        /// </summary>
        public string GetSkillKey(string skill, int level)
        {
            if (level <= 1)
            {
                return skill;
            }
            return $"{skill}{level}";
        }

        public ZodiacSteleConfig GetCurSteleConfig(ZodiacInfo zodiac)
        {
            // GetStep maps the overall stele level to a step, and the config is then looked up by
            // that step and the same level.
            int num = zodiac.SteleLevel;
            int step = ZodiacSteleConfigCategory.Instance.GetStep(num);
            return ZodiacSteleConfigCategory.Instance.GetConfig(step, num);
        }

        public async ETTask<DData> CMD_ZODIAC_UPGRADE(Player player, DData args)
        {
            int star = args.QueryInt("star");
            int level = args.QueryInt("level");
            // preLevel is read before anything changes, so the cost rows summed below match the
            // ones CheckStarUpgrade already validated.
            int preLevel = player.Zodiac.GetLevel(star);
            string error = CheckStarUpgrade(player, star, level);
            if (error != null)
            {
                return ResponseUtil.CommonError(error);
            }
            ZodiacConfig config = ZodiacConfigCategory.Instance.Get(star);
            int costItemId = 0;
            int costGold = 0;
            int costValue = 0;
            for (int i = 1; i <= level; i++)
            {
                ZodiacAttrConfig attrConfig = ZodiacAttrConfigCategory.Instance.GetConfig(config.Group, preLevel + i);
                costGold += attrConfig.Gold;
                costValue += attrConfig.CostNum;
                costItemId = attrConfig.CostItem;
            }
            if (!player.CheckCost(costItemId, costValue))
            {
                return ResponseUtil.CommonError("Zodiac_UpgradeItem_Deficiency");
            }
            if (!player.CheckGold(costGold))
            {
                return ResponseUtil.CommonError("NotEnough_Gold");
            }
            // Items and gold are deducted before AddLevel runs.
            player.CostItem(costItemId, costValue, "星座升级");
            if (costGold > 0)
            {
                player.UseGold(costGold, "星座升级");
            }
            //更新职业解封任务
            int preJobLevel = ZodiacConfigCategory.Instance.GetJobLevel(player, config.Job);
            player.Zodiac.AddLevel(star, level);
            int preJobLevel2 = ZodiacConfigCategory.Instance.GetJobLevel(player, config.Job);
            GiftPackComponent.Instance.TryPushZodiac(player.Role);

            player.Role.SetTaskMaxRecord(TaskType.ZodiacJobLevel, preJobLevel2);

            // The value from TryUpgradeStarByStar is what the client receives as "slv".
            int levelAfter = player.TryUpgradeStarByStar(star);
            player.Role.CultivateData.RefreshZodiacJobAttr(config.Job);
            player.AddExtraMessage((int)ExtraMessageCode.ExCultivateData, PlayerWind.ExCultivateData.ZodiacAttr);
            TA.LogZodiacUpgrade(player.Role, config.Job, preJobLevel);
            return new DData("slv", levelAfter);
        }

        public async ETTask<DData> CMD_ZODIAC_RESET(Player player, DData args)
        {
            UnitJob job = args.QueryEnum<UnitJob>("job", false);
            string error = CheckStarReset(player, job);
            if (error != null)
            {
                return ResponseUtil.CommonError(error);
            }
            // Diamonds are charged only when a reset for this job has already happened. The record
            // is then set to 1, so the first reset is free and every later one costs 1000.
            if (player.GetRecord(RecordType.ZodiacReset, (int)job) > 0)
            {
                player.UseDiamond(1000, "星座重置");
            }
            player.SetRecord(RecordType.ZodiacReset, (int)job, 1);
            // Read before ResetUnitJobStar so the log receives the job level from before the
            // reset.
            int preLevel = ZodiacConfigCategory.Instance.GetJobLevel(player, job);

            ResetUnitJobStar(player, job);
            player.Role.CultivateData.RefreshZodiacJobAttr(job);
            player.AddExtraMessage((int)ExtraMessageCode.ExCultivateData, PlayerWind.ExCultivateData.ZodiacAttr);
            TA.LogZodiacReset(player.Role, job, preLevel);
            return await ResponseUtil.SuccessTask();
        }

        public void ResetUnitJobStar(Player player, UnitJob job)
        {
            // Refunds are merged by key before being given, so equal item ids across stars and
            // levels become one GiveBonus call each. Gold from every row accumulates under key
            // 1001.
            Dictionary<int, int> bonus = new Dictionary<int, int>();
            List<ZodiacConfig> zodiacConfigs = ZodiacConfigCategory.Instance.GetJobAttrs(job);
            foreach (var zodiacConfig in zodiacConfigs)
            {
                int curLevel = player.Zodiac.GetLevel(zodiacConfig.Id);
                // Rows 1 through the current level are refunded. A star at level 2 with row gold
                // of 100 and 200, and item costs of 5 and 8 of one item, refunds 300 under key
                // 1001 and 13 of that item. Every star is then set to 0, even one already at 0.
                for (int i = 1; i <= curLevel; i++)
                {
                    ZodiacAttrConfig attrConfig = ZodiacAttrConfigCategory.Instance.GetConfig(zodiacConfig.Group, i);
                    bonus.AddValue(1001, attrConfig.Gold);
                    bonus.AddValue(attrConfig.CostItem, attrConfig.CostNum);
                }
                player.Zodiac.SetLevel(zodiacConfig.Id, 0);
            }
            if (bonus.Count > 0)
            {
                bonus.Foreach((key) =>
                {
                    player.GiveBonus(key, bonus[key], "星座重置");
                });
            }
        }




        public async ETTask<DData> CMD_ZODIAC_STELE_UPGRADE(Player player, DData args)
        {
            string error = ZodiacHelper.Instance.CheckSteleUpgrade(player);
            if (error != null)
            {
                return ResponseUtil.CommonError(error);
            }

            // The cost row is chosen from SteleLevel before it is incremented, matching the row
            // CheckSteleUpgrade validated.
            var stele = GetCurSteleConfig(player.Zodiac);
            int level = player.Zodiac.SteleLevel - stele.Level;
            var  attrConfig = ZodiacAttrConfigCategory.Instance.GetConfig(stele.Group, level + 1);

            player.CostItem(attrConfig.CostItem, attrConfig.CostNum, "星碑升级");
            player.Zodiac.SteleLevel += 1;
            player.Role.CultivateData.RefreshZodiacSteleAttr();
            player.AddExtraMessage((int)ExtraMessageCode.ExCultivateData, PlayerWind.ExCultivateData.ZodiacAttr);
            return await ResponseUtil.SuccessTask();
        }

        public DData BuildZodiacLevel(Role role, UnitJob job)
        {
            DData dd = new DData();
            return dd;
        }
    }
}
