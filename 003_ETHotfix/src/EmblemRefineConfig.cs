/*
 * Declares a config category and its EmblemRefineConfig row type. The category reports the row
 * type and a fixed path, and it sets the static Instance after the base EndInit. Each row has
 * seven integer columns and a Desc string. All of them are loaded together on the first property
 * read, and later reads just return the stored fields.
 */
using ETModel;
using System;

namespace ETHotfix
{
    /// <summary>
    /// 刻纹
    /// </summary>
    [Config(-1_073_741_568)]
    public class EmblemRefineConfigCategory : ACategory<EmblemRefineConfig>
	{
		/// <summary>
		/// Public and static. It is null until the first EndInit and then points at the most
		/// recently initialized category.
		/// </summary>
		public static EmblemRefineConfigCategory Instance;

		public override Type ConfigType
        {
			get { return typeof(EmblemRefineConfig); }
		}

        /// <summary>
        /// Fixed path string this category reports as its config source.
        /// </summary>
        public override string ConfigFile
        {
			get { return "Emblem/EmblemRefineConfig"; }
		}

        public override void EndInit()
		{
			base.EndInit();
			// The base EndInit runs before the assignment, so Instance is not yet this object
			// while the base step executes.
			Instance = this;

		}
	}

    /// <summary>
    /// A row type whose getters all trigger the same one-time column read. Reading any property
    /// therefore fills all eight fields.
    /// </summary>
    public class EmblemRefineConfig : IConfig
    {

        protected Int32 m_Quality;

        protected Int32 m_Item;

        protected Int32 m_Amount;

        protected Int32 m_Attr;

        protected Int32 m_SkillCd;

        protected Int32 m_SkillLv;

        protected Int32 m_AddQuality;

        protected String m_Desc;

        public Int32 Quality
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

        /// <summary>
        /// 增加属性
        /// </summary>
        public Int32 Attr
        {
            get
            {
                this.Initialize();
                return this.m_Attr;
            }
            protected set
            {
                this.m_Attr = value;
            }
        }

        public Int32 SkillCd
        {
            get
            {
                this.Initialize();
                return this.m_SkillCd;
            }
            protected set
            {
                this.m_SkillCd = value;
            }
        }

        public Int32 SkillLv
        {
            get
            {
                this.Initialize();
                return this.m_SkillLv;
            }
            protected set
            {
                this.m_SkillLv = value;
            }
        }

        /// <summary>
        /// 增战力
        /// </summary>
        public Int32 AddQuality
        {
            get
            {
                this.Initialize();
                return this.m_AddQuality;
            }
            protected set
            {
                this.m_AddQuality = value;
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


        /// <summary>
        /// Turns m_HasBonus off before any getter can call Initialize.
        /// </summary>
        public EmblemRefineConfig()
        {
            this.m_HasBonus = false;
        }

        /// <summary>
        /// Returns false once the row is loaded. Otherwise it fills the fields and returns
        /// base.Initialize.
        /// </summary>
        public override Boolean Initialize()
        {
            if (this.m_Initialized)
            {
                return false;
            }
            // Each column is read under the same name as its property, so renaming a property also
            // means changing its string here. Only setters are used, because a getter here would
            // re-enter Initialize.
            this.Quality = this.QueryInt("Quality");
            this.Item = this.QueryInt("Item");
            this.Amount = this.QueryInt("Amount");
            this.Attr = this.QueryInt("Attr");
            this.SkillCd = this.QueryInt("SkillCd");
            this.SkillLv = this.QueryInt("SkillLv");
            this.AddQuality = this.QueryInt("AddQuality");
            this.Desc = this.QueryString("Desc");

            // The base step runs only after all eight fields hold their column values.
            return base.Initialize();

        }

    }


}
