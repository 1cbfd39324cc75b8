/*
 * Declares a config category and its EngineTalentAttrConfig row type, both built on the BaseAttr
 * base classes. A row overrides Attr, as a string, and Value, as a Fix64, and adds an integer
 * Cond. All three are read from their columns on the first property access. The category reports
 * the row type and a path and sets the static Instance after the base EndInit.
 */
using ETModel;
using System;

namespace ETHotfix
{
	/// <summary>
	/// A category derived from BaseAttrConfigCategory that adds only the row type, the path and
	/// Instance.
	/// </summary>
	[Config(-1_073_741_568)]
	public class EngineTalentAttrConfigCategory : BaseAttrConfigCategory
	{
		public static EngineTalentAttrConfigCategory Instance;

		public override Type ConfigType
        {
			get { return typeof(EngineTalentAttrConfig); }
		}

        public override string ConfigFile
        {
			get { return "Attr/EngineTalentAttrConfig"; }
		}

        public override void EndInit()
		{
			base.EndInit();
			Instance = this;

		}
	}

    public class EngineTalentAttrConfig : BaseAttrConfig
    {

        protected String m_Attr;

        protected Fix64 m_Value;

        protected Int32 m_Cond;

        /// <summary>
        /// Attr and Value override BaseAttrConfig, so code that reads rows through the base type
        /// gets these column values.
        /// </summary>
        public override String Attr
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

        public override Fix64 Value
        {
            get
            {
                this.Initialize();
                return this.m_Value;
            }
            protected set
            {
                this.m_Value = value;
            }
        }

        /// <summary>
        /// Cond is the only member not inherited from BaseAttrConfig, so it needs an
        /// EngineTalentAttrConfig reference to read.
        /// </summary>
        public Int32 Cond
        {
            get
            {
                this.Initialize();
                return this.m_Cond;
            }
            protected set
            {
                this.m_Cond = value;
            }
        }


        public EngineTalentAttrConfig()
        {
            this.m_HasBonus = false;
        }

        /// <summary>
        /// Returns false once loaded. Otherwise it reads Attr as text, Value through QueryFix64 and
        /// Cond as an integer, then returns base.Initialize.
        /// </summary>
        public override Boolean Initialize()
        {
            if (this.m_Initialized)
            {
                return false;
            }
            this.Attr = this.QueryString("Attr");
            this.Value = this.QueryFix64("Value");
            this.Cond = this.QueryInt("Cond");

            return base.Initialize();

        }

    }

}
