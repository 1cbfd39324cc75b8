/*
 * Groups wish-draw prop rows by group and then by pool number, keeping each pool as a list and
 * stamping each row with its position in that list. GetPool chooses one pool for a draw and falls
 * back to group 0 when the requested group is missing. It then picks by the hero's unit race when
 * heroId is a unit, or by the draw count when heroId has a Shapes or Throne config. Rows load
 * their columns lazily on first property access, and Instance is set in EndInit.
 */
using System;
using System.Collections.Generic;
using ETModel;

namespace ETHotfix
{
    /// <summary>
    /// 许愿池抽道具目录
    /// </summary>
    [Config(-1073741568)]
    public class WishDrawPropConfigCategory: ACategory<WishDrawPropConfig>
    {
        /// <summary>
        /// Maps group id to pool number to the rows of that pool, in the order dict.Values produced
        /// them.
        /// </summary>
        private Dictionary<int, Dictionary<int, List<WishDrawPropConfig>>> m_Groups;

        public static WishDrawPropConfigCategory Instance;

        protected override void OnInitialized()
        {
            base.OnInitialized();
            m_Groups = new();
            foreach (WishDrawPropConfig value in dict.Values)
            {
                if (!m_Groups.TryGetValue(value.Group, out Dictionary<int, List<WishDrawPropConfig>> group))
                {
                    group = new();
                    m_Groups.Add(value.Group, group);
                }
                if (!group.TryGetValue(value.Pool, out List<WishDrawPropConfig> pool))
                {
                    pool = new();
                    group.Add(value.Pool, pool);
                }
                // Index is the row's position within its pool, so the first row added to a pool
                // gets 0 and the next gets 1. It is derived here, not read from the file.
                value.Index = pool.Count;
                pool.Add(value);
            }
        }

        /// <summary>
        /// Returns the shared pool list or null. times matters only for Shapes and Throne heroes,
        /// where it selects the pool with the largest key not above it.
        /// </summary>
        public List<WishDrawPropConfig> GetPool(int group, int heroId, int times = 0)
        {
            if (!m_Groups.TryGetValue(group, out Dictionary<int, List<WishDrawPropConfig>> pools))
            {
                // group is reassigned to 0 as the fallback; if group 0 is missing too, the method
                // returns null.
                group = 0;
                if (!m_Groups.TryGetValue(group, out pools))
                {
                    return null;
                }
            }

            UnitConfig unit = UnitConfigCategory.Instance.Get(heroId);
            if (unit != null)
            {
                // Darkin and Demigod units use pool 1 and every other race uses pool 0. When that
                // pool key is absent, the method goes on to the Shapes and Throne checks instead
                // of returning.
                int p = unit.UnitRace is UnitRace.Darkin or UnitRace.Demigod ? 1 : 0;
                if (pools.TryGetValue(p, out List<WishDrawPropConfig> result))
                {
                    return result;
                }
            }

            if (ShapesConfigCategory.Instance.GetConfig(heroId) != null)
            {
                int id = 0;
                // Assumes pool keys enumerate in ascending order: it keeps the last key not above
                // times and stops at the first larger one. With keys 0, 10 and 30, times 15 picks
                // 10 and times 5 picks 0.
                foreach (var key in pools.Keys)
                {
                    if (key > times)
                    {
                        break;
                    }

                    id = key;
                }

                // If no key was at or below times, id stays 0, and the indexer throws
                // KeyNotFoundException when the group has no pool 0.
                return pools[id];
            }

            // This branch applies the same selection by draw count as the Shapes branch, for ids
            // that have a Throne config.
            if (ThroneConfigCategory.Instance.Get(heroId) != null)
            {
                int id = 0;
                foreach (var key in pools.Keys)
                {
                    if (key > times)
                    {
                        break;
                    }

                    id = key;
                }

                return pools[id];
            }

            // Returns null when heroId matches none of the three config kinds.
            return null;
        }

        public override Type ConfigType
        {
            get
            {
                return typeof(WishDrawPropConfig);
            }
        }

        public override string ConfigFile
        {
            get
            {
                return "Theme/WishDrawPropConfig";
            }
        }

        public override void EndInit()
        {
            base.EndInit();
            Instance = this;
        }
    }

    /// <summary>
    /// 许愿池抽道具配置
    /// </summary>
    public class WishDrawPropConfig: IConfig
    {
        /// <summary>
        /// 指定抽英雄用
        /// </summary>
        public const int DrawHero = 0;
        
        protected int m_Group;

        protected int m_Pool;

        protected int m_ItemId;

        protected int m_Num;

        protected int m_HeroThreshold;

        protected int m_Threshold;

        protected int m_Weight;

        protected float m_Prop;

        protected bool m_IsShow;

        protected bool m_IsBroadcast;

        protected bool m_IsRandom;
        
        /// <summary>
        /// 是否排除十抽保底
        /// </summary>
        protected bool m_IsTenGuard;
        
        /// <summary>
        /// 物品被第几次抽中后排除保底
        /// </summary>
        protected int m_ItemFirstGuardTimes;

        /// <summary>
        /// Set by WishDrawPropConfigCategory.OnInitialized rather than loaded from the row.
        /// </summary>
        public int Index { get; set; }

        /// <summary>
        /// Every property getter here calls Initialize first, so reading Group or Pool during
        /// grouping loads the whole row.
        /// </summary>
        public int Group
        {
            get 
            {
                Initialize();
                return m_Group;
            }
            protected set
            {
                m_Group = value;
            }
        }
        public int Pool
        {
            get 
            {
                Initialize();
                return m_Pool;
            }
            protected set
            {
                m_Pool = value;
            }
        }
        public int ItemId
        {
            get 
            {
                Initialize();
                return m_ItemId;
            }
            protected set
            {
                m_ItemId = value;
            }
        }
        public int Num
        {
            get 
            {
                Initialize();
                return m_Num;
            }
            protected set
            {
                m_Num = value;
            }
        }
        public int HeroThreshold
        {
            get 
            {
                Initialize();
                return m_HeroThreshold;
            }
            protected set
            {
                m_HeroThreshold = value;
            }
        }
        public int Threshold
        {
            get 
            {
                Initialize();
                return m_Threshold;
            }
            protected set
            {
                m_Threshold = value;
            }
        }
        public int Weight
        {
            get 
            {
                Initialize();
                return m_Weight;
            }
            protected set
            {
                m_Weight = value;
            }
        }
        public float Prop
        {
            get 
            {
                Initialize();
                return m_Prop;
            }
            protected set
            {
                m_Prop = value;
            }
        }
        public bool IsShow
        {
            get 
            {
                Initialize();
                return m_IsShow;
            }
            protected set
            {
                m_IsShow = value;
            }
        }
        public bool IsBroadcast
        {
            get 
            {
                Initialize();
                return m_IsBroadcast;
            }
            protected set
            {
                m_IsBroadcast = value;
            }
        }
        public bool IsRandom
        {
            get 
            {
                Initialize();
                return m_IsRandom;
            }
            protected set
            {
                m_IsRandom = value;
            }
        }
        /// <summary>
        /// 是否排除十抽保底
        /// </summary>
        public bool IsTenGuard
        {
            get
            {
                Initialize();
                return m_IsTenGuard;
            }
            protected set
            {
                m_IsTenGuard = value;
            }
        }
        
        /// <summary>
        /// 物品被第几次抽中后排除保底
        /// </summary>
        public int ItemFirstGuardTimes
        {
            get
            {
                Initialize();
                return m_ItemFirstGuardTimes;
            }
            protected set
            {
                m_ItemFirstGuardTimes = value;
            }
        }
        
        public WishDrawPropConfig()
        {
            m_HasBonus = false;
        }
        /// <summary>
        /// Reads all thirteen columns on the first call. Later calls return false and leave the
        /// fields and Index as they are.
        /// </summary>
        public override bool Initialize()
        {
            if (m_Initialized)
            {
                return false;
            }
            Group = QueryInt("Group");
            Pool = QueryInt("Pool");
            ItemId = QueryInt("ItemId");
            Num = QueryInt("Num");
            HeroThreshold = QueryInt("HeroThreshold");
            Threshold = QueryInt("Threshold");
            Weight = QueryInt("Weight");
            Prop = QueryFloat("Prop");
            IsShow = QueryBoolean("IsShow");
            IsBroadcast = QueryBoolean("IsBroadcast");
            IsRandom = QueryBoolean("IsRandom");
            IsTenGuard = QueryBoolean("IsTenGuard");
            ItemFirstGuardTimes = QueryInt("ItemFirstGuardTimes");
            return base.Initialize();
        }
    }
}
