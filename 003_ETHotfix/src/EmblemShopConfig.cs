/*
 * Declares the emblem shop category and its EmblemShopConfig row type. The category, a
 * PlayShopConfigCategory, reports its row type and a fixed path, and it stores itself in the
 * static Instance after the base EndInit. Each row lazily fills seventeen fields on the first
 * property read: most through QueryInt, Desc through QueryString, BonusType1 as an ItemType
 * through QueryEnum, and FlagValue as a Fix64 through QueryFix64. Five properties override
 * PlayShopConfig members, so shop code working through the base type sees these values. The rest
 * are visible only on EmblemShopConfig.
 */
using ETModel;
using System;

namespace ETHotfix
{
    /// <summary>
    /// 纹章商店
    /// </summary>
	[Config(-1_073_741_568)]
	public class EmblemShopConfigCategory : PlayShopConfigCategory
	{
		/// <summary>
		/// Public and static. It is null until the first EndInit and afterwards refers to the
		/// category that ran EndInit most recently.
		/// </summary>
		public static EmblemShopConfigCategory Instance;

		/// <summary>
		/// Tells the PlayShopConfigCategory base which row class this table holds.
		/// </summary>
		public override Type ConfigType
        {
			get { return typeof(EmblemShopConfig); }
		}

        public override string ConfigFile
        {
			get { return "Shop/EmblemShopConfig"; }
		}

        public override void EndInit()
		{
			base.EndInit();
			// Published only after base.EndInit returns, so Instance is not yet this object while
			// the base step runs.
			Instance = this;

		}
	}

    /// <summary>
    /// Shop row type whose getters all call Initialize first. The first read of any property,
    /// overridden or new, loads the whole row.
    /// </summary>
    public class EmblemShopConfig : PlayShopConfig
    {
        protected Int32 m_Group;

        protected Int32 m_Weight;

        protected Int32 m_MLockType;

        protected Int32 m_MLockValue;

        protected Int32 m_Limit;

        protected Int32 m_SaleCount;

        protected Int32 m_Quality;

        protected Int32 m_CostItem;

        protected Int32 m_CostCount;

        /// <summary>
        /// Typed as ItemType rather than int, so its column is parsed by QueryEnum&lt;ItemType&gt;
        /// instead of QueryInt.
        /// </summary>
        protected ItemType m_BonusType1;

        protected Int32 m_BonusNum1;

        protected Int32 m_BonusId1;

        protected Int32 m_Seed1;

        protected Int32 m_Icon;

        protected String m_Desc;

        protected Int32 m_FlagType;

        /// <summary>
        /// Stored as Fix64 and read with QueryFix64. It is the only non-integer numeric column in
        /// this row.
        /// </summary>
        protected Fix64 m_FlagValue;

        public Int32 Group
        {
            get
            {
                this.Initialize();
                return this.m_Group;
            }
            protected set
            {
                this.m_Group = value;
            }
        }

        public Int32 Weight
        {
            get
            {
                this.Initialize();
                return this.m_Weight;
            }
            protected set
            {
                this.m_Weight = value;
            }
        }

        public Int32 MLockType
        {
            get
            {
                this.Initialize();
                return this.m_MLockType;
            }
            protected set
            {
                this.m_MLockType = value;
            }
        }

        public Int32 MLockValue
        {
            get
            {
                this.Initialize();
                return this.m_MLockValue;
            }
            protected set
            {
                this.m_MLockValue = value;
            }
        }

        /// <summary>
        /// Limit, SaleCount, Quality, CostItem and CostCount override PlayShopConfig. Code that
        /// holds only the base type still reads this row's column values through them.
        /// </summary>
        public override Int32 Limit
        {
            get
            {
                this.Initialize();
                return this.m_Limit;
            }
            // Assigns the field without calling Initialize, so Initialize can assign through this
            // override without recursing.
            protected set
            {
                this.m_Limit = value;
            }
        }

        public override Int32 SaleCount
        {
            get
            {
                this.Initialize();
                return this.m_SaleCount;
            }
            protected set
            {
                this.m_SaleCount = value;
            }
        }

        public override Int32 Quality
        {
            get
            {
                this.Initialize();
                return this.m_Quality;
            }
            protected set
            {
                this.m_Quality = value;
            }
        }

        public override Int32 CostItem
        {
            get
            {
                this.Initialize();
                return this.m_CostItem;
            }
            protected set
            {
                this.m_CostItem = value;
            }
        }

        public override Int32 CostCount
        {
            get
            {
                this.Initialize();
                return this.m_CostCount;
            }
            protected set
            {
                this.m_CostCount = value;
            }
        }

        /// <summary>
        /// BonusType1, BonusNum1, BonusId1 and Seed1 make up a single bonus slot, each read from
        /// the column with the same name.
        /// </summary>
        public ItemType BonusType1
        {
            get
            {
                this.Initialize();
                return this.m_BonusType1;
            }
            protected set
            {
                this.m_BonusType1 = value;
            }
        }

        public Int32 BonusNum1
        {
            get
            {
                this.Initialize();
                return this.m_BonusNum1;
            }
            protected set
            {
                this.m_BonusNum1 = value;
            }
        }

        public Int32 BonusId1
        {
            get
            {
                this.Initialize();
                return this.m_BonusId1;
            }
            protected set
            {
                this.m_BonusId1 = value;
            }
        }

        public Int32 Seed1
        {
            get
            {
                this.Initialize();
                return this.m_Seed1;
            }
            protected set
            {
                this.m_Seed1 = value;
            }
        }

        public Int32 Icon
        {
            get
            {
                this.Initialize();
                return this.m_Icon;
            }
            protected set
            {
                this.m_Icon = value;
            }
        }

        public String Desc
        {
            get
            {
                this.Initialize();
                return this.m_Desc;
            }
            protected set
            {
                this.m_Desc = value;
            }
        }

        public Int32 FlagType
        {
            get
            {
                this.Initialize();
                return this.m_FlagType;
            }
            protected set
            {
                this.m_FlagType = value;
            }
        }

        public Fix64 FlagValue
        {
            get
            {
                this.Initialize();
                return this.m_FlagValue;
            }
            protected set
            {
                this.m_FlagValue = value;
            }
        }


        /// <summary>
        /// Unlike the emblem rows that turn m_HasBonus off, this shop row turns it on before
        /// Initialize first runs.
        /// </summary>
        public EmblemShopConfig()
        {
            this.m_HasBonus = true;
        }

        /// <summary>
        /// Returns false once the row is loaded. Otherwise it fills all seventeen fields through
        /// setters and returns base.Initialize.
        /// </summary>
        public override Boolean Initialize()
        {
            if (this.m_Initialized)
            {
                return false;
            }
            // Only setters are used, because a getter here would call Initialize again before the
            // row counts as loaded.
            this.Group = this.QueryInt("Group");
            this.Weight = this.QueryInt("Weight");
            this.MLockType = this.QueryInt("MLockType");
            this.MLockValue = this.QueryInt("MLockValue");
            this.Limit = this.QueryInt("Limit");
            this.SaleCount = this.QueryInt("SaleCount");
            this.Quality = this.QueryInt("Quality");
            this.CostItem = this.QueryInt("CostItem");
            this.CostCount = this.QueryInt("CostCount");
            // QueryEnum maps the BonusType1 column onto ItemType.
            this.BonusType1 = this.QueryEnum<ItemType>("BonusType1");
            this.BonusNum1 = this.QueryInt("BonusNum1");
            this.BonusId1 = this.QueryInt("BonusId1");
            this.Seed1 = this.QueryInt("Seed1");
            this.Icon = this.QueryInt("Icon");
            this.Desc = this.QueryString("Desc");
            this.FlagType = this.QueryInt("FlagType");
            this.FlagValue = this.QueryFix64("FlagValue");

            // The base step runs after every field of this class is filled.
            return base.Initialize();

        }

    }
}
