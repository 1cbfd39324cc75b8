/*
 * Builds a list of attributes to show for each unit type, with their sort values, once the
 * display-attribute table has loaded. OnInitialized walks every UnitShowAttrConfig row and adds
 * the row's attribute to each unit type it names, expanding Hero and Part into several concrete
 * types. It then sorts each list by the row's Sort value. GetUnitAttr serves those lists, and
 * EndInit publishes the category as Instance.
 */
using ETModel;
using System;
using System.Collections.Generic;

namespace ETHotfix
{
    /// <summary>
    /// Pairs an attribute with its display sort value. A new one is created for each unit type a
    /// row applies to, so no two lists share an instance.
    /// </summary>
    public class UAttrInfo
    {
        public UnitAttribute UnitAttribute;     
        public int Sort;        //排序

        public static UAttrInfo Create(UnitAttribute unitAttribute, int sort)
        {
            return new UAttrInfo() { UnitAttribute = unitAttribute , Sort = sort};
        }
    }


    [ConfigAttribute((int)OptionType.DATA_NOTE)]
    public class UnitShowAttrConfigCategory : ETModel.ACategory<UnitShowAttrConfig>
    {
        /// <summary>
        /// OnInitialized fills this with exactly six keys: Castle, Guard, Charger, Army, Armor and
        /// Turret. Hero and Part are never keys.
        /// </summary>
        private Dictionary<UnitType, List<UAttrInfo>> m_UnitAttrs; //每个单元类型显示属性及属性排序

        public static UnitShowAttrConfigCategory Instance;
        protected override void OnInitialized()
        {
            base.OnInitialized();

            m_UnitAttrs = new Dictionary<UnitType, List<UAttrInfo>>()
            {
                {UnitType.Castle, new List<UAttrInfo>() },
                {UnitType.Guard, new List<UAttrInfo>() },
                {UnitType.Charger, new List<UAttrInfo>() },
                {UnitType.Army, new List<UAttrInfo>() },
                {UnitType.Armor, new List<UAttrInfo>() },
                {UnitType.Turret, new List<UAttrInfo>() },
            };

            dict.Foreach((key) => {
                UnitShowAttrConfig c = dict[key];

                // A row with a null or empty UnitTypes array adds nothing to any list.
                if(c.UnitTypes == null || c.UnitTypes.Length == 0)
                {
                    return;
                }

                foreach (int t in c.UnitTypes)
                {
                    UnitType unitType = (UnitType)t;

                    switch (unitType)
                    {
                        // Hero expands to both Guard and Charger, so a row that lists Hero shows
                        // its attribute on both types.
                        case UnitType.Hero:
                            {
                                m_UnitAttrs[UnitType.Guard].Add(UAttrInfo.Create(c.Attr, c.Sort));
                                m_UnitAttrs[UnitType.Charger].Add(UAttrInfo.Create(c.Attr, c.Sort));
                                break;
                            }
                        // Part expands to Army, Armor and Turret.
                        case UnitType.Part:
                            {
                                m_UnitAttrs[UnitType.Army].Add(UAttrInfo.Create(c.Attr, c.Sort));
                                m_UnitAttrs[UnitType.Armor].Add(UAttrInfo.Create(c.Attr, c.Sort));
                                m_UnitAttrs[UnitType.Turret].Add(UAttrInfo.Create(c.Attr, c.Sort));
                                break;
                            }
                        // Any other type is used directly as a key, so it has to be one of the six
                        // keys created above.
                        default:
                            {
                                m_UnitAttrs[unitType].Add(UAttrInfo.Create(c.Attr, c.Sort));
                                break;
                            }
                    }
                }
            });

            // Each list is sorted once, here, after every row has been added, using the score from
            // GetSortScore.
            foreach(var kv in m_UnitAttrs)
            {
                kv.Value.SortQ(GetSortScore, true);
            }
        }

        /// <summary>
        /// Starts from zero and writes only data.Sort into it through SetSortValueBits with 0 and
        /// 20. The order therefore depends on Sort alone, and rows with equal Sort get equal
        /// scores.
        /// </summary>
        private ulong GetSortScore(UAttrInfo data)
        {
            ulong score = 0;
            SortHelper.SetSortValueBits(ref score, 0, 20, data.Sort);
            return score;
        }

        /// <summary>
        /// Returns the stored list itself, not a copy, so changes made by the caller alter the
        /// cached data. Hero, Part or any other type without a key gives null.
        /// </summary>
        public List<UAttrInfo> GetUnitAttr(UnitType unitType)
        {
            List<UAttrInfo> info = null;
            bool isContain = m_UnitAttrs.TryGetValue(unitType, out info);

            if (isContain)
            {
                return info;
            }

            return null;
        }

        public override System.Type ConfigType { get { return typeof(UnitShowAttrConfig); } }
        public override string ConfigFile { get { return "UnitShowAttrConfig"; } }

        public override void EndInit()
        {
            base.EndInit();
            // Instance is assigned only after the base EndInit has finished.
            Instance = this;
        }
    }

}
