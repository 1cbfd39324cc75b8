/*
 * Fish configs are loaded and grouped by quality when the category initializes, and the category
 * publishes itself as a static Instance at EndInit. GetRandomFish picks a fish id from a farm's
 * entries in FishFarmConfigCategory. Each FishConfig reads its columns lazily on first property
 * access and derives its size, price, bonuses and per-level attributes from quality-related
 * categories.
 */
using ETModel;
using System.Collections.Generic;

namespace ETHotfix
{
    [ConfigAttribute(-1073741568)]
    public class FishConfigCategory : ACategory<FishConfig>
    {
        /// <summary>
        /// Quality to configs; filled in OnInitialized after the base has loaded dict.
        /// </summary>
        private Dictionary<int, List<FishConfig>> m_Configs;
        public static FishConfigCategory Instance;

        protected override void OnInitialized()
        {
            base.OnInitialized();
            m_Configs = new Dictionary<int, List<FishConfig>>();
            // Reading config.Quality runs FishConfig.Initialize, so every entry's columns are
            // parsed during this pass.
            dict.Foreach((k, v) => {
                var config = v;
                if (!m_Configs.ContainsKey(config.Quality))
                    m_Configs[config.Quality] = new List<FishConfig>();
                m_Configs[config.Quality].Add(config);
            });
        }

        public List<FishConfig> GetConfig(int quality)
        {
            if (m_Configs.TryGetValue(quality, out var configs))
                return configs;
            // Callers get null, not an empty list, for a quality with no fish.
            return null;
        }

        /// <summary>
        /// Keeps the fish ids of farm entries whose quality matches; an id listed twice is twice as
        /// likely to be picked, and with no match the list is empty and indexing it throws.
        /// </summary>
        public int GetRandomFish(int farm,int quality)
        {
            var group = FishFarmConfigCategory.Instance.GetGroup(farm);
            List<int> list = new List<int>();
            foreach (var config in group.Configs)
            {
                FishFarmConfig fishFarmConfig = config as FishFarmConfig;
                if (fishFarmConfig.GetQuality() == quality)
                    list.Add(fishFarmConfig.Fish);
            }
            return list[RandomX.I.Next(list.Count)];
        }

        public override System.Type ConfigType => typeof(FishConfig);
        public override string ConfigFile => "Fish/FishConfig";

        /// <summary>
        /// Instance is assigned only after the base EndInit has finished.
        /// </summary>
        public override void EndInit()
        {
            base.EndInit();
            Instance = this;
        }
    }

    public class FishConfig : IConfig
    {
        protected int m_GrowGroup;
        protected int m_Quality;
        protected int m_MinSize;
        protected int m_MaxSize;
        protected int m_MinPrice;
        protected int m_MaxPrice;

        public FishConfig()
        {
            m_HasBonus = false;
        }

        public int GetBonusDiamond()
        {
            return FishQualityConfigCategory.Instance.Get(Quality).Diamond;
        }

        public (int id, int num) GetExtBonus()
        {
            var config = FishQualityConfigCategory.Instance.Get(Quality);
            return (config.BonusItem, config.BonusNum);
        }

        public int GetFishSize()
        {
            // Draws a price and maps it linearly onto the size range with integer division; with
            // price 10 to 20, size 100 to 200 and a draw of 15: 5 * 100 / 10 + 100 = 150. This
            // draw is separate from GetFishPrice's.
            return (RandomX.I.Next(MinPrice, MaxPrice+1) - MinPrice) * (MaxSize - MinSize) / (MaxPrice - MinPrice) + MinSize;
        }

        public int GetFishPrice()
        {
            return RandomX.I.Next(MinPrice, MaxPrice + 1);
        }

        public int GetMaxLevel()
        {
            // Above orange quality each fish has its own attribute group keyed by its id;
            // otherwise GrowGroup when positive, else the group is shared by quality.
            return FishQualityAttrConfigCategory.Instance.GetGroup(this.Quality.IsQualityGreater(ETHotfix.Quality.Orange) ? Id : GrowGroup > 0 ? m_GrowGroup : Quality).Count;
        }

        /// <summary>
        /// Level is 1-based: in a group of 5, level 5 reads Configs[4] and level 6 returns null.
        /// </summary>
        public FishQualityAttrConfig GetAttrConfig(int level)
        {
            var group = FishQualityAttrConfigCategory.Instance.GetGroup(this.Quality.IsQualityGreater(ETHotfix.Quality.Orange)?Id:GrowGroup>0? m_GrowGroup :Quality);
            if(level > group.Count)
            {
                return null;
            }
            return group.Configs[level - 1] as FishQualityAttrConfig;
        }

        public Dictionary<string, Fix64> GetAttrDic(int level)
        {
            // An out-of-range level gives an empty dictionary rather than null.
            var attrconfig = GetAttrConfig(level);
            if (attrconfig == null)
            {
                return new Dictionary<string, Fix64>();
            }
            return EquipHelper.BuildMulti(attrconfig, "Attr", "AttrValue");
        }

        public int GrowGroup
        {
            get { Initialize(); return m_GrowGroup; }
            protected set { m_GrowGroup = value; }
        }

        public int Quality
        {
            get { Initialize(); return m_Quality; }
            protected set { m_Quality = value; }
        }

        public int MinSize
        {
            get { Initialize(); return m_MinSize; }
            protected set { m_MinSize = value; }
        }

        public int MaxSize
        {
            get { Initialize(); return m_MaxSize; }
            protected set { m_MaxSize = value; }
        }

        public int MinPrice
        {
            get { Initialize(); return m_MinPrice; }
            protected set { m_MinPrice = value; }
        }

        public int MaxPrice
        {
            get { Initialize(); return m_MaxPrice; }
            protected set { m_MaxPrice = value; }
        }

        /// <summary>
        /// Parses the row once; a repeat call returns false. The property setters write the fields
        /// directly, so assigning through them does not call Initialize again.
        /// </summary>
        public override bool Initialize()
        {
            if (m_Initialized)
            {
                return false;
            }
            GrowGroup = QueryInt("GrowGroup");
            Quality = QueryInt("Quality");
            MinSize = QueryInt("MinSize");
            MaxSize = QueryInt("MaxSize");
            MinPrice = QueryInt("MinPrice");
            MaxPrice = QueryInt("MaxPrice");
            return base.Initialize();
        }
    }
}
