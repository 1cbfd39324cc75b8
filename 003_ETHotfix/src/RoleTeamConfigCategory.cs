/*
 * Indexes the loaded RoleTeamConfig rows by positive Group and by positive Theme once loading
 * finishes, and offers lookups by team number, TeamType, group and theme. OnInitialized must run
 * before any group or theme lookup, because those dictionaries are created there. EndInit then
 * publishes the category through the static Instance.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ETModel;

namespace ETHotfix
{
    [Config(-1073741568)]
    public class RoleTeamConfigCategory : ACategory<RoleTeamConfig>
    {
        private Dictionary<int, List<RoleTeamConfig>> m_Groups;
        private Dictionary<int, List<int>> m_GroupIds;
		private Dictionary<int, List<RoleTeamConfig>> m_Themes; //一个主题单个队伍

		public static RoleTeamConfigCategory Instance;

        #region resolver

        protected override void OnInitialized()
        {
            base.OnInitialized();

            m_Themes = new Dictionary<int, List<RoleTeamConfig>>();
			m_Groups = new Dictionary<int, List<RoleTeamConfig>>();
            m_GroupIds = new Dictionary<int, List<int>>();
            // Reading Group and Theme here triggers each config's lazy Initialize. A config can
            // land in both a group list and a theme list; values of 0 or below put it in neither.
            foreach (var config in dict.Values)
            {
                //多队伍
                if (config.Group > 0)
                {
                    if (!m_Groups.TryGetValue(config.Group, out var list))
                    {
                        // Lists are created only when a config is about to be added, so no stored
                        // list is ever empty.
                        list = new List<RoleTeamConfig>(3);
                        m_Groups.Add(config.Group, list);
                    }

                    list.Add(config);
                }

                //主题
                if (config.Theme > 0)
                {
                    if (!m_Themes.TryGetValue(config.Theme, out var list))
                    {
                        list = new List<RoleTeamConfig>(3);
                        m_Themes.Add(config.Theme, list);
                    }

                    list.Add(config);
                }
            }

            // Built after grouping, so each id list has the same order as its config list in
            // m_Groups.
            foreach (var kv in m_Groups)
            {
                m_GroupIds.Add(kv.Key, kv.Value.Select(t => t.Id).ToList());
            }
        }

        #endregion

        public RoleTeamConfig GetConfig(int teamNo)
        {
            return Get(teamNo);
        }

        public RoleTeamConfig GetConfig(TeamType teamType)
        {
            return Get(TeamConfig.GetTeam(teamType));
        }

        public List<RoleTeamConfig> GetConfigs(int group)
        {
            if (m_Groups.TryGetValue(group, out var list))
            {
                return list;
            }

            // Callers get null, not an empty list, for an unknown group.
            return null;
        }

        /// <summary>
        /// 获取某个多队伍数量
        /// </summary>
        public int GetMultiSize(int group)
        {
            if (m_Groups.TryGetValue(group, out var list))
            {
                return list.Count;
            }

            return 0;
        }

        public List<int> GetConfigIds(int group)
        {
            if (m_GroupIds.TryGetValue(group, out var list))
            {
                return list;
            }

            return null;
        }

		public List<RoleTeamConfig> GetConfigsByTheme(int themeId, bool throwIfNoExist = false)
		{
			if (m_Themes.TryGetValue(themeId, out var list))
			{
				return list;
			}
			else if(throwIfNoExist)
			{
				// When the theme has no teams and throwIfNoExist is set, only an error is logged;
				// the method still returns null rather than throwing.
				ThemesConfig themeConfig = ThemesConfigCategory.Instance.Get(themeId);
				Log.Error($"主题活动({themeConfig.Name}/{themeConfig.Id})未在{nameof(RoleTeamConfig)}配置队伍");
			}

			return null;
		}

		public RoleTeamConfig GetConfigByTheme(int themeId)
		{
			if (m_Themes.TryGetValue(themeId, out var list))
			{
				// Index 0 is safe because theme lists are never empty; it is the first config met
				// for the theme during OnInitialized.
				return list[0];
			}

			return null;
		}

        public override Type ConfigType => typeof(RoleTeamConfig);

        public override string ConfigFile => nameof(RoleTeamConfig);

        public override void EndInit()
        {
            base.EndInit();

            Instance = this;
        }
    }
}
