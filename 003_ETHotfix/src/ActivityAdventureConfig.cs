/*
 * Holds one row of the adventure activity table as a lazily loaded ActivityConfig row. Each getter
 * calls Initialize, which on first use reads the No, Level, Cond, Product and Price columns, six
 * bonus id and count pairs and two seed values by column name, then defers to base.Initialize.
 * IsUnlock compares the role's charge level with the row's Level, and
 * ActivityAdventureConfigCategory groups rows by that Level.
 */
namespace ETHotfix
{
    /// <summary>
    /// 探险活动
    /// </summary>
    public class ActivityAdventureConfig : ActivityConfig
    {
        /// <summary>
        /// Replaces the base unlock check: the row unlocks once role.Charge.Level reaches Level, so
        /// a row with Level 3 unlocks at charge level 3 or above. The now argument is not
        /// consulted, so the answer does not depend on time.
        /// </summary>
        public override bool IsUnlock(ETModel.Role role, long now = -1)
        {
            return role.Charge.Level >= Level;
        }

        /// <summary>
        /// 无
        /// </summary>
        protected int m_No;

        /// <summary>
        /// 段位
        /// </summary>
        protected int m_Level;

        /// <summary>
        /// Backs the overriding Cond property; together with m_Product and m_Price, it feeds
        /// base-class members from this table's own columns.
        /// </summary>
        protected int m_Cond;

		protected string m_Product;

		protected int m_Price;

        /// <summary>
        /// 奖励1
        /// </summary>
        protected int m_BonusId1;

        /// <summary>
        /// 数量1
        /// </summary>
        protected int m_BonusNum1;

        /// <summary>
        /// 奖励2
        /// </summary>
        protected int m_BonusId2;

        /// <summary>
        /// 数量2
        /// </summary>
        protected int m_BonusNum2;

        /// <summary>
        /// 概率2
        /// </summary>
        protected int m_Seed2;

        /// <summary>
        /// 奖励3
        /// </summary>
        protected int m_BonusId3;

        /// <summary>
        /// 数量3
        /// </summary>
        protected int m_BonusNum3;

        /// <summary>
        /// 概率3
        /// </summary>
        protected int m_Seed3;

        /// <summary>
        /// 奖励4
        /// </summary>
        protected int m_BonusId4;

        /// <summary>
        /// 数量4
        /// </summary>
        protected int m_BonusNum4;

        /// <summary>
        /// 奖励5
        /// </summary>
        protected int m_BonusId5;

        /// <summary>
        /// 数量5
        /// </summary>
        protected int m_BonusNum5;

        /// <summary>
        /// 奖励6
        /// </summary>
        protected int m_BonusId6;

        /// <summary>
        /// 数量6
        /// </summary>
        protected int m_BonusNum6;

        /// <summary>
        /// 无
        /// </summary>
        public override int No
        {
            // Each getter here and below runs Initialize first, so its field is loaded on first
            // access; in this file the protected setters are called only from Initialize.
            get
            {
                Initialize();
                return m_No;
            }
            protected set { this.m_No = value; }
        }

        /// <summary>
        /// 段位
        /// </summary>
        public int Level
        {
            get
            {
                // The value IsUnlock compares against, the key the category groups rows by, and
                // the source of the category's MaxLevel.
                Initialize();
                return m_Level;
            }
            protected set { this.m_Level = value; }
        }

        /// <summary>
        /// Overrides a base property, so base-class code that reads Cond gets this table's column.
        /// </summary>
        public override int Cond
        {
            get
            {
                Initialize();
                return m_Cond;
            }
            protected set { this.m_Cond = value; }
        }

        /// <summary>
        /// Like Cond, Product and Price override base members, so base-class code sees this table's
        /// values for them.
        /// </summary>
        public override string Product
        {
            get
            {
                Initialize();
                return m_Product;
            }
            protected set { this.m_Product = value; }
        }

        public override int Price
        {
            get
            {
                Initialize();
                return m_Price;
            }
            protected set { this.m_Price = value; }
        }

        /// <summary>
        /// 奖励1
        /// </summary>
        public int BonusId1
        {
            // Bonus slots 1 to 6 each pair an id with a count; only slots 2 and 3 also have a seed
            // column.
            get
            {
                Initialize();
                return m_BonusId1;
            }
            protected set { this.m_BonusId1 = value; }
        }

        /// <summary>
        /// 数量1
        /// </summary>
        public int BonusNum1
        {
            get
            {
                Initialize();
                return m_BonusNum1;
            }
            protected set { this.m_BonusNum1 = value; }
        }

        /// <summary>
        /// 奖励2
        /// </summary>
        public int BonusId2
        {
            get
            {
                Initialize();
                return m_BonusId2;
            }
            protected set { this.m_BonusId2 = value; }
        }

        /// <summary>
        /// 数量2
        /// </summary>
        public int BonusNum2
        {
            get
            {
                Initialize();
                return m_BonusNum2;
            }
            protected set { this.m_BonusNum2 = value; }
        }

        /// <summary>
        /// 概率2
        /// </summary>
        public int Seed2
        {
            // Read as an int straight from the table; nothing in this class scales or checks it.
            get
            {
                Initialize();
                return m_Seed2;
            }
            protected set { this.m_Seed2 = value; }
        }

        /// <summary>
        /// 奖励3
        /// </summary>
        public int BonusId3
        {
            get
            {
                Initialize();
                return m_BonusId3;
            }
            protected set { this.m_BonusId3 = value; }
        }

        /// <summary>
        /// 数量3
        /// </summary>
        public int BonusNum3
        {
            get
            {
                Initialize();
                return m_BonusNum3;
            }
            protected set { this.m_BonusNum3 = value; }
        }

        /// <summary>
        /// 概率3
        /// </summary>
        public int Seed3
        {
            get
            {
                Initialize();
                return m_Seed3;
            }
            protected set { this.m_Seed3 = value; }
        }

        /// <summary>
        /// 奖励4
        /// </summary>
        public int BonusId4
        {
            get
            {
                Initialize();
                return m_BonusId4;
            }
            protected set { this.m_BonusId4 = value; }
        }

        /// <summary>
        /// 数量4
        /// </summary>
        public int BonusNum4
        {
            get
            {
                Initialize();
                return m_BonusNum4;
            }
            protected set { this.m_BonusNum4 = value; }
        }

        /// <summary>
        /// 奖励5
        /// </summary>
        public int BonusId5
        {
            get
            {
                Initialize();
                return m_BonusId5;
            }
            protected set { this.m_BonusId5 = value; }
        }

        /// <summary>
        /// 数量5
        /// </summary>
        public int BonusNum5
        {
            get
            {
                Initialize();
                return m_BonusNum5;
            }
            protected set { this.m_BonusNum5 = value; }
        }

        /// <summary>
        /// 奖励6
        /// </summary>
        public int BonusId6
        {
            get
            {
                Initialize();
                return m_BonusId6;
            }
            protected set { this.m_BonusId6 = value; }
        }

        /// <summary>
        /// 数量6
        /// </summary>
        public int BonusNum6
        {
            get
            {
                Initialize();
                return m_BonusNum6;
            }
            protected set { this.m_BonusNum6 = value; }
        }

        /// <summary>
        /// 初始化
        /// </summary>
        public ActivityAdventureConfig()
        {
            // Sets the base m_HasBonus flag to true for this table, unlike ActivitiesConfig, which
            // clears it.
            this.m_HasBonus = true;
        }

        /// <summary>
        /// 初始化
        /// </summary>
        public override bool Initialize()
        {
            // Once the row is loaded, later calls return false without reading it again.
            if (m_Initialized)
            {
                return false;
            }

            // Column names match property names; No, Cond, Product and Price are assigned through
            // the setters of the overriding properties.
            this.No = base.QueryInt("No");
            this.Level = base.QueryInt("Level");
            this.Cond = base.QueryInt("Cond");
            this.Product = base.QueryString("Product");
            this.Price = base.QueryInt("Price");
            this.BonusId1 = base.QueryInt("BonusId1");
            this.BonusNum1 = base.QueryInt("BonusNum1");
            this.BonusId2 = base.QueryInt("BonusId2");
            this.BonusNum2 = base.QueryInt("BonusNum2");
            this.Seed2 = base.QueryInt("Seed2");
            this.BonusId3 = base.QueryInt("BonusId3");
            this.BonusNum3 = base.QueryInt("BonusNum3");
            this.Seed3 = base.QueryInt("Seed3");
            this.BonusId4 = base.QueryInt("BonusId4");
            this.BonusNum4 = base.QueryInt("BonusNum4");
            this.BonusId5 = base.QueryInt("BonusId5");
            this.BonusNum5 = base.QueryInt("BonusNum5");
            this.BonusId6 = base.QueryInt("BonusId6");
            this.BonusNum6 = base.QueryInt("BonusNum6");
            // Base initialization runs only after all of this class's columns are stored.
            return base.Initialize();
        }
    }
}
