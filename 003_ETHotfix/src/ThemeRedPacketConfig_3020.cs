/*
 * Loads the red-packet table Theme/ThemeRedPacketConfig_3020. Its category names
 * ThemeRedPacketConfig_3020 as the row type and, once base EndInit has run, publishes itself as
 * Instance. Each row overrides Loops, No and Name from ThemeConfig, and each getter triggers
 * Initialize, so the first read loads all three columns.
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
    public class ThemeRedPacketConfig_3020Category: ThemeConfigCategory
    {
        /// <summary>
        /// Static, overwritten on every EndInit and null before the first load of this type
        /// completes.
        /// </summary>
        public static ThemeRedPacketConfig_3020Category Instance;

        public override System.Type ConfigType
        {
            get { return typeof (ThemeRedPacketConfig_3020); }
        }
        public override string ConfigFile
        {
            get { return "Theme/ThemeRedPacketConfig_3020"; }
        }
        public override void EndInit()
        {
            
            // Instance is set only after base.EndInit returns, so a throwing base load does not
            // publish this category.
            base.EndInit();
            Instance = this;
        }
    }

    /// <summary> 夜龙舟红包配置</summary>
    public class ThemeRedPacketConfig_3020: ThemeConfig
    {
        
        /// <summary> 单轮抽几次</summary>
        protected int m_Loops = default;
        /// <summary> 备用</summary>
        protected int m_No = default;
        /// <summary> 红包格式长度参数</summary>
        protected string m_Name = default;
		
        public override int Loops
        {
            get
            {
                Initialize();
                return m_Loops;
            }
            protected set
            {
                m_Loops = value;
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
		/// <summary> 红包格式长度参数 </summary>
        public override string Name
        {
            get
            {
                Initialize();
                return m_Name;
            }
            protected set
            {
                m_Name = value;
            }
        }

        public ThemeRedPacketConfig_3020()
        {
            // No bonus pairs exist on this row, hence false.
            m_HasBonus = false;
        }

        /// <summary>
        /// Once m_Initialized is set the call returns false with no queries. Otherwise Loops and No
        /// come from QueryInt and Name, the one string column, from QueryString, before
        /// ThemeConfig.Initialize runs.
        /// </summary>
        public override bool Initialize()
        {
            if (m_Initialized)
            {
                return false;
            }
            Loops = QueryInt("Loops");
            No = QueryInt("No");
            Name = QueryString("Name");
            return base.Initialize();
        }
    }
}
