/*
 * Describes altar nodes from OriginAltar/OriginAltarNodeConfig. Each row names a Map, an Icon, a
 * Begin flag, a CostNum, a Score and three attribute name/value pairs. The category only supplies
 * the row type and file path and sets Instance when EndInit runs. Every getter goes through
 * Initialize, so the first read of any property loads all eleven columns and later reads return
 * the stored fields.
 */
using ETModel;
using System;
namespace ETHotfix
{
    [ConfigAttribute(-1073741568)]
    public class OriginAltarNodeConfigCategory : ACategory<OriginAltarNodeConfig>
    {
        public static OriginAltarNodeConfigCategory Instance;
        public override Type ConfigType => typeof(OriginAltarNodeConfig);
        public override string ConfigFile => "OriginAltar/OriginAltarNodeConfig";
        /// <summary>
        /// Instance becomes this category only after base.EndInit returns.
        /// </summary>
        public override void EndInit()
        {
            base.EndInit();
            Instance = this;
        }
    }
    public class OriginAltarNodeConfig : IConfig
    {
        /// <summary>
        /// A public int constant fixed at 11; it is not read from the table and Initialize does not
        /// touch it.
        /// </summary>
        public const int UnlockNode = 11;

        protected int m_Map;

        protected int m_Icon;

        protected bool m_Begin;

        protected int m_CostNum;

        protected int m_Score;

        /// <summary>
        /// Attr1 goes with AttrValue1, Attr2 with AttrValue2 and Attr3 with AttrValue3. The names
        /// are strings and the values Fix64, so each pair is read as two separate columns.
        /// </summary>
        protected string m_Attr1;

        protected Fix64 m_AttrValue1;

        protected string m_Attr2;

        protected Fix64 m_AttrValue2;

        protected string m_Attr3;

        protected Fix64 m_AttrValue3;

        public int Map
        {
            get
            {
                Initialize();
                return m_Map;
            }
            protected set
            {
                m_Map = value;
            }
        }

        public int Icon
        {
            get
            {
                Initialize();
                return m_Icon;
            }
            protected set
            {
                m_Icon = value;
            }
        }

        /// <summary>
        /// Begin is the row's only boolean column, read with QueryBoolean.
        /// </summary>
        public bool Begin
        {
            get
            {
                Initialize();
                return m_Begin;
            }
            protected set
            {
                m_Begin = value;
            }
        }

        public int CostNum
        {
            get
            {
                Initialize();
                return m_CostNum;
            }
            protected set
            {
                m_CostNum = value;
            }
        }

        public int Score
        {
            get
            {
                Initialize();
                return m_Score;
            }
            protected set
            {
                m_Score = value;
            }
        }

        public string Attr1
        {
            get
            {
                Initialize();
                return m_Attr1;
            }
            protected set
            {
                m_Attr1 = value;
            }
        }

        public Fix64 AttrValue1
        {
            get
            {
                Initialize();
                return m_AttrValue1;
            }
            protected set
            {
                m_AttrValue1 = value;
            }
        }

        public string Attr2
        {
            get
            {
                Initialize();
                return m_Attr2;
            }
            protected set
            {
                m_Attr2 = value;
            }
        }

        public Fix64 AttrValue2
        {
            get
            {
                Initialize();
                return m_AttrValue2;
            }
            protected set
            {
                m_AttrValue2 = value;
            }
        }

        public string Attr3
        {
            get
            {
                Initialize();
                return m_Attr3;
            }
            protected set
            {
                m_Attr3 = value;
            }
        }

        public Fix64 AttrValue3
        {
            get
            {
                Initialize();
                return m_AttrValue3;
            }
            protected set
            {
                m_AttrValue3 = value;
            }
        }

        /// <summary>
        /// No bonus columns on this row, so m_HasBonus starts false.
        /// </summary>
        public OriginAltarNodeConfig()
        {
            m_HasBonus = false;
        }

        /// <summary>
        /// Skips everything and returns false when m_Initialized is already true. Otherwise it
        /// reads the five leading columns and then the three attribute pairs through the protected
        /// setters; reading via the getters would call Initialize again before any field was set.
        /// It does not set m_Initialized itself and returns base.Initialize's result.
        /// </summary>
        public override bool Initialize()
        {
            if (m_Initialized)
            {
                return false;
            }
            Map = this.QueryInt("Map");
            Icon = this.QueryInt("Icon");
            Begin = this.QueryBoolean("Begin");
            CostNum = this.QueryInt("CostNum");
            Score = this.QueryInt("Score");
            Attr1 = this.QueryString("Attr1");
            AttrValue1 = this.QueryFix64("AttrValue1");
            Attr2 = this.QueryString("Attr2");
            AttrValue2 = this.QueryFix64("AttrValue2");
            Attr3 = this.QueryString("Attr3");
            AttrValue3 = this.QueryFix64("AttrValue3");
            return base.Initialize();
        }
    }
}
