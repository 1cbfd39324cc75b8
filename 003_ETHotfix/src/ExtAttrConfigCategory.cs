/*
 * Loads the extended-attribute table and indexes its rows by their string Key. Callers then look
 * up or test an attribute by name through the singleton Instance.
 */
using ETModel;
using System;
using System.Collections.Generic;

namespace ETHotfix
{
    [ConfigAttribute(-1073741568)]
    public class ExtAttrConfigCategory : ACategory<ExtAttrConfig>
    {
        private static ExtAttrConfigCategory s_Instance;
        private Dictionary<string, ExtAttrConfig> m_Configs;

        /// <summary>
        /// Runs Initialize on the stored category before returning it, so EndInit must already have
        /// set s_Instance. Reading the property earlier dereferences null.
        /// </summary>
        public static ExtAttrConfigCategory Instance
        {
            get { ((ACategory)s_Instance).Initialize(); return s_Instance; }
        }

        public override Type ConfigType => typeof(ExtAttrConfig);
        public override string ConfigFile => "Attr/ExtAttrConfig";

        public override void EndInit()
        {
            base.EndInit();
            s_Instance = this;
        }

        protected override void OnInitialized()
        {
            base.OnInitialized();
            m_Configs = new Dictionary<string, ExtAttrConfig>();
            // When several rows share a Key, the first row visited is kept and later ones are
            // ignored.
            dict.Foreach((key, value) =>
            {
                if (!m_Configs.ContainsKey(value.Key))
                    m_Configs[value.Key] = value;
            });
        }

        /// <summary>
        /// Returns null for an unknown attribute instead of throwing.
        /// </summary>
        public ExtAttrConfig GetConfig(string attr)
        {
            if (m_Configs.TryGetValue(attr, out var config))
                return config;
            return null;
        }

        public bool HasConfig(string attr)
        {
            return m_Configs.ContainsKey(attr);
        }
    }

    public class ExtAttrConfig : IConfig
    {
        public bool Debuff;

        protected string m_Key;
        protected int m_KeyStr;
        protected int m_SubKey;

        public string Key
        {
            get { Initialize(); return m_Key; }
            protected set { m_Key = value; }
        }

        public int KeyStr
        {
            get { Initialize(); return m_KeyStr; }
            protected set { m_KeyStr = value; }
        }

        public int SubKey
        {
            get { Initialize(); return m_SubKey; }
            protected set { m_SubKey = value; }
        }

        public ExtAttrConfig()
        {
            m_HasBonus = false;
        }

        public override bool Initialize()
        {
            if (m_Initialized)
            {
                return false;
            }
            // Key, KeyStr and SubKey come from the short columns a, k and s.
            Key = QueryString("a");
            KeyStr = QueryInt("k");
            SubKey = QueryInt("s");
            return base.Initialize();
        }
    }
}
