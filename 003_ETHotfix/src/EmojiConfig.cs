/*
 * Holds one row of the emoji table, a string Key and an int Type, each loaded from its column on
 * the first property read.
 */
namespace ETHotfix
{
    using ETModel;
    public class EmojiConfig : IConfig
    {
        #region Field

        /// <summary>
        /// 表情主键
        /// </summary>
        protected string m_Key;
        /// <summary>
        /// 支持渠道
        /// </summary>
        protected int m_Type;

        #endregion

        #region Property

        /// <summary>
        /// 表情主键
        /// </summary>
        public string Key
        {
            get
            {
                // Reading either property loads both columns, not only the one being read.
                this.Initialize();
                return this.m_Key;
            }
            protected set
            {
                this.m_Key = value;
            }
        }
        /// <summary>
        /// 支持渠道
        /// </summary>
        public int Type
        {
            get
            {
                this.Initialize();
                return this.m_Type;
            }
            protected set
            {
                this.m_Type = value;
            }
        }
        #endregion

        /// <summary>
        /// Only clears m_HasBonus; Key and Type stay unset until a getter or Initialize runs.
        /// </summary>
        public EmojiConfig()
        {
			m_HasBonus = false;
        }

        /// <summary>
        /// Reads both columns once; once m_Initialized is set it returns false and keeps the stored
        /// values.
        /// </summary>
        public override bool Initialize()
        {
            if (m_Initialized)
            {
                return false;
            }

            this.Key = this.QueryString("Key");
            this.Type = this.QueryInt("Type");

            return base.Initialize();
        }
    }
}
