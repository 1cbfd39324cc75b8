/*
 * Loads the dress rows and, once at startup, builds two lookups: a per-unit list keyed by UnitID
 * and a map keyed by SaveKey, while tracking the largest SaveKey. Query methods search a unit's
 * list by Index or by the Id string, or resolve a dress Id string for a unit. The shop list is
 * filtered by price, by ItemOpenConfigCategory availability and by race, then sorted by Quality
 * and UiSort. EndInit publishes the category through the static Instance.
 */
using System.Collections.Generic;
using ETModel;

namespace ETHotfix
{
    [Config(-1073741568)]
    public class UnitDressConfigCategory : ACategory<UnitDressConfig>
    {
        /// <summary>
        /// 外观数据
        /// Key对应的是单位ID
        /// </summary>
        Dictionary<int, List<UnitDressConfig>> m_Dictionary;
        /// <summary>
        /// Keyed by SaveKey. When two rows share one, an error is logged and the row visited later
        /// replaces the earlier, so GetConfig and GetShopConfig see only one of them.
        /// </summary>
        Dictionary<int, UnitDressConfig> m_Configs;
        /// <summary>
        /// Starts at 0 and only grows, so it stays 0 when no row has a positive SaveKey.
        /// </summary>
        private int m_MaxSaveKey;
        public static UnitDressConfigCategory Instance;
        protected override void OnInitialized()
        {
            base.OnInitialized();
            m_Dictionary = new Dictionary<int, List<UnitDressConfig>>();
            m_Configs = new Dictionary<int, UnitDressConfig>();
            // Reading UnitID and SaveKey here triggers each row's Initialize, so every row is
            // loaded by the end of this pass.
            dict.Foreach((key, value) =>
            {
                if (!m_Dictionary.ContainsKey(value.UnitID))
                {
                    m_Dictionary.Add(value.UnitID, new List<UnitDressConfig>());
                }

                m_Dictionary[value.UnitID].Add(value);
                if (value.SaveKey > m_MaxSaveKey)
                {
                    m_MaxSaveKey = value.SaveKey;
                }
                if (m_Configs.ContainsKey(value.SaveKey))
                {
                    Log.Error("皮肤配置表存在相同的key请检查");
                }
                m_Configs[value.SaveKey] = value;
            });
        }

        /// <summary>
        /// 获取单位拥有的皮肤列表
        /// </summary>
        /// <param name="unitid">单位ID</param>
        /// <returns>外观数据列表</returns>
        public List<UnitDressConfig> GetUnitDress(int unitid)
        {
            // Returns the category's own list, not a copy, so adding or removing items changes the
            // shared lookup. A unit with no rows gives null rather than an empty list.
            if (m_Dictionary.ContainsKey(unitid))
            {
                return m_Dictionary[unitid];
            }
            return null;
        }

        /// <summary>
        /// 根据单位获取唯一个
        /// </summary>
        public UnitDressConfig GetUnitDress(int unitid, int index)
        {
            if (m_Dictionary.ContainsKey(unitid))
            {
                // Linear scan that returns the first row whose Index matches, or null when none
                // does.
                foreach (var config in m_Dictionary[unitid])
                {
                    if (config.Index == index)
                    {
                        return config;
                    }
                }
            }
            return null;
        }

        public UnitDressConfig GetUnitDress(int unitid,string model)
        {
            if (m_Dictionary.ContainsKey(unitid))
            {
                foreach (var config in m_Dictionary[unitid])
                {
                    // Compares the row's Id in string form, so model "1001" finds the row whose Id
                    // prints as 1001.
                    if (config.Id.ToString()==model)
                    {
                        return config;
                    }
                }
            }
            return null;
        }

        public string GetDressModel(int unitid, int index, string oldDress)
        {
            // Index 0 keeps the current model without any lookup. Any other index resolves to that
            // dress's Id string, falling back to oldDress when the unit has no dress with that
            // Index.
            if (index==0)
            {
                return oldDress;
            }
            return GetUnitDress(unitid, index)?.Id.ToString()??oldDress;
        }

        public bool IsHaveDress(int unitid)
        {
            if (m_Dictionary.ContainsKey(unitid))
            {
                int count = 0;
                foreach (var config in m_Dictionary[unitid])
                {
                    // The unit counts as having a dress when at least one of its rows is enabled
                    // in ItemOpenConfigCategory. A unit absent from m_Dictionary gives false.
                    if (ItemOpenConfigCategory.Instance.IsEnable(config.Id))
                    {
                        count+= 1;
                    }
                }

                return count>0;
            }
            return false;
        }


        public Dictionary<int, List<UnitDressConfig>> GetDressDic()
        {
            return m_Dictionary;
        }


        public int GetMaxSaveKey() {
            return m_MaxSaveKey;
        }


        /// <summary>
        /// The argument is a SaveKey, not an Index or an Id, because the lookup goes through
        /// m_Configs.
        /// </summary>
        public UnitDressConfig GetConfig(int index) {
            if (m_Configs.ContainsKey(index)) {
                return m_Configs[index];
            }
            return null;
        }

        /// <summary>
        /// 获得目前可以购买的皮肤
        /// </summary>
        public List<UnitDressConfig> GetShopConfig(int race) {
            List<UnitDressConfig> list = new List<UnitDressConfig>();
            foreach (var config in m_Configs.Values) {
                // Only rows with a positive Price that are enabled qualify. A race of 0 accepts
                // every row; any other race must equal the row's Race.
                if (config.Price>0&& ItemOpenConfigCategory.Instance.IsEnable(config.Id)) {
                    if (race==0) {
                        list.Add(config);
                    }
                    else {
                        if (config.Race==race) {
                            list.Add(config);
                        }
                    }
                }
            }
            // The new list is sorted in place by a ulong key that SortHelper builds from each
            // row's Quality and UiSort.
            SortHelper.SortQ(list, (c) => {
                ulong sortValue = 0;
                SortHelper.SetSortValueBits(ref sortValue, 0, 20, c.Quality, true);
                SortHelper.SetSortValueBits(ref sortValue, 20, 31, c.UiSort, false);
                return sortValue;
            }, true);
            return list;
        }

        public override System.Type ConfigType
        {
            get
            {
                return typeof(UnitDressConfig);
            }
        }
        public override string ConfigFile
        {
            get
            {
                return "Unit/UnitDressConfig";
            }
        }

        public override void EndInit()
        {
            base.EndInit();
            // Instance is assigned only after base.EndInit, so it stays null until loading has
            // finished.
            Instance = this;
        }
    }
}
