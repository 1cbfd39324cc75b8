// ReSharper disable ConvertToNullCoalescingCompoundAssignment
using System;
using System.Collections.Generic;
using ETModel;

namespace ETHotfix
{
    /// <summary>
    /// Indexes enabled collections by quality, by the attribute names of their base and fixed
    /// attributes, and by requirement condition. Every attribute id is resolved through
    /// CollectionAttrConfigCategory.Instance, so that category must already be initialized when
    /// OnInitialized runs here.
    /// </summary>
    [Config(-1073741568)]
    public class CollectionConfigCategory:ACategory<CollectionConfig>
    {
        #region 单例模式
        public static CollectionConfigCategory Instance;

        public override void EndInit()
        {
            base.EndInit();
            Instance = this;
        }
        #endregion

        /// <summary>
        /// Number of enabled collections per quality. It always equals the length of the same
        /// quality's list in m_QualityCollections, since both are updated together.
        /// </summary>
        private Dictionary<int, int> m_Count;
        /// <summary>
        /// Collection ids keyed by attribute name from both BaseAttr and FixedAttr. Entries are not
        /// deduplicated, so a collection with two attributes of the same name appears twice.
        /// </summary>
        private Dictionary<string, List<int>> m_Tiggers;
        /// <summary>
        /// Collection ids keyed by the Cond string of fixed Condition attributes, with each id at
        /// most once per key.
        /// </summary>
        private Dictionary<string, List<int>> m_RTiggers;
        private Dictionary<int, List<int>> m_QualityCollections;
        /// <summary>
        /// For each GlobalAttrRequire value, the set of collection ids whose fixed attributes carry
        /// that condition, stored as id keys mapped to true.
        /// </summary>
        private Dictionary<int, Dictionary<int, bool>> m_AttrCollections;
        protected override void OnInitialized()
        {
            base.OnInitialized();
            m_Count = new Dictionary<int, int>();
            m_Tiggers = new Dictionary<string, List<int>>();
            m_RTiggers = new Dictionary<string, List<int>>();
            m_QualityCollections = new Dictionary<int, List<int>>();
            m_AttrCollections = new Dictionary<int, Dictionary<int, bool>>();
            dict.Foreach
            (
                (key, value) =>
                {
                    CollectionConfig config = value;
                    // Disabled rows are left out of every lookup, so counts and lists cover
                    // enabled collections only.
                    if (config.Disable)
                    {
                        return;
                    }
                    if (!m_Count.ContainsKey(config.Quality))
                    {
                        m_Count[config.Quality] = 0;
                    }
                    m_Count[config.Quality]++;
                    if (!m_QualityCollections.ContainsKey(config.Quality))
                    {
                        m_QualityCollections.Add(config.Quality, new List<int>());
                    }
                    m_QualityCollections[config.Quality].Add(config.Id);
                    RefreshDData(config.FixedAttr, config.Id);
                    for (var i = 0; i < config.BaseAttr.Length; i++)
                    {
                        var id = config.BaseAttr[i];
                        BaseAttrConfig collectionConfig = (BaseAttrConfig)CollectionAttrConfigCategory.Instance.Get(id);
                        if (!m_Tiggers.ContainsKey(collectionConfig.Attr))
                        {
                            m_Tiggers.Add(collectionConfig.Attr, new List<int>());
                        }
                        m_Tiggers[collectionConfig.Attr].Add(config.Id);
                    }
                    for (var i = 0; i < config.FixedAttr.Length; i++)
                    {
                        var id = config.FixedAttr[i];
                        CollectionAttrConfig collectionConfig = (CollectionAttrConfig)CollectionAttrConfigCategory.Instance.Get(id);
                        if (!m_Tiggers.ContainsKey(collectionConfig.Attr))
                        {
                            m_Tiggers.Add(collectionConfig.Attr, new List<int>());
                        }
                        m_Tiggers[collectionConfig.Attr].Add(config.Id);
                        if (collectionConfig.Type == ArtifactAttrType.Condition)
                        {
                            if (!m_RTiggers.ContainsKey(collectionConfig.Cond))
                            {
                                m_RTiggers.Add(collectionConfig.Cond, new List<int>());
                            }

                            // List.Contains keeps the id unique even when several fixed attributes
                            // share one condition.
                            if (!m_RTiggers[collectionConfig.Cond].Contains(config.Id))
                            {
                                m_RTiggers[collectionConfig.Cond].Add(config.Id);
                            }
                        }
                    }
                }
            );
        }

        /// <summary>
        /// Parses the Cond of each fixed Condition attribute as a GlobalAttrRequire name and
        /// records id under that value. Enum.Parse throws ArgumentException when Cond is not a
        /// defined name, which stops initialization. A null or empty array adds nothing.
        /// </summary>
        private void RefreshDData(int[] datas, int id)
        {
            if (datas == null || datas.Length == 0)
            {
                return;
            }
            for (var i = 0; i < datas.Length; i++)
            {
                CollectionAttrConfig collectionConfig = (CollectionAttrConfig)CollectionAttrConfigCategory.Instance.Get(datas[i]);
                if (collectionConfig.Type == ArtifactAttrType.Condition)
                {
                    int key = (int)Enum.Parse(typeof(GlobalAttrRequire), collectionConfig.Cond);
                    if (!m_AttrCollections.ContainsKey(key))
                    {
                        m_AttrCollections.Add(key, new Dictionary<int, bool>());
                    }
                    m_AttrCollections[key][id] = true;
                }
            }
        }

        /// <summary>
        /// Returns the stored inner dictionary itself, or null for a value with no collections.
        /// </summary>
        public Dictionary<int, bool> GetAttrCollections(int gaRequire)
        {
            if (m_AttrCollections.ContainsKey(gaRequire))
            {
                return m_AttrCollections[gaRequire];
            }
            return null;
        }
        public int GetCount(int quality) => m_Count.ContainsKey(quality) ? m_Count[quality] : 0;
        /// <summary>
        /// Counts the collections of a quality that are available at the current pool step. Limit
        /// collections count only once currStep reaches their pool step. For example, if GetStep
        /// returns 1, currStep is 2, so a Limit collection at pool step 3 is skipped and one at
        /// step 2 is counted. An unknown quality gives 0.
        /// </summary>
        public int GetCountCheckLimit(int quality, Player player)
        {
            if(m_Count.ContainsKey(quality))
            {
                int currStep = RemnantPoolConfigCategory.Instance.GetStep(player.Daily.ServerDay, DateMgr.Game.Now) + 1;
                if (m_QualityCollections.ContainsKey(quality))
                {
                    int num = 0;
                    foreach (int id in m_QualityCollections[quality])
                    {
                        var config = Get(id);
                        if (config.Type == CollectType.Limit)
                        {
                            int limitStep = RemnantPoolConfigCategory.Instance.GetCollectionInPool(id);
                            if (currStep < limitStep)
                            {
                                continue;
                            }
                        }
                        num++;
                    }
                    return num;
                }
            }
            return 0;
        }
        /// <summary>
        /// For Special, returns the stored list itself. Any other type builds a new list without
        /// Special collections, so both Common and Limit keep Limit entries. Returns null for an
        /// unknown quality.
        /// </summary>
        public List<int> GetQualityCollections(int quality, CollectType collectType = CollectType.Common) 
        {
            if (m_QualityCollections.ContainsKey(quality))
            {
                if (collectType == CollectType.Special)
                { 
                    return m_QualityCollections[quality];
                }
                List<int> collections = new List<int>();
                foreach (var id in m_QualityCollections[quality])
                {
                    var config = Get(id);
                    if (config.Type == CollectType.Special)
                    {
                        // 特色奇物 不可合成仅进行展示
                        continue;
                    }
                    collections.Add(id);
                }
                return collections;
            }
            return null;
        }
        
        /// <summary>
        /// Both trigger lookups return the stored list, or null for an unknown key.
        /// </summary>
        public List<int> GetTriggerCollections(string tip) => m_Tiggers.ContainsKey(tip) ? m_Tiggers[tip] : null;

        public List<int> GetRTriggerCollections(string tip) => m_RTiggers.ContainsKey(tip) ? m_RTiggers[tip] : null;

        /// <summary>
        /// Runs each row's own Validate over every row in dict, including disabled ones.
        /// </summary>
        public override void Validate()
        {
            foreach (var value in dict.Values)
            {
                value.Validate();
            }
        }

        #region IConfigContainer
        public override Type ConfigType => typeof(CollectionConfig);
        public override string ConfigFile => "Collection/CollectionConfig";
        #endregion
    }
}
