/*
 * Groups summon score reward rows by Group after loading, and records each group's highest Score
 * and the highest group number. It also maps a loop count to a group through
 * CommonConfig.DrawAccuGroups. Instance is set in EndInit.
 */
using System;
using System.Collections.Generic;
using ETModel;

namespace ETHotfix
{
    [Config(1 << 31 | 1 << 30 | 1 << 8)]
    public class DrawAccuConfigCategory : ACategory<DrawAccuConfig>
    {
        private Dictionary<int, List<DrawAccuConfig>> m_Groups;
        private Dictionary<int, int> m_GroupMaxScore;

        public static DrawAccuConfigCategory Instance;

        /// <summary>
        /// Largest Group seen while loading. It stays 0 if there are no rows.
        /// </summary>
        public int MaxGroup { get; private set; }

        protected override void OnInitialized()
        {
            base.OnInitialized();
            m_Groups = new Dictionary<int, List<DrawAccuConfig>>();
            m_GroupMaxScore = new Dictionary<int, int>();

            foreach (var config in dict.Values)
            {
                m_Groups.Add(config.Group, config);

                var maxScore = m_GroupMaxScore.GetValue(config.Group);
                // Keeps the running maximum of Score per group, which GetMaxGroupScore reads back.
                if (config.Score > maxScore)
                {
                    m_GroupMaxScore[config.Group] = config.Score;
                }

                if (config.Group > MaxGroup)
                {
                    MaxGroup = config.Group;
                }
            }
        }

        public List<DrawAccuConfig> GetConfigs(int group)
        {
            return m_Groups.GetValue(group);
        }

        /// <summary>
        /// 获得高级招募积分分组id
        /// </summary>
        /// <param name="loop"></param>
        /// <returns></returns>
        public int GetGroup(int loop)
        {
            var groups = CommonConfig.DrawAccuGroups;
            // Scans thresholds from the last one down and returns the 1-based position of the
            // highest threshold that loop reaches. Example with thresholds 0, 5, 20 and loop 7: 7
            // < 20 but 7 >= 5, so group 2. A loop below every threshold gives 1.
            for (int i = groups.Length - 1; i >= 0; i--)
            {
                if (loop >= groups[i])
                {
                    return i + 1;
                }
            }
            return 1;
        }

        /// <summary>
        /// 最高积分
        /// </summary>
        public int GetMaxGroupScore(int group)
        {
            return m_GroupMaxScore.GetValue(group);
        }

        public override Type ConfigType => typeof(DrawAccuConfig);

        public override string ConfigFile => "DrawAccuConfig";

        public override void EndInit()
        {
            base.EndInit();
            Instance = this;
        }
    }
}
