/*
 * Holds one row of a themed present-draw table and exposes its No, DrawItem and DrawNum columns as
 * read-only properties. Each getter calls Initialize before returning its field. The first read
 * therefore pulls every column through QueryInt into the protected fields and then defers to
 * ThemeConfig.Initialize.
 */
using ETModel;
using MongoDB.Bson.Serialization.Attributes;
using MongoDB.Bson.Serialization.Options;
using MongoDB.Bson.Serialization;
using MongoDB.Bson;
namespace ETHotfix
{
    /// <summary> 小车送礼</summary>
    public class ThemePresentDrawConfig_05: ThemeConfig, IThemePresentDrawConfig
    {
        
        /// <summary> 备用</summary>
        protected int m_No = default;
        /// <summary> 物品ID</summary>
        protected int m_DrawItem = default;
        /// <summary> 数量</summary>
        protected int m_DrawNum = default;
		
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
		/// <summary> 物品ID </summary>
        public int DrawItem
        {
            get
            {
                Initialize();
                return m_DrawItem;
            }
            protected set
            {
                m_DrawItem = value;
            }
        }
		/// <summary> 数量 </summary>
        public int DrawNum
        {
            get
            {
                Initialize();
                return m_DrawNum;
            }
            protected set
            {
                m_DrawNum = value;
            }
        }

        public ThemePresentDrawConfig_05()
        {
            // No bonus columns are declared on this row, so the constructor sets m_HasBonus to
            // false.
            m_HasBonus = false;
        }

        /// <summary>
        /// Returns false without querying once m_Initialized is set. Otherwise it assigns through
        /// the setters, which touch only the backing fields, so no getter runs again and re-enters
        /// this method.
        /// </summary>
        public override bool Initialize()
        {
            if (m_Initialized)
            {
                return false;
            }
            No = QueryInt("No");
            DrawItem = QueryInt("DrawItem");
            DrawNum = QueryInt("DrawNum");
            return base.Initialize();
        }
    }
}
