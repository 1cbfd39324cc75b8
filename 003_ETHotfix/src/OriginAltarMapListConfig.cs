/*
 * Maps each row of OriginAltar/OriginAltarMapListConfig to a single UnlockNum int, read lazily by
 * Initialize the first time the getter runs. The category publishes itself as Instance after
 * base.EndInit.
 */
using ETModel;
using System;
namespace ETHotfix
{
    [ConfigAttribute(-1073741568)]
    public class OriginAltarMapListConfigCategory : ACategory<OriginAltarMapListConfig>
    {
        public static OriginAltarMapListConfigCategory Instance;
        public override Type ConfigType => typeof(OriginAltarMapListConfig);
        public override string ConfigFile => "OriginAltar/OriginAltarMapListConfig";
        public override void EndInit()
        {
            base.EndInit();
            Instance = this;
        }
    }
    public class OriginAltarMapListConfig : IConfig
    {
        protected int m_UnlockNum;

        public int UnlockNum
        {
            get
            {
                Initialize();
                return m_UnlockNum;
            }
            protected set
            {
                m_UnlockNum = value;
            }
        }

        /// <summary>
        /// No bonus columns, so m_HasBonus is false.
        /// </summary>
        public OriginAltarMapListConfig()
        {
            m_HasBonus = false;
        }

        /// <summary>
        /// Reads only UnlockNum; calls made after m_Initialized is set return false and change
        /// nothing.
        /// </summary>
        public override bool Initialize()
        {
            if (m_Initialized)
            {
                return false;
            }
            UnlockNum = this.QueryInt("UnlockNum");
            return base.Initialize();
        }
    }
}
