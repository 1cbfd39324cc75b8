/*
 * Loads the emblem skill table and buckets its rows by Group into EmblemSkillGroupConfig objects.
 * A random skill is drawn in two steps: first a quality from CommonConfig.EmblemRates, then a
 * weighted skill from that quality's bucket.
 */
namespace ETHotfix
{
    using System;
    using System.Collections.Generic;

    using ETModel;

    [Config(-1073741568)]
    public class EmblemSkillConfigCategory : ACategory<EmblemSkillConfig>
    {
        private Dictionary<int, EmblemSkillGroupConfig> m_Groups;
        public static EmblemSkillConfigCategory Instance;
        protected override void OnInitialized()
        {
            base.OnInitialized();
            m_Groups = new Dictionary<int, EmblemSkillGroupConfig>();
            dict.Foreach(key =>
            {
                var value = dict[key];
                if (!m_Groups.ContainsKey(value.Group))
                {
                    m_Groups.Add(value.Group, EmblemSkillGroupConfig.Create(value));
                    return;
                }
                m_Groups[value.Group].AddConfig(value);
            });
        }

        public EmblemSkillGroupConfig GetConfig(int quality)
        {
            if (m_Groups.TryGetValue(quality, out var groupConfigs))
            {
                return groupConfigs;
            }

            return null;
        }

        /// <summary>
        /// The value drawn from EmblemRates gets 1 added before it is used as the group key, so a
        /// result of 0 selects quality 1. If no group exists for that quality, group is null and
        /// reading its Configs throws.
        /// </summary>
        public EmblemSkillConfig GetRandomSkill(int exclusion = 0)
        {
            // 随机品质
            int quality = RandomX.I.Select(CommonConfig.EmblemRates) + 1;
            // 根据品质随机技能
            EmblemSkillGroupConfig group = GetConfig(quality);
            // The config whose Id equals exclusion gets weight 0, which takes it out of the draw.
            // The default 0 excludes nothing unless some config has Id 0.
            return RandomX.I.Select(group.Configs, (cfg, weight) => cfg.Id == exclusion ? 0 : cfg.Weight);
        }

        #region 实现接口
        public override Type ConfigType => typeof(EmblemSkillConfig);
        public override string ConfigFile => "Emblem/EmblemSkillConfig";
        #endregion 实现接口

        public override void EndInit()
        {
            base.EndInit();
            EmblemSkillConfigCategory.Instance = this;
        }
    }
}
