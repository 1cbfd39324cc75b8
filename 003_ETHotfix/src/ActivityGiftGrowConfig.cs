/*
 * Defines the category and row type for the gift-grow activity table, loaded from
 * "Activity/ActivityGiftGrowConfig". The category inherits all loops/No indexing from
 * ActivityConfigCategory and publishes itself through the static Instance in EndInit. Each row
 * reads its columns lazily: every property getter calls Initialize. On its first call, Initialize
 * reads No, Level, Cond, Product, Price, four bonus id/count pairs and two seeds, then defers to
 * base.Initialize. Unlocking is overridden with a plain role level check.
 */
using ETModel;

namespace ETHotfix
{
    [Config(ConfigArchive.Activity)]
    public class ActivityGiftGrowConfigCategory : ActivityConfigCategory
    {
        /// <summary>
        /// Set only in EndInit, so it stays null until this category has finished loading.
        /// </summary>
        public static ActivityGiftGrowConfigCategory Instance;

        protected override void OnInitialized()
        {
            base.OnInitialized();
        }

        public override System.Type ConfigType => typeof(ActivityGiftGrowConfig);
        public override string ConfigFile => "Activity/ActivityGiftGrowConfig";

        /// <summary>
        /// The base EndInit completes before the category is published through Instance.
        /// </summary>
        public override void EndInit()
        {
            base.EndInit();
            Instance = this;
        }
    }

    /// <summary>
    /// 活动豪礼
    /// </summary>
    public class ActivityGiftGrowConfig : ActivityConfig
    {
        /// <summary>
        /// The backing fields below are filled once by Initialize and returned by the getters.
        /// </summary>
        protected int m_No;

        /// <summary>
        /// 领取等级
        /// </summary>
        protected int m_Level;

        /// <summary>
        /// 领取次数
        /// </summary>
        protected int m_Cond;

        protected string m_Product;

        protected int m_Price;

        /// <summary>
        /// The numbered bonus ids and counts, plus Seed2 and Seed3, are kept as read from the
        /// columns of the same names; this class does not combine them itself.
        /// </summary>
        protected int m_BonusId1;
        protected int m_BonusNum1;
        protected int m_BonusId2;
        protected int m_BonusNum2;
        protected int m_Seed2;
        protected int m_BonusId3;
        protected int m_BonusNum3;
        protected int m_Seed3;
        protected int m_BonusId4;
        protected int m_BonusNum4;

        /// <summary>
        /// Replaces the base check entirely: the time gate and UnlockType rule are ignored, and the
        /// role only needs a level of at least Level. For example, Level 30 unlocks at role level
        /// 30 and above.
        /// </summary>
        public override bool IsUnlock(Role role, long now = -1)
        {
            return role.Level >= Level;
        }

        /// <summary>
        /// Overrides the base auto-property so that No comes from the table column, which the
        /// category then uses as the key within each loops type.
        /// </summary>
        public override int No
        {
            get
            {
                Initialize();
                return m_No;
            }
            protected set
            {
                m_No = value;
            }
        }

        /// <summary>
        /// 领取等级
        /// </summary>
        public int Level
        {
            get
            {
                Initialize();
                return m_Level;
            }
            protected set
            {
                m_Level = value;
            }
        }

        /// <summary>
        /// 领取次数
        /// </summary>
        public override int Cond
        {
            get
            {
                Initialize();
                return m_Cond;
            }
            protected set
            {
                m_Cond = value;
            }
        }

        /// <summary>
        /// 礼包商品
        /// </summary>
        public override string Product
        {
            get
            {
                Initialize();
                return m_Product;
            }
            protected set
            {
                m_Product = value;
            }
        }

        /// <summary>
        /// 直接购买/购买钻石
        /// </summary>
        public override int Price
        {
            get
            {
                Initialize();
                return m_Price;
            }
            protected set
            {
                m_Price = value;
            }
        }

        /// <summary>
        /// 活动奖励
        /// </summary>
        public int BonusId1
        {
            get
            {
                Initialize();
                return m_BonusId1;
            }
            protected set
            {
                m_BonusId1 = value;
            }
        }
        public int BonusNum1
        {
            get
            {
                Initialize();
                return m_BonusNum1;
            }
            protected set
            {
                m_BonusNum1 = value;
            }
        }

        /// <summary>
        /// 处理回收优化后的奖励
        /// </summary>
        public int BonusId2
        {
            get
            {
                Initialize();
                return m_BonusId2;
            }
            protected set
            {
                m_BonusId2 = value;
            }
        }
        public int BonusNum2
        {
            get
            {
                Initialize();
                return m_BonusNum2;
            }
            protected set
            {
                m_BonusNum2 = value;
            }
        }
        public int Seed2
        {
            get
            {
                Initialize();
                return m_Seed2;
            }
            protected set
            {
                m_Seed2 = value;
            }
        }

        public int BonusId3
        {
            get
            {
                Initialize();
                return m_BonusId3;
            }
            protected set
            {
                m_BonusId3 = value;
            }
        }
        public int BonusNum3
        {
            get
            {
                Initialize();
                return m_BonusNum3;
            }
            protected set
            {
                m_BonusNum3 = value;
            }
        }
        public int Seed3
        {
            get
            {
                Initialize();
                return m_Seed3;
            }
            protected set
            {
                m_Seed3 = value;
            }
        }
        public int BonusId4
        {
            get
            {
                Initialize();
                return m_BonusId4;
            }
            protected set
            {
                m_BonusId4 = value;
            }
        }
        public int BonusNum4
        {
            get
            {
                Initialize();
                return m_BonusNum4;
            }
            protected set
            {
                m_BonusNum4 = value;
            }
        }

        /// <summary>
        /// Marks the row as carrying bonuses, so the m_HasBonus check in BuildBonus lets the VIP
        /// split run.
        /// </summary>
        public ActivityGiftGrowConfig()
        {
            m_HasBonus = true;
        }

        /// <summary>
        /// Returns false on repeat calls without rereading anything. The first call fills every
        /// field through the protected setters, then returns whatever base.Initialize returns; the
        /// columns are read before the base step runs.
        /// </summary>
        public override System.Boolean Initialize()
        {
            if (m_Initialized)
            {
                return false;
            }
            No = QueryInt("No");
            Level = QueryInt("Level");
            Cond = QueryInt("Cond");
            Product = QueryString("Product");
            Price = QueryInt("Price");
            BonusId1 = QueryInt("BonusId1");
            BonusNum1 = QueryInt("BonusNum1");
            BonusId2 = QueryInt("BonusId2");
            BonusNum2 = QueryInt("BonusNum2");
            Seed2 = QueryInt("Seed2");
            BonusId3 = QueryInt("BonusId3");
            BonusNum3 = QueryInt("BonusNum3");
            Seed3 = QueryInt("Seed3");
            BonusId4 = QueryInt("BonusId4");
            BonusNum4 = QueryInt("BonusNum4");
            return base.Initialize();
        }
    }
}
