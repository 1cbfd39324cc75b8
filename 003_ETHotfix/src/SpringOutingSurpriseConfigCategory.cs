/*
 * Loads the spring outing surprise theme rows and indexes them by GameSys, so GetGameConfig can
 * find the row for a given system id. Instance is assigned in EndInit.
 */
using System.Collections.Generic;
using ETModel;

namespace ETHotfix
{
    [Config(-1073741568)]
    public class SpringOutingSurpriseConfigCategory : ThemeConfigCategory
    {
        private Dictionary<int, SpringOutingSurpriseConfig> m_GameCfg;
        public static SpringOutingSurpriseConfigCategory Instance;
        protected override void OnInitialized()
        {
            base.OnInitialized();
            m_GameCfg = new Dictionary<int, SpringOutingSurpriseConfig>();
            dict.Foreach((k, v) =>
            {
                SpringOutingSurpriseConfig config = v as SpringOutingSurpriseConfig;
                // Only the first row seen for each GameSys is kept; later rows with the same
                // GameSys are ignored.
                if (!m_GameCfg.ContainsKey(config.GameSys))
                    m_GameCfg.Add(config.GameSys, config);
            });
        }
        public SpringOutingSurpriseConfig GetGameConfig(int unlockKind)
        {
            // unlockKind is matched against GameSys, and an unknown value returns null.
            if (m_GameCfg.TryGetValue(unlockKind, out var record))
            {
                return record;
            }
            return null;
        }
        public override System.Type ConfigType
        {
            get { return typeof(SpringOutingSurpriseConfig); }
        }
        public override string ConfigFile
        {
            get { return "Theme/SpringOutingSurpriseConfig"; }
        }
        public override void EndInit()
        {
            base.EndInit();
            Instance = this;
        }
    }
}
