/*
 * Loads the red-packet table Theme/ThemeRedPacketConfig, whose category binds ThemeRedPacketConfig
 * rows and exposes itself through the static Instance after base EndInit. Each row overrides the
 * ThemeConfig members Loops, No and Name. Every getter calls Initialize, which fills all three
 * fields on the first read and then defers to ThemeConfig.Initialize.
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
    public class ThemeRedPacketConfigCategory: ThemeConfigCategory
    {
        /// <summary>
        /// Static and reassigned by every EndInit of this type, so it is null until one load
        /// finishes.
        /// </summary>
        public static ThemeRedPacketConfigCategory Instance;

        public override System.Type ConfigType
        {
            get { return typeof (ThemeRedPacketConfig); }
        }
        public override string ConfigFile
        {
            get { return "Theme/ThemeRedPacketConfig"; }
        }
        public override void EndInit()
        {
            
            base.EndInit();
            Instance = this;
        }
    }

    /// <summary> 积分红包</summary>
    public class ThemeRedPacketConfig: ThemeConfig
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

        public ThemeRedPacketConfig()
        {
            // This row has no bonus columns, so m_HasBonus is false.
            m_HasBonus = false;
        }

        /// <summary>
        /// Name is the only text column and is read with QueryString, while Loops and No use
        /// QueryInt. A repeat call returns false at once because the m_Initialized guard skips
        /// every query.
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
