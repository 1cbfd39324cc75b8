/*
 * When initialized, groups the spring shop theme rows by their Group value into ThemeGroupData
 * objects. It serves them either as a list or by group id. Instance is assigned in EndInit.
 */
using System.Collections.Generic;
using System.Linq;
using ETModel;

namespace ETHotfix
{
    [Config(-1073741568)]
    public class SpringShopConfigCategory : ThemeConfigCategory
    {
        /// <summary>
        /// Snapshot of m_Groups.Values taken once at the end of OnInitialized; GetGroups returns
        /// this same list on every call.
        /// </summary>
        private List<ThemeGroupData> m_List;
        private Dictionary<int, ThemeGroupData> m_Groups;
        public static SpringShopConfigCategory Instance;
        protected override void OnInitialized()
        {
            base.OnInitialized();

            m_Groups = new Dictionary<int, ThemeGroupData>();

            foreach (var config in dict.Values)
            {
                if (!m_Groups.TryGetValue(config.Group, out ThemeGroupData group))
                {
                    // The group is created from the first row with this Group, and that row is
                    // then added below like any other.
                    group = ThemeGroupData.Create(config);
                    m_Groups[config.Group] = group;
                }
                // The cast throws if a row in dict is not a SpringShopConfig.
                group.Add((SpringShopConfig)config);
            }

            m_List = m_Groups.Values.ToList();
        }
        public List<ThemeGroupData> GetGroups()
        {
            return m_List;
        }
        public ThemeGroupData GetGroup(int group)
        {
            return m_Groups.GetValue(group);
        }
        public override System.Type ConfigType
        {
            get { return typeof(SpringShopConfig); }
        }
        public override string ConfigFile
        {
            get { return "Theme/SpringShopConfig"; }
        }
        public override void EndInit()
        {
            base.EndInit();
            Instance = this;
        }
    }
}
