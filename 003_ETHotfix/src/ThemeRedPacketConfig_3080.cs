/*
 * Loads the red-packet table Theme/ThemeRedPacketConfig_3080. The category binds
 * ThemeRedPacketConfig_3080 as the row type and, after base EndInit, exposes itself through the
 * static Instance. Each row overrides the Loops, No and Name members of ThemeConfig, and every
 * getter calls Initialize, so the first read loads the whole row.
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
    public class ThemeRedPacketConfig_3080Category: ThemeConfigCategory
    {
        /// <summary>
        /// Static; it is replaced on every EndInit of this type and stays null until the first one
        /// completes.
        /// </summary>
        public static ThemeRedPacketConfig_3080Category Instance;

        public override System.Type ConfigType
        {
            get { return typeof (ThemeRedPacketConfig_3080); }
        }
        public override string ConfigFile
        {
            get { return "Theme/ThemeRedPacketConfig_3080"; }
        }
        public override void EndInit()
        {
            
            // base.EndInit comes first, so Instance is never assigned when that call throws.
            base.EndInit();
            Instance = this;
        }
    }

    /// <summary> 诸神红包配置</summary>
    public class ThemeRedPacketConfig_3080: ThemeConfig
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

        public ThemeRedPacketConfig_3080()
        {
            // The row has no bonus columns, so the flag is false.
            m_HasBonus = false;
        }

        /// <summary>
        /// With m_Initialized already set, the call returns false and runs no query. Otherwise
        /// Loops and No use QueryInt, Name uses QueryString, and the result of
        /// ThemeConfig.Initialize is returned.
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
