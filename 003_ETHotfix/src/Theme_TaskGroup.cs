/*
 * Adds progress to theme tasks from role task events, where each task type id keeps one task
 * config and its pool config, built at initialization; OnTaskFinish is registered with
 * ThemeComponent. Events are filtered by the pool's argument rule against that single config.
 * Unlike the base class, finished but unclaimed task rewards are not paid at expiry.
 */
using ETModel;
using System;
using System.Collections.Generic;
using System.Diagnostics;

namespace ETHotfix
{
    /// <summary>
    /// 任务活动，需要按照不同任务类型监听角色事件并计入进度
    /// </summary>
    public class Theme_TaskGroup : Theme_ExpiredTask
    {
        protected Dictionary<int, ThemeTaskPoolConfig> m_TaskTypes = new Dictionary<int, ThemeTaskPoolConfig>();
        protected Dictionary<int, ThemeTaskConfig> m_Tasks = new Dictionary<int, ThemeTaskConfig>();

        protected override void OnInitialized()
        {
            var category = Config.GetTaskCategory();
            if (category == null)
            {
                Log.Error("未找到配置" + Config.Task + "，需要生成对应的服务端代码并重新编译。");
                return;
            }
            // Compiled only in DEBUG builds; it reports when a non-specific type other than 34
            // appears with different TaskArg values, since m_Tasks keeps only one config per type.
            Validate(category);

            foreach (var item in category.Values)
            {
                // The indexer overwrites, so the last config with a given TaskId is the one used.
                m_Tasks[item.TaskId] = item;
                m_TaskTypes[item.TaskId] = item.Task;
            }

            SingleComponent<ThemeComponent>.Instance.Register(OnTaskFinish);
        }

        [Conditional("DEBUG")]
        private void Validate(ThemeTaskConfigCategory category)
        {
            Dictionary<int, int> tasks = new Dictionary<int, int>();
            foreach (var item in category.Values)
            {
                if (!item.Task.IsSpecific && item.TaskId != 34)
                {
                    if (tasks.TryGetValue(item.TaskId, out var task))
                    {
                        if (task != item.TaskArg)
                        {
                            Log.Error($"主题任务配置{category.ConfigType.Name}任务类型{item.TaskId}不支持不同任务参数({task}/{item.TaskArg})");
                        }
                    }
                    else
                    {
                        tasks.Add(item.TaskId, item.TaskArg);
                    }
                }
            }
        }

        protected override void DoExpireTaskBonus(Role role, Theme theme, bool expired = true)
        {
            //不处理过期的未领任务奖励
        }
        
        void OnTaskFinish(Role role, int taskId, int value, int taskArg)
        {
            if (!m_TaskTypes.TryGetValue(taskId, out var taskPool))
            {
                return;
            }
            var theme = role.GetTheme(this.Index);
            if (theme != null)
            {
                var taskConf = m_Tasks[taskId];
                // Eq, Le and Gt can reject an event; any other ArgType lets it through unchecked.
                // For example, under Le with a config argument of 5, an event argument of 6 is
                // ignored and 4 is counted.
                switch (taskPool.ArgType)
                {
                    case TaskArgType.Eq:
                        if (taskArg != taskConf.TaskArg)
                        {
                            return;
                        }
                        break;
                    case TaskArgType.Le:
                        if (taskArg > taskConf.TaskArg)
                        {
                            return;
                        }
                        break;
                    case TaskArgType.Gt:
                        if (taskArg < taskConf.TaskArg)
                            {
                            return;
                        }
                        break;
                }
                // Progress is keyed by the config's TaskId.
                theme.AddTaskProgress(taskConf.TaskId, value, taskPool);
            }
        }
    }
}
