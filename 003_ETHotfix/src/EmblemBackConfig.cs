/*
 * Declares a config category and its EmblemBackConfig row type. The category reports the row type
 * and a fixed path, then sets the static Instance after the base EndInit. Each row holds a Name
 * string and three integers, Diamond, Item and ItemNum. The first property read loads all four
 * from columns of the same names, and later reads return the stored values.
 */
using ETModel;
using System;

namespace ETHotfix
{
	/// <summary>
	/// Reuses the generic ACategory base with EmblemBackConfig as its row type.
	/// </summary>
	[Config(-1_073_741_568)]
	public class EmblemBackConfigCategory : ACategory<EmblemBackConfig>
	{
		public static EmblemBackConfigCategory Instance;

		public override Type ConfigType
        {
			get { return typeof(EmblemBackConfig); }
		}

        public override string ConfigFile
        {
			get { return "Emblem/EmblemBackConfig"; }
		}

        public override void EndInit()
		{
			base.EndInit();
			// Set only after base.EndInit returns, so Instance is null until the first load
			// finishes.
			Instance = this;

		}
	}

    public class EmblemBackConfig : IConfig
    {

        protected String m_Name;

        protected Int32 m_Diamond;

        protected Int32 m_Item;

        protected Int32 m_ItemNum;

        /// <summary>
        /// Every getter calls Initialize before returning, so reading any one property fills all
        /// four fields together.
        /// </summary>
        public String Name
        {
            get
            {
                this.Initialize();
                return this.m_Name;
            }
            protected set
            {
                this.m_Name = value;
            }
        }

        public Int32 Diamond
        {
            get
            {
                this.Initialize();
                return this.m_Diamond;
            }
            protected set
            {
                this.m_Diamond = value;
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

        public Int32 ItemNum
        {
            get
            {
                this.Initialize();
                return this.m_ItemNum;
            }
            protected set
            {
                this.m_ItemNum = value;
            }
        }


        /// <summary>
        /// This row type turns m_HasBonus off before any Initialize call can run.
        /// </summary>
        public EmblemBackConfig()
        {
            this.m_HasBonus = false;
        }

        /// <summary>
        /// Returns false when the row is already loaded. Otherwise it sets each field through its
        /// protected setter, never through a getter, which would recurse, and returns
        /// base.Initialize.
        /// </summary>
        public override Boolean Initialize()
        {
            if (this.m_Initialized)
            {
                return false;
            }
            this.Name = this.QueryString("Name");
            this.Diamond = this.QueryInt("Diamond");
            this.Item = this.QueryInt("Item");
            this.ItemNum = this.QueryInt("ItemNum");

            return base.Initialize();

        }

    }

}
