/*
 * Maps each attribute row's Key to the row so attributes can be looked up by name, and exposes the
 * category through Instance after EndInit.
 */
using System.Collections.Generic;

namespace ETHotfix
{
    [ETModel.Config(-1073741568)]
    public class PlayerAttrConfigCategory : ETModel.ACategory<PlayerAttrConfig>
    {
        public static PlayerAttrConfigCategory Instance;
        private Dictionary<string, PlayerAttrConfig> m_Attrs;
        protected override void OnInitialized()
        {
            base.OnInitialized();
            m_Attrs = new Dictionary<string, PlayerAttrConfig>();
            dict.Foreach(delegate (int key, PlayerAttrConfig value)
            {
                // Reading value.Key loads each row. Dictionary.Add throws on a duplicate or null
                // Key, so keys must be unique and present.
                m_Attrs.Add(value.Key, value);
            });
        }

        public int GetAttrIndex(string attr)
        {
            PlayerAttrConfig config;
            if (m_Attrs.TryGetValue(attr, out config))
            {
                return config.Id;
            }
            // 0 stands for an unknown attribute name.
            return 0;
        }

        public PlayerAttrConfig GetConfig(string attr)
        {
            PlayerAttrConfig config;
            if (m_Attrs.TryGetValue(attr, out config))
            {
                return config;
            }
            // Returns null for unknown names, where GetAttrIndex returns 0.
            return null;
        }

        public bool IsPlayerAttr(string attr)
        {
            return m_Attrs.ContainsKey(attr);
        }

        public override System.Type ConfigType { get { return typeof(PlayerAttrConfig); } }
        public override string ConfigFile { get {return "Attr/PlayerAttrConfig"; } }
        public override void EndInit()
        {
            base.EndInit();
            Instance = this;
        }
    }
}
