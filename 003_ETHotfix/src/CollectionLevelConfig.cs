/*
 * Describes one upgrade-cost row for collectibles of a given quality, valid for levels MinLevel
 * through MaxLevel and tagged with a Star. All columns are loaded lazily by Initialize on the
 * first property read. Costs grow linearly with the level passed in, and
 * CollectionLevelGroupConfig picks which row applies to a level.
 */
using ETModel;

namespace ETHotfix
{
    public class CollectionLevelConfig : IConfig
    {
        protected int m_MinLevel;
        protected int m_MaxLevel;
        protected int m_Star;
        protected int m_Quality;
        protected int m_Gold;
        protected int m_GoldGrow;
        protected int m_Item;
        protected ItemType m_ItemType;
        protected int m_ItemCount;
        protected int m_ItemGrow;

        /// <summary>
        /// The cost is Gold plus GoldGrow per level: with Gold 100 and GoldGrow 20, level 3 costs
        /// 100 + 20 × 3 = 160. The level is not checked against MinLevel or MaxLevel, so the caller
        /// must choose the matching row first.
        /// </summary>
        public int GetCostGold(int level)
        {
            return Gold + GoldGrow * level;
        }

        /// <summary>
        /// The item id stays fixed while the count grows: ItemCount 2 and ItemGrow 1 at level 3
        /// give (Item, 5). ItemType is not part of the result.
        /// </summary>
        public (int item, int num) GetCostItem(int level)
        {
            return (Item, ItemCount + ItemGrow * level);
        }

        /// <summary>
        /// MinLevel and MaxLevel are both inclusive bounds when CollectionLevelGroupConfig matches
        /// a level to this row.
        /// </summary>
        public int MinLevel
        {
            get
            {
                Initialize();
                return m_MinLevel;
            }
            protected set
            {
                m_MinLevel = value;
            }
        }

        public int MaxLevel
        {
            get
            {
                Initialize();
                return m_MaxLevel;
            }
            protected set
            {
                m_MaxLevel = value;
            }
        }

        public int Star
        {
            get
            {
                Initialize();
                return m_Star;
            }
            protected set
            {
                m_Star = value;
            }
        }

        public int Quality
        {
            get
            {
                Initialize();
                return m_Quality;
            }
            protected set
            {
                m_Quality = value;
            }
        }

        public int Gold
        {
            get
            {
                Initialize();
                return m_Gold;
            }
            protected set
            {
                m_Gold = value;
            }
        }

        public int GoldGrow
        {
            get
            {
                Initialize();
                return m_GoldGrow;
            }
            protected set
            {
                m_GoldGrow = value;
            }
        }

        public int Item
        {
            get
            {
                Initialize();
                return m_Item;
            }
            protected set
            {
                m_Item = value;
            }
        }

        public ItemType ItemType
        {
            get
            {
                Initialize();
                return m_ItemType;
            }
            protected set
            {
                m_ItemType = value;
            }
        }

        public int ItemCount
        {
            get
            {
                Initialize();
                return m_ItemCount;
            }
            protected set
            {
                m_ItemCount = value;
            }
        }

        public int ItemGrow
        {
            get
            {
                Initialize();
                return m_ItemGrow;
            }
            protected set
            {
                m_ItemGrow = value;
            }
        }

        public CollectionLevelConfig()
        {
            m_HasBonus = false;
        }

        /// <summary>
        /// Returns false once m_Initialized is set. Otherwise it reads each column by name, parsing
        /// ItemType as an enum, and returns the base result.
        /// </summary>
        public override bool Initialize()
        {
            if (m_Initialized)
            {
                return false;
            }

            MinLevel = this.QueryInt("MinLevel");
            MaxLevel = this.QueryInt("MaxLevel");
            Star = this.QueryInt("Star");
            Quality = this.QueryInt("Quality");
            Gold = this.QueryInt("Gold");
            GoldGrow = this.QueryInt("GoldGrow");
            Item = this.QueryInt("Item");
            ItemType = this.QueryEnum<ItemType>("ItemType");
            ItemCount = this.QueryInt("ItemCount");
            ItemGrow = this.QueryInt("ItemGrow");
            return base.Initialize();
        }
    }
}
