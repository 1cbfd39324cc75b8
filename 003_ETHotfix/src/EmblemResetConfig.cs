/*
 * Declares a config category and its EmblemResetConfig row type. The category reports the row type
 * and a fixed path, and it sets the static Instance after the base EndInit. Each row holds six
 * integers: Quality, Item, Amount, Gold, Stone and Epic. The first property read loads all six
 * from columns of the same names, and later reads return the stored fields.
 */
using ETModel;
using System;

namespace ETHotfix
{
	/// <summary>
	/// Reuses ACategory with EmblemResetConfig as its row type and adds only the type, the path and
	/// Instance.
	/// </summary>
	[Config(-1_073_741_568)]
	public class EmblemResetConfigCategory : ACategory<EmblemResetConfig>
	{
		public static EmblemResetConfigCategory Instance;

		public override Type ConfigType
        {
			get { return typeof(EmblemResetConfig); }
		}

        public override string ConfigFile
        {
			get { return "Emblem/EmblemResetConfig"; }
		}

        public override void EndInit()
		{
			base.EndInit();
			// Instance is assigned after base.EndInit, so it stays null until the first load has
			// completed.
			Instance = this;

		}
	}

    /// <summary>
    /// 重铸
    /// </summary>
    public class EmblemResetConfig : IConfig
    {

        protected Int32 m_Quality;

        protected Int32 m_Item;

        protected Int32 m_Amount;

        /// <summary>
        /// 金币
        /// </summary>
        protected Int32 m_Gold;

        /// <summary>
        /// 百炼石
        /// </summary>
        protected Int32 m_Stone;

        /// <summary>
        /// 神火
        /// </summary>
        protected Int32 m_Epic;

        /// <summary>
        /// Each getter calls Initialize before returning its field, so the first read of any
        /// property fills all six fields.
        /// </summary>
        public Int32 Quality
        {
            get
            {
                this.Initialize();
                return this.m_Quality;
            }
            // Writes the field directly without calling Initialize, so Initialize can use this
            // setter without recursing.
            protected set
            {
                this.m_Quality = value;
            }
        }

        public Int32 Item
        {
            get
            {
                this.Initialize();
                return this.m_Item;
            }
            protected set
            {
                this.m_Item = value;
            }
        }

        public Int32 Amount
        {
            get
            {
                this.Initialize();
                return this.m_Amount;
            }
            protected set
            {
                this.m_Amount = value;
            }
        }

        public Int32 Gold
        {
            get
            {
                this.Initialize();
                return this.m_Gold;
            }
            protected set
            {
                this.m_Gold = value;
            }
        }

        public Int32 Stone
        {
            get
            {
                this.Initialize();
                return this.m_Stone;
            }
            protected set
            {
                this.m_Stone = value;
            }
        }

        public Int32 Epic
        {
            get
            {
                this.Initialize();
                return this.m_Epic;
            }
            protected set
            {
                this.m_Epic = value;
            }
        }


        /// <summary>
        /// Turns m_HasBonus off before Initialize first runs.
        /// </summary>
        public EmblemResetConfig()
        {
            this.m_HasBonus = false;
        }

        /// <summary>
        /// Returns false once loaded. Otherwise it fills the fields through setters and returns
        /// base.Initialize.
        /// </summary>
        public override Boolean Initialize()
        {
            if (this.m_Initialized)
            {
                return false;
            }
            this.Quality = this.QueryInt("Quality");
            this.Item = this.QueryInt("Item");
            this.Amount = this.QueryInt("Amount");
            this.Gold = this.QueryInt("Gold");
            this.Stone = this.QueryInt("Stone");
            this.Epic = this.QueryInt("Epic");

            // The base step runs after all six fields are set.
            return base.Initialize();

        }

    }
}
