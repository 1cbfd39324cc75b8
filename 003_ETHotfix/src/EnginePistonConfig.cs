/*
 * Declares a config category and its EnginePistonConfig row type. Each row holds two integers,
 * Piston and Diamond, loaded from columns of the same names on the first property read. The
 * category reports the row type and a path and sets the static Instance after the base EndInit.
 */
using ETModel;
using System;

namespace ETHotfix
{
	[Config(-1_073_741_568)]
	public class EnginePistonConfigCategory : ACategory<EnginePistonConfig>
	{
		public static EnginePistonConfigCategory Instance;

		public override Type ConfigType
        {
			get { return typeof(EnginePistonConfig); }
		}

        public override string ConfigFile
        {
			// Unlike the other categories here, the path has no folder part.
			get { return "EnginePistonConfig"; }
		}

        public override void EndInit()
		{
			base.EndInit();
			// Assigned after base.EndInit, so Instance stays null until the first load completes.
			Instance = this;

		}
	}

    public class EnginePistonConfig : IConfig
    {

        protected Int32 m_Piston;

        protected Int32 m_Diamond;

        public Int32 Piston
        {
            get
            {
                this.Initialize();
                return this.m_Piston;
            }
            protected set
            {
                this.m_Piston = value;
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


        public EnginePistonConfig()
        {
            this.m_HasBonus = false;
        }

        /// <summary>
        /// Returns false once loaded. Otherwise it sets both fields through setters and returns
        /// base.Initialize.
        /// </summary>
        public override Boolean Initialize()
        {
            if (this.m_Initialized)
            {
                return false;
            }
            this.Piston = this.QueryInt("Piston");
            this.Diamond = this.QueryInt("Diamond");

            return base.Initialize();

        }

    }
}
