/*
 * Indexes weekly task rows by their Type, skipping disabled rows, so lookups go by task type
 * rather than by row id. When several enabled rows share a Type, only the first one met while
 * iterating dict is kept.
 */
using ETModel;
using System.Collections.Generic;

namespace ETHotfix
{
    [Config(ConfigSection.StaticConfig)]
    public class TaskWeeklyConfigCategory : ACategory<TaskWeeklyConfig>
    {
        private Dictionary<int, TaskWeeklyConfig> m_WeeklyTaskDict;
        public static TaskWeeklyConfigCategory Instance;
        protected override void OnInitialized()
        {
            base.OnInitialized();
            m_WeeklyTaskDict = new Dictionary<int, TaskWeeklyConfig>();
            dict.Foreach((key, value) =>
            {
                if (value.Disable)
                {
                    return;
                }
                if (!m_WeeklyTaskDict.ContainsKey(value.Type))
                {
                    m_WeeklyTaskDict.Add(value.Type, value);
                }
            });
        }

        /// <summary>
        /// Returns null when no enabled row has this type.
        /// </summary>
        public TaskWeeklyConfig GetConfig(int type)
        {
            if (m_WeeklyTaskDict.ContainsKey(type))
            {
                return m_WeeklyTaskDict[type];
            }

            return null;
        }

        /// <summary>
        /// Returns the internal map, keyed by Type.
        /// </summary>
        public Dictionary<int, TaskWeeklyConfig> GetTasks()
        {
            return m_WeeklyTaskDict;
        }

        public override System.Type ConfigType => typeof(TaskWeeklyConfig);
        public override string ConfigFile => "TaskWeeklyConfig";

        public override void EndInit()
        {
            base.EndInit();
            // Assigned after base.EndInit returns.
            Instance = this;
        }
    }
}
