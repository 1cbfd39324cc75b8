/*
 * Loads unit upgrade gift packs and selects the next pack a player can buy for a given type. The
 * category groups rows by Type and orders each group by Rounds. It then walks a group in that
 * order, comparing the player's daily purchase count for each pack with that pack's BuyCount. Each
 * row reads its type, round, price and up to three bonus entries lazily through Initialize.
 */
using System;
using System.Numerics;
using System.Collections.Generic;
using System.Linq.Expressions;
using System.Collections.Concurrent;
using ETModel;

/// <summary>
/// <para>单位升级礼包</para>
/// </summary>
namespace ETHotfix
{
    /// <summary>
    /// 单位升级礼包配置
    /// </summary>
    [Config(-1073741568)]
    public class DailyUnitUpGiftPackConfigCategory : ACategory<DailyUnitUpGiftPackConfig>
    {
        /// <summary>
        /// Maps each Type value to that type's packs, with each list sorted by the key from
        /// GetSort.
        /// </summary>
        private Dictionary<int, List<DailyUnitUpGiftPackConfig>> m_Dictionary;

        #region 单例和初始化

        public static DailyUnitUpGiftPackConfigCategory Instance;

        protected override void OnInitialized()
        {
            base.OnInitialized();

            m_Dictionary = new Dictionary<int, List<DailyUnitUpGiftPackConfig>>();
            // Rows are bucketed by Type; a list is created the first time a Type is seen.
            dict.Foreach((key, value) => { 
                if (!m_Dictionary.ContainsKey(value.Type))
                {
                    m_Dictionary.Add(value.Type, new List<DailyUnitUpGiftPackConfig>());
                }
                m_Dictionary[value.Type].Add(value);
            });

            foreach (List<DailyUnitUpGiftPackConfig> list in m_Dictionary.Values)
            {
                // Ordering must finish here, because GetNewCongfig returns the first qualifying
                // pack in list order.
                list.SortQ((config) => GetSort(config), true);
            }
        }

        /// <summary>
        /// Only Rounds feeds the sort key, so packs with equal Rounds compare as equal.
        /// </summary>
        private ulong GetSort(DailyUnitUpGiftPackConfig config)
        {
            ulong sort = 0;
            sort.SetSortValueBits(0, 10, config.Rounds);
            return sort;
        }

        #endregion

        /// <summary>
        /// itemId is matched against Type. The method returns the first pack in Rounds order whose
        /// daily purchase count is still below BuyCount, or the first one marked IsLast even if it
        /// is used up. It gives null when the type is unknown or nothing qualifies. Example: if
        /// round 1 has BuyCount 1 and was bought once, and round 2 has BuyCount 2 and was bought 0
        /// times, round 2 is returned.
        /// </summary>
        public DailyUnitUpGiftPackConfig GetNewCongfig(int itemId, Player player)
        {
            if (m_Dictionary.ContainsKey(itemId))
            {
                foreach (var config in m_Dictionary[itemId])
                {
                    if (player.Daily.GetDailyUnitUpFlag(config.Id) < config.BuyCount || config.IsLast)
                        return config;
                } 
            }
            return null;
        }
        public List<DailyUnitUpGiftPackConfig> GetConfigs(int itemId)
        {
            // Returns the category's own sorted list, so changes a caller makes to it affect later
            // GetNewCongfig lookups; gives null for an unknown type.
            if (m_Dictionary.TryGetValue(itemId, out var configs))
            {
                return configs;
            }
            return null;
        }

        #region IConfigCategory
        public override Type ConfigType
        {
            get { return typeof(DailyUnitUpGiftPackConfig); }
        }

        public override string ConfigFile
        {
            get { return "DailyUnitUpGiftPackConfig"; }
        }

        public override void EndInit()
        {
            base.EndInit();
            Instance = this;
        }

        #endregion
    }

    /// <summary>
    /// 单位升级礼包配置
    /// </summary>
    public class DailyUnitUpGiftPackConfig : IConfig
    {
        public const int Free = 20;


        public int Type
        {
            get
            {
                Initialize();
                return m_Type;
            }
            protected set { m_Type = value; }
        }

        /// <summary>
        /// IsLast makes GetNewCongfig stop at this pack however often it was bought.
        /// </summary>
        public bool IsLast
        {
            get
            {
                Initialize();
                return m_IsLast;
            }
            protected set { m_IsLast = value; }
        }
        public int Rounds
        {
            get
            {
                Initialize();
                return m_Rounds;
            }
            protected set { m_Rounds = value; }
        }
        /// <summary>
        /// BuyCount is compared with player.Daily.GetDailyUnitUpFlag(Id) to decide whether this
        /// pack can still be offered.
        /// </summary>
        public int BuyCount
        {
            get
            {
                Initialize();
                return m_BuyCount;
            }
            protected set { m_BuyCount = value; }
        }
        public int CostItem
        {
            get
            {
                Initialize();
                return m_CostItem;
            }
            protected set { m_CostItem = value; }
        }
        public int CostCount
        {
            get
            {
                Initialize();
                return m_CostCount;
            }
            protected set { m_CostCount = value; }
        }
        /// <summary>
        /// Three bonus slots, each made of a type, an id and a count read from BonusTypeN, BonusIdN
        /// and BonusNumN.
        /// </summary>
        public ItemType BonusType1
        {
            get
            {
                Initialize();
                return m_BonusType1;
            }
            protected set { m_BonusType1 = value; }
        }
        public int BonusId1
        {
            get
            {
                Initialize();
                return m_BonusId1;
            }
            protected set { m_BonusId1 = value; }
        }
        public int BonusNum1
        {
            get
            {
                Initialize();
                return m_BonusNum1;
            }
            protected set { m_BonusNum1 = value; }
        }
        public ItemType BonusType2
        {
            get
            {
                Initialize();
                return m_BonusType2;
            }
            protected set { m_BonusType2 = value; }
        }
        public int BonusId2
        {
            get
            {
                Initialize();
                return m_BonusId2;
            }
            protected set { m_BonusId2 = value; }
        }
        public int BonusNum2
        {
            get
            {
                Initialize();
                return m_BonusNum2;
            }
            protected set { m_BonusNum2 = value; }
        }
        public ItemType BonusType3
        {
            get
            {
                Initialize();
                return m_BonusType3;
            }
            protected set { m_BonusType3 = value; }
        }
        public int BonusId3
        {
            get
            {
                Initialize();
                return m_BonusId3;
            }
            protected set { m_BonusId3 = value; }
        }
        public int BonusNum3
        {
            get
            {
                Initialize();
                return m_BonusNum3;
            }
            protected set { m_BonusNum3 = value; }
        }
        protected bool m_IsLast;
        protected int m_Type, m_Rounds, m_BuyCount, m_CostItem, m_CostCount, m_BonusId1, m_BonusNum1, m_BonusId2, m_BonusNum2, m_BonusId3, m_BonusNum3;
        protected ItemType m_BonusType1, m_BonusType2, m_BonusType3;

        public DailyUnitUpGiftPackConfig() { m_HasBonus = true; }

        #region IConfig

        /// <summary>
        /// Runs once per row; the Type lookups in the category's OnInitialized trigger it for every
        /// row.
        /// </summary>
        public override bool Initialize()
        {
            if (m_Initialized)
            {
                return false;
            }
            Type = QueryInt("Type");
            IsLast = QueryBoolean("IsLast");
            Rounds = QueryInt("Rounds");
            BuyCount = QueryInt("BuyCount");
            CostItem = QueryInt("CostItem");
            CostCount = QueryInt("CostCount");
            BonusType1 = QueryEnum<ItemType>("BonusType1");
            BonusId1 = QueryInt("BonusId1");
            BonusNum1 = QueryInt("BonusNum1");
            BonusType2 = QueryEnum<ItemType>("BonusType2");
            BonusId2 = QueryInt("BonusId2");
            BonusNum2 = QueryInt("BonusNum2");
            BonusType3 = QueryEnum<ItemType>("BonusType3");
            BonusId3 = QueryInt("BonusId3");
            BonusNum3 = QueryInt("BonusNum3");
            return base.Initialize();
        }

        #endregion
    }
}
