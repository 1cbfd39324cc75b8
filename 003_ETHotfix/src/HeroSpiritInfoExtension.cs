/*
 * Extension methods on HeroSpiritInfo that keep per-plan settings in a DData tree under PlanData,
 * one child node per plan keyed by the plan number as a string. Each plan node holds a name, a
 * filter priority order, filter disable flags, a chapter order with per-chapter caps and disable
 * flags, and an item-usage map. Every accessor reaches the plan node through GetPlan, which
 * creates missing nodes. Setters edit the node and then assign PlanData back to itself.
 * GetAvailableConfigs combines the chapter settings and filter settings into a sorted list of
 * spirit config ids that can still be upgraded.
 */
using ETModel;
using System.Collections.Generic;
using System.Linq;

namespace ETHotfix
{
    public static class HeroSpiritInfoExtension
    {
        public const int PLAN_NAME_LIMIT = 10;

        /// <summary>
        /// Never returns null: both PlanData and the plan's node are created and stored on first
        /// access, so plan 3 always resolves to the child stored under key "3".
        /// </summary>
        public static DData GetPlan(this HeroSpiritInfo self, int plan)
        {
            if (self.PlanData == null) self.PlanData = new DData();
            var key = plan.ToString();
            var result = self.PlanData.QueryData(key);
            if (result == null)
            {
                result = new();
                self.PlanData.SetData(key, result);
            }
            return result;
        }

        private static DData SetPlanData(this HeroSpiritInfo self, int plan, string key, string value)
        {
            var data = self.GetPlan(plan);
            // A null or empty value removes the key instead of storing an empty string, so reading
            // it back gives whatever QueryString returns for an absent key.
            if (string.IsNullOrEmpty(value)) data.Remove(key);
            else data.SetString(key, value);
            self.PlanData = self.PlanData;
            return data;
        }

        /// <summary>
        /// 获得组合的自定义名称，用于界面配置时显示。
        /// </summary>
        public static string GetPlanName(this HeroSpiritInfo self, int plan)
        {
            const string key = "name";
            return self.GetPlan(plan).QueryString(key);
        }

        public static DData SetPlanName(this HeroSpiritInfo self, int plan, string value)
        {
            const string key = "name";
            return self.SetPlanData(plan, key, value);
        }
        
        /// <summary>
        /// 获得筛选规则顺序
        /// </summary>
        public static List<int> GetPlanOrder(this HeroSpiritInfo self, int plan)
        {
            const string key = "order";
            var result = self.GetPlan(plan).QueryIntList(key);
            // A missing or empty stored order falls back to the identity order over
            // AttrsFilterList; with three filters this yields [0, 1, 2].
            if (result == null || result.Count <= 0)
            {
                result = new();
                for (int i = 0; i < HeroSpiritConfigCategory.AttrsFilterList.Count; i++)
                    result.Add(i);
            }
            return result;
        }
        
        /// <summary>
        /// 设置筛选规则顺序
        /// </summary>
        public static DData SetPlanOrder(this HeroSpiritInfo self, int plan, List<int> value)
        {
            const string key = "order";
            var result = self.GetPlan(plan);
            // Null or empty input deletes the key, which makes GetPlanOrder fall back to the
            // default identity order.
            if (value == null || value.Count <= 0) result.Remove(key);
            else result.Set(key, value);
            self.PlanData = self.PlanData;
            return result;
        }
        
        /// <summary>
        /// 获得禁质是否开启
        /// </summary>
        public static bool GetPlanDisable(this HeroSpiritInfo self, int plan, int index)
        {
            const string key = "disable";
            var result = self.GetPlan(plan).QueryBooleanList(key);
            // A missing list or an index past its end reads as false, so filters count as enabled
            // unless explicitly flagged.
            return result != null && result.Count > index && result[index];
        }
        
        /// <summary>
        /// 设置禁质开启
        /// </summary>
        public static DData SetPlanDisable(this HeroSpiritInfo self, int plan, int index, bool value)
        {
            var key = "disable";
            var result = self.GetPlan(plan);
            // The list is padded with false up to index before writing; a stored [true, false]
            // with index 4 becomes [true, false, false, false, value].
            var disables = result.QueryBooleanList(key) ?? new();
            while(disables.Count <= index) disables.Add(false);
            disables[index] = value;
            result.Set(key, disables);
            self.PlanData = self.PlanData;
            return result;
        }
        
        /// <summary>
        /// 获得章节开启顺序
        /// </summary>
        public static List<int> GetPlanChapterOrder(this HeroSpiritInfo self, int plan)
        {
            const string key = "cptorder";
            var result = self.GetPlan(plan).QueryIntList(key);
            if (result == null || result.Count <= 0)
            {
                result = new();
                // With no stored order, chapters 0..MaxChapter-1 are used in order; with a shorter
                // stored list, the selection loop uses only the chapters it holds.
                for (int i = 0; i < HeroSpiritConfigCategory.Instance.MaxChapter; i++)
                    result.Add(i);
            }
            return result;
        }
        
        /// <summary>
        /// 设置章节开启顺序
        /// </summary>
        public static DData SetPlanChapterOrder(this HeroSpiritInfo self, int plan, List<int> value)
        {
            const string key = "cptorder";
            var result = self.GetPlan(plan);
            // As with the filter order, clearing the key restores the default chapter order
            // 0..MaxChapter-1.
            if (value == null || value.Count <= 0) result.Remove(key);
            else result.Set(key, value);
            self.PlanData = self.PlanData;
            return result;
        }
        
        /// <summary>
        /// 获得章节上限
        /// </summary>
        public static int GetPlanChapterUpper(this HeroSpiritInfo self, int plan, int index)
        {
            const string key = "cptupper";
            var result = self.GetPlan(plan).QueryIntList(key);
            if (result != null && result.Count > index)
                return result[index];
            // A chapter with no stored cap gets 0, which GetAvailableConfigs treats as no cap at
            // all.
            return 0;
        }
        
        /// <summary>
        /// 设置章节上限
        /// </summary>
        public static DData SetPlanChapterUpper(this HeroSpiritInfo self, int plan, List<int> values)
        {
            const string key = "cptupper";
            var result = self.GetPlan(plan);
            // Unlike the order setters, null or empty input is passed to Set as is rather than
            // removing the key; the list is indexed by chapter number, not by position in the
            // chapter order.
            result.Set(key, values);
            self.PlanData = self.PlanData;
            return result;
        }
        
        /// <summary>
        /// 获得章节开启
        /// </summary>
        public static bool GetPlanChapterDisable(this HeroSpiritInfo self, int plan, int index)
        {
            const string key = "cptdisable";
            var result = self.GetPlan(plan).QueryBooleanList(key);
            return result != null && result.Count > index && result[index];
        }
        
        /// <summary>
        /// 设置章节开启
        /// </summary>
        public static DData SetPlanChapterDisable(this HeroSpiritInfo self, int plan, List<bool> disables)
        {
            const string key = "cptdisable";
            var result = self.GetPlan(plan);
            result.Set(key, disables);
            self.PlanData = self.PlanData;
            return result;
        }

        /// <summary>
        /// 获得当前配置已经使用的道具
        /// </summary>
        public static DData GetPlanItems(this HeroSpiritInfo self, int plan)
        {
            const string key = "items";
            // When nothing has been recorded, DData.Empty is returned and nothing is attached to
            // the plan.
            return self.GetPlan(plan).QueryData(key) ?? DData.Empty;
        }

        /// <summary>
        /// 获得当前配置某道具的已使用数量
        /// </summary>
        public static int GetPlanItemUse(this HeroSpiritInfo self, int plan, int itemId)
        {
            const string key = "items";
            // Both a missing items node and a missing item entry yield 0.
            return self.GetPlan(plan).QueryData(key)?.QueryInt(itemId.ToString()) ?? 0;
        }
        
        /// <summary>
        /// 设置当前配置中使用了某道具的数量
        /// </summary>
        public static DData SetPlanItemUse(this HeroSpiritInfo self, int plan, int itemId, int num = 1)
        {
            const string key = "items";
            var result = self.GetPlan(plan);
            var items = result.QueryData(key);
            if (items == null)
            {
                items = new();
                result.SetData(key, items);
            }
            // Overwrites the recorded count instead of adding to it; AddPlanItemUse is the
            // accumulating variant.
            items.SetInt($"{itemId}", num);
            self.PlanData = self.PlanData;
            return result;
        }
        
        /// <summary>
        /// 设置当前配置中使用了某道具的数量
        /// </summary>
        public static void AddPlanItemUse(this HeroSpiritInfo self, int plan, int itemId, int num = 1)
        {
            const string key = "items";
            var result = self.GetPlan(plan);
            if (result == null)
            {
                result = new DData();
                self.PlanData.SetData($"{plan}", result);
            }
            var items = result.QueryData(key);
            if (items == null)
            {
                items = new();
                result.SetData(key, items);
            }
            var key2 = $"{itemId}";
            var origin = items.QueryInt(key2);
            // The running total is clamped at zero: an origin of 2 with num -5 stores 0, not -3.
            items.SetInt(key2, System.Math.Max(0, origin + num));
            self.PlanData = self.PlanData;
        }
        
        /// <summary>
        /// 清除当前配置中使用了材料的数量
        /// </summary>
        public static DData ClearPlanItemsUse(this HeroSpiritInfo self, int plan)
        {
            const string key = "items";
            var result = self.GetPlan(plan);
            if (result != null)
            {
                // Dropping the whole items node resets every item's usage for this plan to 0 in
                // one step.
                result.Remove(key);
                self.PlanData = self.PlanData;
            }
            return result;
        }
        
        /// <summary>
        /// 获得某道具当前可用数量
        /// </summary>
        public static int GetPlanItemRemain(this HeroSpiritInfo self, int plan, int itemId)
        {
            // 当前规划新增的消耗道具从已有的取
            if (plan == self.Plan) return self.Domain.GetItemNum(itemId);
            // For any plan other than the active one, availability is the pool total minus what
            // that plan has already committed.
            var using1 = self.GetPlanItemUse(plan, itemId);
            return self.GetPlanItemTotal(itemId) - using1;
        }
        
        /// <summary>
        /// 获得某道具可用总量
        /// </summary>
        public static int GetPlanItemTotal(this HeroSpiritInfo self, int itemId)
        {
            // The pool is current inventory plus what the active plan has consumed. Example:
            // inventory 5 and active-plan usage 3 give a total of 8; another plan that uses 4 then
            // has 4 remaining.
            return self.Domain.GetItemNum(itemId) + self.GetPlanItemUse(self.Plan, itemId);
        }

        /// <summary>
        /// 获得当前配置下符合筛选条件的可以升级的精怪ID
        /// </summary>
        public static List<int> GetAvailableConfigs(this HeroSpiritInfo self, int plan)
        {
            // The result is built in three stages: chapter rules, an ordered filter list, then
            // matching configs sorted by a packed 64-bit key.
            var order = self.GetPlanOrder(plan);
            
            // 筛选章节，开启并且未达到上限筛选
            var cptOrderList = self.GetPlanChapterOrder(plan);
            Dictionary<int, int> cptRule = new();
            // Only the first min(MaxChapter, list length) entries are read. cptRule is keyed by
            // the 1-based chapter (cpt + 1) so it can be compared with hscg.Chapter. A cap of 10
            // with an achievement of 10 excludes the chapter, while a cap of 0 always admits it.
            for (int i = 0, num = System.Math.Min(HeroSpiritConfigCategory.Instance.MaxChapter, cptOrderList.Count); i < num; i++)
            {
                var cpt = cptOrderList[i];
                // 章节开启过滤
                if (self.GetPlanChapterDisable(plan, cpt)) continue;
                var upper = self.GetPlanChapterUpper(plan, cpt);
                // 章节上限过滤
                if (upper <= 0 || self.Domain.HeroSpiritContainer.GetChapterAchieve(plan, cpt + 1) < upper) 
                    cptRule[cpt + 1] = upper;
            }
            
            // 以优先级为序构造可用过滤器列表
            var filters = new List<string>();
            // Order indices beyond AttrsFilterList are skipped, as are disabled filters, so
            // filters keeps the priority sequence of the enabled ones only.
            foreach (var index in order)
            {
                // 如果开启则加入
                if (HeroSpiritConfigCategory.AttrsFilterList.Count > index && !self.GetPlanDisable(plan, index))
                    filters.Add(HeroSpiritConfigCategory.AttrsFilterList[index]);
            }
            
            // 计算满足条件的配置升级ID
            var results = new List<int>();
            // 遍历所有精怪配置
            foreach (var config in HeroSpiritConfigCategory.Instance.GetAll())
            {
                // Configs are skipped if disabled, if they are skills, if their chapter was
                // filtered out, or if already active at or above the target star.
                if (config is not HeroSpiritConfig hscg) continue;
                // 过滤禁用和不满足章节限制
                if (hscg.Disable || hscg.IsSkill() || !cptRule.ContainsKey(hscg.Chapter)) continue;
                // 获取对应精怪的历史升级记录
                var ens = self.Domain.HeroSpiritContainer.GetEns(plan, hscg.Id);
                // 过滤已激活且星级已满足的情况
                if (ens != null && ens.IsActive && ens.Star >= hscg.Star) continue;
                // A config is added at most once, on the first filter it satisfies; if every
                // filter is disabled, no config can be added.
                foreach (string filter in filters)
                {
                    if (!hscg.IsSatisfyFilter(self.Domain.Player, plan, filter)) continue;
                    results.Add(hscg.Id);
                    break;
                }
            }

            var maxCount = filters.Count;
            // The key packs id into bits 0–19, one match flag per filter with earlier filters at
            // higher positions, and the chapter's rank in the chapter order at bits 50–53. Chapter
            // rank therefore outweighs filter matches, which outweigh id.
            results.SortQ(item =>
            {
                ulong ulr = 0;
                var cfg = HeroSpiritConfigCategory.Instance.Get(item);
                // id置于低20位
                ulr.SetSortValueBits(0, 20, item);
                // filter规则匹配数置于可用下一个20位
                for (int i = 0; i < filters.Count; i++)
                    ulr.SetSortValueBits(20 + maxCount - i, cfg.IsSatisfyFilter(self.Domain.Player, plan, filters[i]));
                // chapter的cpt序置于第50位起的4位
                var index = cptOrderList.IndexOf(cfg.Chapter - 1);
                // A chapter absent from the order gets 15, the largest 4-bit value, placing it
                // beyond every ranked chapter in that field.
                if (index < 0) index = 15;
                ulr.SetSortValueBits(50, 4, index);
                return ulr;
            });
            return results;
        }
    }
}
