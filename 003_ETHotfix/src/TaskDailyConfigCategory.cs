/*
 * When initialized, indexes the enabled daily task rows by Type. GetConfig looks up one row and
 * GetTasks returns the whole map. Instance is assigned in EndInit.
 */
using ETModel;
using System.Collections.Generic;

namespace ETHotfix
{
    [Config(-1073741568)]
    public class TaskDailyConfigCategory : ACategory<TaskDailyConfig>
    {
        private Dictionary<int, TaskDailyConfig> m_DailyTaskDict;

        public static TaskDailyConfigCategory Instance;
        protected override void OnInitialized()
        {
            base.OnInitialized();
            m_DailyTaskDict = new Dictionary<int, TaskDailyConfig>();
            dict.Foreach((key, value) =>
            {
                if (value.Disable)
                {
                    return;
                }
                // Only the first enabled row for each Type is kept; later duplicates are dropped.
                if (!m_DailyTaskDict.ContainsKey(value.Type))
                {
                    m_DailyTaskDict.Add(value.Type, value);
                }
            });
        }

        public TaskDailyConfig GetConfig(int type)
        {
            if (m_DailyTaskDict.ContainsKey(type))
            {
                return m_DailyTaskDict[type];
            }
            // Returns null when no enabled row has this Type.
            return null;
        }
        public Dictionary<int, TaskDailyConfig> GetTasks()
        {
            // Returns the internal dictionary itself, so any change a caller makes shows up in
            // later GetConfig results.
            return m_DailyTaskDict;
        }
        public override System.Type ConfigType
        {
            get { return typeof(TaskDailyConfig); }
        }
        public override string ConfigFile
        {
            get { return "TaskDailyConfig"; }
        }
        public override void EndInit()
        {
            base.EndInit();
            Instance = this;
        }
    }
}
