/*
 * Loads another present-draw table. The category binds ThemePresentDrawConfig_06 rows to
 * Theme/ThemePresentDrawConfig_06 and, after base EndInit, publishes itself through the static
 * Instance. Each row exposes No, DrawItem and DrawNum. Every getter calls Initialize, which fills
 * all three fields from QueryInt on the first read and then hands off to ThemeConfig.Initialize.
 */
using System;
using ETModel;
using MongoDB.Bson.Serialization.Attributes;
using MongoDB.Bson.Serialization.Options;
using MongoDB.Bson.Serialization;
using MongoDB.Bson;
namespace ETHotfix
{
    [ConfigAttribute(-1073741568)]
    public class ThemePresentDrawConfig_06Category: ThemeConfigCategory
    {
        /// <summary>
        /// Static and overwritten by each EndInit, so it is null until a category of this type
        /// finishes loading, and it then points at the last one loaded.
        /// </summary>
        public static ThemePresentDrawConfig_06Category Instance;

        public override System.Type ConfigType
        {
            get { return typeof (ThemePresentDrawConfig_06); }
        }
        public override string ConfigFile
        {
            get { return "Theme/ThemePresentDrawConfig_06"; }
        }
        /// <summary>
        /// base.EndInit runs before Instance is assigned, so if the base load throws, Instance
        /// keeps its earlier value.
        /// </summary>
        public override void EndInit()
        {
            
            base.EndInit();
            Instance = this;
        }
    }

    /// <summary> 海王送礼</summary>
    public class ThemePresentDrawConfig_06: ThemeConfig, IThemePresentDrawConfig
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

        public ThemePresentDrawConfig_06()
        {
            m_HasBonus = false;
        }

        /// <summary>
        /// Example: reading DrawNum on a fresh row runs all three QueryInt calls once, and later
        /// reads return the stored field while m_Initialized stays set.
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
