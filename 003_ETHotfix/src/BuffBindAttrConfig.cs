/*
 * Maps a buff type to an attribute name and an ability tag, loaded lazily. Each getter calls
 * Initialize, which on its first run fills all three fields, using QueryEnum for the two enums and
 * QueryString for Attr.
 */
namespace ETHotfix
{
    public class BuffBindAttrConfig : ETModel.IConfig
    {
        protected BuffType m_Buff;

        protected string m_Attr;

        protected ETModel.AbilityTag m_Ability;

        public BuffType Buff
        {
            get
            {
                Initialize();
                return m_Buff;
            }
            protected set
            {
                m_Buff = value;
            }
        }

        public string Attr
        {
            get
            {
                Initialize();
                return m_Attr;
            }
            protected set
            {
                m_Attr = value;
            }
        }

        public ETModel.AbilityTag Ability
        {
            get
            {
                Initialize();
                return m_Ability;
            }
            protected set
            {
                m_Ability = value;
            }
        }

        /// <summary>
        /// Sets m_HasBonus to false, unlike the bonus-bearing rows elsewhere.
        /// </summary>
        public BuffBindAttrConfig() 
        {
			m_HasBonus = false;
		}
        
        public override bool Initialize()
        {
            if (m_Initialized) return false;

			Buff = QueryEnum<BuffType>("Buff");
			Attr = QueryString("Attr");
			Ability = QueryEnum<ETModel.AbilityTag>("Ability");
			return base.Initialize();
        }
    }
}
