/*
 * Turns role events into progress for a task activity. OnInitialized groups the task configs by
 * task type into m_Tasks and m_TaskTypes, then registers OnTaskFinish with ThemeComponent. Each
 * event is matched to configs of its type by the pool's DataKey or ArgType rule and added as
 * progress on the role's theme. OnStep pays out finished, unpaid daily tasks through SendBonus.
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
    public class Theme_Task : Theme_ExpiredTask
    {
        /// <summary>
        /// Task type id to its pool config; when several configs share a TaskId, the last one read
        /// wins.
        /// </summary>
        protected Dictionary<int, ThemeTaskPoolConfig> m_TaskTypes = new Dictionary<int, ThemeTaskPoolConfig>();
        /// <summary>
        /// Map from task type id to all configs of that type; OnInitialized groups configs that
        /// share a TaskId into one list.
        /// </summary>
        protected Dictionary<int, List<ThemeTaskConfig>> m_Tasks = new Dictionary<int, List<ThemeTaskConfig>>();

        protected override void OnInitialized()
        {
            var category = Config.GetTaskCategory();
            // With no category the handler is never registered, so this activity records no
            // progress.
            if (category == null)
            {
                Log.Error("未找到配置" + Config.Task + "，需要生成对应的服务端代码并重新编译。");
                return;
            }

            foreach (var item in category.Values)
            {
                if (!m_Tasks.TryGetValue(item.TaskId, out var list))
                {
                    list = new List<ThemeTaskConfig>();
                    m_Tasks.Add(item.TaskId, list);
                }
                list.Add(item);
                m_TaskTypes[item.TaskId] = item.Task;
            }

            // Registration comes after both maps are filled, so OnTaskFinish can index m_Tasks for
            // any type it finds in m_TaskTypes.
            SingleComponent<ThemeComponent>.Instance.Register(OnTaskFinish);
        }

        /// <summary>
        /// Compiled only in DEBUG builds: for types with a DataKey, it logs an error when configs
        /// of one TaskId carry different TaskArg values.
        /// </summary>
        [Conditional("DEBUG")]
        private void Validate(ThemeTaskConfigCategory category)
        {
            Dictionary<int, int> tasks = new Dictionary<int, int>();
            foreach (var item in category.Values)
            {
                if (!string.IsNullOrEmpty(item.Task.DataKey))
                {
                    if (tasks.TryGetValue(item.TaskId, out var arg))
                    {
                        if (item.TaskArg != arg)
                        {
                            Log.Error($"主题任务配置{category.ConfigType.Name}不支持同时配置多个任务类型{item.TaskId}");
                        }
                    }
                    tasks[item.TaskId] = item.TaskArg;
                }
            }
        }

        /// <summary>
        /// Settles only daily (Reset 1), non-free tasks that are finished and unpaid; their rewards
        /// are sent together without the expired argument.
        /// </summary>
        protected override void OnStep(Role role, Theme theme)
        {
            var tasks = theme.GetTasks();
            if (tasks != null)
            {
                var infos = BonusInfos.Create();
                foreach (var item in tasks)
                {
                    if (!item.Value.IsFree && item.Value.Reset == 1)
                    {
                        if (!theme.IsTaskBonused(item.Key) && theme.IsTaskFinish(item.Key))
                        {
                            theme.SetTaskBonused(item.Key, true);

                            LogTask(role, item.Key, true);

                            infos.Add(item.Value.GetBonusInfos());
                        }
                    }
                }
                if (!infos.IsEmpty)
                {
                    SendBonus(role, theme, infos.Export());
                }
            }
        }

        /// <summary>
        /// Ignores events of a type this activity has no config for, and roles that lack this
        /// theme.
        /// </summary>
        void OnTaskFinish(Role role, int taskId, int value, int taskArg)
        {
            if (!m_TaskTypes.TryGetValue(taskId, out var taskPool))
            {
                return;
            }
            var theme = role.GetTheme(this.Index);
            if (theme != null)
            {
                var taskIds = m_Tasks[taskId];
                // With a DataKey only the first config of the type is credited, and only when the
                // event argument matches its TaskArg exactly.
                if (!string.IsNullOrEmpty(taskPool.DataKey))
                {
                    var taskConf = taskIds[0];
                    if (taskArg == taskConf.TaskArg)
                    {
                        theme.AddTaskProgress(taskConf.Id, value, taskPool);
                    }
                }
                else
                {
                    // Example with configs of TaskArg 3 and 5 and an event argument of 4: Eq
                    // credits neither, Le credits the 5 config, Gt credits the 3 config.
                    switch (taskPool.ArgType)
                    {
                        case TaskArgType.Eq:
                            foreach (var item in taskIds)
                            {
                                if (taskArg == item.TaskArg)
                                {
                                    theme.AddTaskProgress(item.Id, value, taskPool);
                                }
                            }
                            break;
                        case TaskArgType.Le:
                            foreach (var item in taskIds)
                            {
                                if (taskArg <= item.TaskArg)
                                {
                                    theme.AddTaskProgress(item.Id, value, taskPool);
                                }
                            }
                            break;
                        case TaskArgType.Gt:
                            foreach (var item in taskIds)
                            {
                                if (taskArg >= item.TaskArg)
                                {
                                    theme.AddTaskProgress(item.Id, value, taskPool);
                                }
                            }
                            break;
                        default:
                            // Any other positive ArgType credits nothing; zero or negative credits
                            // every config of the type whatever the argument.
                            if (taskPool.ArgType <= 0)
                            {
                                foreach (var item in taskIds)
                                {
                                    theme.AddTaskProgress(item.Id, value, taskPool);
                                }
                            }
                            break;
                    }
                }
            }
        }
    }
}
