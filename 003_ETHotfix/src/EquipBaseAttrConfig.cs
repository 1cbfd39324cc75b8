/*
 * Declares a config category and its EquipBaseAttrConfig row type. Each row holds four integers:
 * Quality, Hp, Atk and Defend. The first property read copies all four from columns of the same
 * names through protected setters and then calls the base. Later reads return the stored values.
 * The category reports the row type and a fixed path and sets the static Instance after the base
 * EndInit.
 */
using ETModel;
using System;

namespace ETHotfix
{
    /// <summary>
    /// 装备属性基础表
    /// </summary>
	[Config(-1_073_741_568)]
	public class EquipBaseAttrConfigCategory : ACategory<EquipBaseAttrConfig>
	{
		/// <summary>
		/// Public and static. It is null until EndInit first runs and then refers to the most
		/// recently initialized category.
		/// </summary>
		public static EquipBaseAttrConfigCategory Instance;

		public override Type ConfigType
        {
			get { return typeof(EquipBaseAttrConfig); }
		}

        public override string ConfigFile
        {
			get { return "Equip/EquipBaseAttrConfig"; }
		}

        /// <summary>
        /// The base EndInit completes before Instance is set, so Instance still holds its earlier
        /// value during the base step.
        /// </summary>
        public override void EndInit()
		{
			base.EndInit();
			Instance = this;

		}
	}

    /// <summary>
    /// A row type whose getters each call Initialize, so the first read of any stat loads all four.
    /// </summary>
    public class EquipBaseAttrConfig : IConfig
    {

        protected Int32 m_Quality;

        protected Int32 m_Hp;

        protected Int32 m_Atk;

        protected Int32 m_Defend;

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

        public Int32 Hp
        {
            get
            {
                this.Initialize();
                return this.m_Hp;
            }
            protected set
            {
                this.m_Hp = value;
            }
        }

        public Int32 Atk
        {
            get
            {
                this.Initialize();
                return this.m_Atk;
            }
            protected set
            {
                this.m_Atk = value;
            }
        }

        public Int32 Defend
        {
            get
            {
                this.Initialize();
                return this.m_Defend;
            }
            protected set
            {
                this.m_Defend = value;
            }
        }


        /// <summary>
        /// Turns m_HasBonus off before Initialize first runs.
        /// </summary>
        public EquipBaseAttrConfig()
        {
            this.m_HasBonus = false;
        }

        /// <summary>
        /// Returns false once loaded. Otherwise it fills the four fields through setters, not
        /// getters, which would recurse, and returns base.Initialize.
        /// </summary>
        public override Boolean Initialize()
        {
            if (this.m_Initialized)
            {
                return false;
            }
            this.Quality = this.QueryInt("Quality");
            this.Hp = this.QueryInt("Hp");
            this.Atk = this.QueryInt("Atk");
            this.Defend = this.QueryInt("Defend");

            return base.Initialize();

        }

    }
}
