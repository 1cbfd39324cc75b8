/*
 * Builds rows of the Theme/NewSpringSignConfig table on top of ThemeConfig, with a
 * ThemeConfigCategory subclass that loads them and publishes itself as Instance. Group, No, Cond
 * and Desc override ThemeConfig members, while the single bonus id and count are added here. Every
 * getter forces a one-time Initialize before returning its field.
 */
using ETModel;
using System;

namespace ETHotfix
{
    [ConfigAttribute(-1073741568)]
    public class NewSpringSignConfigCategory : ThemeConfigCategory
    {
        public static NewSpringSignConfigCategory Instance;

        public override Type ConfigType => typeof(NewSpringSignConfig);

        public override string ConfigFile => "Theme/NewSpringSignConfig";

        /// <summary>
        /// Instance is set after base.EndInit, never before, and a newer category object replaces
        /// it.
        /// </summary>
        public override void EndInit()
        {
            base.EndInit();
            Instance = this;
        }
    }
    public class NewSpringSignConfig : ThemeConfig
    {
        protected int m_Group;

        protected int m_No;

        protected int m_Cond;

        protected string m_Desc;

        protected int m_BonusId1;

        protected int m_BonusNum1;

        /// <summary>
        /// Because these properties override ThemeConfig, theme code working through the base type
        /// reads the same lazily loaded values.
        /// </summary>
        public override int Group
        {
            get
            {
                Initialize();
                return m_Group;
            }
            protected set
            {
                m_Group = value;
            }
        }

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

        public override string Desc
        {
            get
            {
                Initialize();
                return m_Desc;
            }
            protected set
            {
                m_Desc = value;
            }
        }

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
        /// Marked as carrying a bonus, matching the BonusId1 and BonusNum1 columns.
        /// </summary>
        public NewSpringSignConfig()
        {
            m_HasBonus = true;
        }

        /// <summary>
        /// Returns false early once m_Initialized is set. Otherwise it reads six columns through
        /// the protected setters, avoiding any getter that would call back into this method, and
        /// returns base.Initialize's result.
        /// </summary>
        public override bool Initialize()
        {
            if (m_Initialized)
            {
                return false;
            }
            Group = this.QueryInt("Group");
            No = this.QueryInt("No");
            Cond = this.QueryInt("Cond");
            Desc = this.QueryString("Desc");
            BonusId1 = this.QueryInt("BonusId1");
            BonusNum1 = this.QueryInt("BonusNum1");
            return base.Initialize();
        }
    }
}
