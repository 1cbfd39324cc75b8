/*
 * Maps gift pack rows both ways between their row id and their Type string. This lets callers look
 * up packs by either key, and EndInit publishes the category through Instance.
 */
using System.Collections.Generic;

namespace ETHotfix
{
    [ETModel.Config(ConfigGroup.Main)]
    public partial class GiftPacksConfigCategory : ETModel.ACategory<GiftPacksConfig>
    {
        private Dictionary<string, int> m_Gift2ID;
        private Dictionary<int, string> m_ID2Gift;
        public static GiftPacksConfigCategory Instance;

        protected override void OnInitialized()
        {
            base.OnInitialized();
            m_Gift2ID = new Dictionary<string, int>();
            m_ID2Gift = new Dictionary<int, string>();
            foreach (var keyValuePair in dict)
            {
                // Dictionary.Add throws if two rows share a Type string.
                m_Gift2ID.Add(keyValuePair.Value.Type, keyValuePair.Key);
                m_ID2Gift.Add(keyValuePair.Key, keyValuePair.Value.Type);
            }
        }

        public string GetGiftType(int id)
        {
            // An unknown id gives null.
            return m_ID2Gift.TryGetValue(id, out var type) ? type : null;
        }

        public int GetIDByGiftType(string gift)
        {
            // An unknown gift type gives 0.
            return m_Gift2ID.TryGetValue(gift, out var id) ? id : 0;
        }
        
        public GiftPacksConfig Get(string gift)
        {
            // Resolves the Type string to its id, then returns the row by id. An unknown type
            // gives null.
            return m_Gift2ID.TryGetValue(gift, out var id) ? Get(id) : null;
        }

        public string GetName(int type)
        {
            // The parameter is a row id passed to Get, and a missing row gives a null name.
            return Get(type)?.Name;
        }

        public IEnumerable<string> GetGiftTypes()
        {
            // This returns the key collection of the Type-to-id map, not a copy.
            return m_Gift2ID.Keys;
        }

        public override System.Type ConfigType
        {
            get
            {
                return typeof(ETHotfix.GiftPacksConfig);
            }
        }

        public override string ConfigFile
        {
            get
            {
                return "Giftpack/GiftPacksConfig";
            }
        }

        public override void EndInit()
        {
            base.EndInit();
            Instance = this;
        }
    }
}
