/*
 * Indexes activity configs by loop type and answers per-loop lookups and sale-window queries.
 * OnInitialized walks every config in the base dict and files each one under its loop type, keyed
 * by No. For each loop it also records the largest No, the largest Id and the Id of the first
 * config met. The Activity overloads get the loop type from ActivityExtension.GetLoopsType, using
 * 0 for a null activity. RefreshSaleItems builds the sale groups that GetSaleItem and IsInSale
 * scan, and it must run first because m_SaleItems is assigned nowhere else.
 */
using System;
using System.Collections.Generic;
using ETModel;

namespace ETHotfix
{
    public abstract class ActivityConfigCategory : ACategory<ActivityConfig>
    {
        /// <summary>
        /// Loop type to (No to config); a lookup needs both keys.
        /// </summary>
        protected Dictionary<int, Dictionary<int, ActivityConfig>> m_LoopsDict;
        protected Dictionary<int, int> m_MaxNoDict;
        protected Dictionary<int, int> m_MaxIdDict;
        /// <summary>
        /// Id of whichever config the dict enumeration reached first for each loop type, so it
        /// follows that enumeration order rather than the smallest Id.
        /// </summary>
        protected Dictionary<int, int> m_FirstIdDict;

        /// <summary>
        /// 超值礼包
        /// </summary>
        protected List<SaleItem> m_SaleItems;

        /// <summary>
        /// Counts distinct loop types, not the highest loop value; loop types 0 and 5 give 2.
        /// </summary>
        public int MaxLoops { get { return m_LoopsDict.Count; } }

        protected override void OnInitialized()
        {
            base.OnInitialized();
            m_LoopsDict = new Dictionary<int, Dictionary<int, ActivityConfig>>();
            m_MaxNoDict = new Dictionary<int, int>();
            m_MaxIdDict = new Dictionary<int, int>();
            m_FirstIdDict = new Dictionary<int, int>();
            foreach (var value in dict)
            {
                int loopsType = value.Value.Loops;
                Dictionary<int, ActivityConfig> map;
                // The first config seen for a loop type seeds all three trackers, so the
                // comparisons below always have a starting value.
                if (!m_LoopsDict.TryGetValue(loopsType, out map))
                {
                    map = new Dictionary<int, ActivityConfig>();
                    m_LoopsDict.Add(loopsType, map);
                    m_MaxNoDict.Add(loopsType, value.Value.No);
                    m_MaxIdDict.Add(loopsType, value.Value.Id);
                    m_FirstIdDict.Add(loopsType, value.Value.Id);
                }
                // Dictionary.Add throws if two configs in the same loop type share a No.
                map.Add(value.Value.No, value.Value);
                if (value.Value.No > m_MaxNoDict[loopsType])
                {
                    m_MaxNoDict[loopsType] = value.Value.No;
                }
                if (value.Value.Id > m_MaxIdDict[loopsType])
                {
                    m_MaxIdDict[loopsType] = value.Value.Id;
                }
            }
        }

        /// <summary>
        /// Returns null when either the loop type or the No is absent.
        /// </summary>
        public ActivityConfig GetConfig(int no, int loopsType = 0)
        {
            if (m_LoopsDict.TryGetValue(loopsType, out var map))
            {
                if (map.TryGetValue(no, out var config))
                {
                    return config;
                }
            }
            return null;
        }

        public ActivityConfig GetConfig(Activity activity, int no)
        {
            return GetConfig(no, activity == null ? 0 : ActivityExtension.GetLoopsType(activity));
        }

        /// <summary>
        /// Turns the recorded first Id back into a config through the base Get.
        /// </summary>
        public ActivityConfig GetFirst(int loopsType = 0)
        {
            if (m_FirstIdDict.TryGetValue(loopsType, out var firstId))
            {
                return Get(firstId);
            }
            return null;
        }

        public ActivityConfig GetFirst(Activity activity)
        {
            return GetFirst(activity == null ? 0 : ActivityExtension.GetLoopsType(activity));
        }

        /// <summary>
        /// Returns 0 for an unknown loop type.
        /// </summary>
        public int GetMaxNo(int loopsType = 0)
        {
            if (m_MaxNoDict.TryGetValue(loopsType, out var maxNo))
            {
                return maxNo;
            }
            return 0;
        }

        public int GetMaxNo(Activity activity)
        {
            return GetMaxNo(activity == null ? 0 : ActivityExtension.GetLoopsType(activity));
        }

        private int GetMaxId(int loopsType = 0)
        {
            if (m_MaxIdDict.TryGetValue(loopsType, out var maxNo))
            {
                return maxNo;
            }
            return 0;
        }

        private int GetMaxId(Activity activity)
        {
            return GetMaxId(activity == null ? 0 : ActivityExtension.GetLoopsType(activity));
        }

        /// <summary>
        /// For an unknown loop type GetMaxId yields 0, so Get receives Id 0.
        /// </summary>
        public ActivityConfig GetMax(int loopsType)
        {
            int maxId = GetMaxId(loopsType);
            return Get(maxId);
        }

        public ActivityConfig GetMax(Activity activity)
        {
            int maxId = GetMaxId(activity);
            return Get(maxId);
        }

        /// <summary>
        /// Clears the caller's list, then adds the loop's enabled configs that the owning role has
        /// unlocked and whose No is not in except. For example, Nos 1, 2 and 3 with 2 disabled and
        /// except {3} leave only No 1.
        /// </summary>
        public void GetConfigs(Activity activity, List<ActivityConfig> list, HashSet<int> except = null)
        {
            list.Clear();
            var loopsType = activity == null ? 0 : ActivityExtension.GetLoopsType(activity);
            if (m_LoopsDict.TryGetValue(loopsType, out var map))
            {
                // A null activity has no owning role, so no unlock filter applies.
                Role role = activity == null ? null : ((IRoleEntity)activity).Domain;
                foreach (var pair in map)
                {
                    if (pair.Value.Disabled)
                    {
                        continue;
                    }
                    if (role == null || pair.Value.IsUnlock(role))
                    {
                        if (except != null)
                        {
                            if (except.Contains(pair.Key))
                            {
                                continue;
                            }
                        }
                        list.Add(pair.Value);
                    }
                }
            }
        }

        /// <summary>
        /// Same filtering as the set overload, but excludes a single No; passing a No that no
        /// config uses excludes nothing.
        /// </summary>
        public void GetConfigs(Activity activity, List<ActivityConfig> list, int except)
        {
            list.Clear();
            var loopsType = activity == null ? 0 : ActivityExtension.GetLoopsType(activity);
            if (m_LoopsDict.TryGetValue(loopsType, out var map))
            {
                Role role = activity == null ? null : ((IRoleEntity)activity).Domain;
                foreach (var pair in map)
                {
                    if (pair.Value.Disabled)
                    {
                        continue;
                    }
                    if (role == null || pair.Value.IsUnlock(role))
                    {
                        if (except == pair.Key)
                        {
                            continue;
                        }
                        list.Add(pair.Value);
                    }
                }
            }
        }

        /// <summary>
        /// 战令活动配置
        /// </summary>
        public Dictionary<int, ActivityConfig> GetConfigs(int loopsType = 0)
        {
            // Returns the stored dictionary itself, so changes the caller makes to it alter this
            // index.
            if (m_LoopsDict.TryGetValue(loopsType, out var map))
            {
                return map;
            }
            return null;
        }

        public Dictionary<int, ActivityConfig> GetConfigs(Activity activity)
        {
            return GetConfigs(activity == null ? 0 : ActivityExtension.GetLoopsType(activity));
        }

        /// <summary>
        /// Groups configs with SaleEnd &gt; 0 into sale windows. Each config joins the first
        /// existing group whose range overlaps its own, ends included, and widens that group.
        /// Otherwise it starts a new group. With group [10,20], config [15,30] makes it [10,30],
        /// while [40,50] starts a new group.
        /// </summary>
        protected void RefreshSaleItems()
        {
            m_SaleItems = new List<SaleItem>();
            foreach (ActivityConfig config in dict.Values)
            {
                if (config.SaleEnd > 0)
                {
                    bool flag = false;
                    foreach (SaleItem item in m_SaleItems)
                    {
                        // Two ranges overlap when each one begins no later than the other ends, so
                        // ranges that only touch, such as [10,20] and [20,25], still merge.
                        if (config.SaleBegin <= item.EndTime && config.SaleEnd >= item.BeginTime)
                        {
                            flag = true;
                            item.BeginTime = Math.Min(item.BeginTime, config.SaleBegin);
                            item.EndTime = Math.Max(item.EndTime, config.SaleEnd);                          
                            item.Datas.Add(config);
                            break;
                        }
                    }
                    if (!flag)
                    {
                        var item = new SaleItem { BeginTime = config.SaleBegin, EndTime = config.SaleEnd };
                        item.Datas.Add(config);
                        m_SaleItems.Add(item);
                    }
                }
            }
            // Sorts the groups by BeginTime, earliest first; GetSaleItem's early exit depends on
            // this order.
            SortHelper.SortQ(m_SaleItems, (lhs, rhs) => lhs.BeginTime - rhs.BeginTime, true);
        }

        /// <summary>
        /// 获得特定时间 超值礼包信息
        /// </summary>
        /// <param name="time"></param>
        public SaleItem GetSaleItem(long time = -1L)
        {
            // A negative time stands for the current game time.
            if (time < 0) time = DateMgr.Game.Now;
            foreach (var item in m_SaleItems)
            {
                // The groups are sorted by start, so once a group starts after time, no later
                // group can contain it.
                if (time < item.BeginTime)
                {
                    break;
                }
                // The end is exclusive here: a group [10,20] matches time 19 but not time 20.
                if (item.EndTime > time)
                {
                    return item;
                }
            }
            return null;
        }

        /// <summary>
        /// 是否在活动期间(任意超值礼包)
        /// </summary>
        /// <param name="time"></param>
        public bool IsInSale(Role role, long time = -1L)
        {
            // True when some config in the group active at that time is within its own sale, is
            // unlocked for the role at that time, and its first bonus unit is not yet owned by the
            // role. Returns false when no group is active.
            if (time < 0) time = DateMgr.Game.Now;
            var item = GetSaleItem(time);
            if (item != null)
            {
                foreach (var config in item.Datas)
                {
                    if (config.IsInSale(time) && config.IsUnlock(role, time) && !role.HasUnit(config.GetFirstBonus().ClassId))
                    {
                        return true;
                    }
                }
            }
            return false;
        }
    }
}
