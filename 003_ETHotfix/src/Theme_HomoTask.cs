/*
 * Homogeneous task theme: every task shares one task type, read from task 1. Matching task
 * completions, filtered by argument, add to one shared progress value. On close, unclaimed tasks
 * are paid in ID order up to the first whose Cond the progress has not reached.
 */
using System;
using System.Collections.Generic;
using ETModel;
using NLog;

namespace ETHotfix
{
    /// <summary>
    /// 同质任务系统
    /// </summary>
    public class Theme_HomoTask : Theme_ExpiredTask
    {
        protected ThemeTaskPoolConfig m_TaskType;
        protected ThemeTaskConfig m_Task;

        protected override void OnInitialized()
        {
            ThemeTaskConfigCategory category = Config.GetTaskCategory();
            if (category == null)
            {
                // Without the task category, nothing is cached and no finish callback is
                // registered, so the theme never gains progress.
                Log.Error($"未找到配置{Config.Task}，需要生成对应的服务端代码并重新编译。");
                return;
            }

            // Task 1 sets the task type and the argument used for every task of this theme.
            ThemeTaskConfig task = category.Get(1);
            m_Task = task;
            m_TaskType = task.Task;
            ThemeComponentSystem.Register(SingleComponent<ThemeComponent>.Instance, OnTaskFinish);
        }

        private void OnTaskFinish(Role role, int taskId, int value, int taskArg)
        {
            // The callback receives every task completion; only the cached task type counts.
            if (taskId != m_TaskType.Id) return;
            Theme theme = role.GetTheme(Index);
            if (theme != null)
            {
                if (m_TaskType.ArgType > 0)
                {
                    // ArgType 1 needs an exact match. Type 2 accepts event arguments up to the
                    // configured one, and type 3 accepts arguments from it upward. Other values do
                    // no filtering. For example, with type 2 and TaskArg 5, an event arg of 7 is
                    // ignored.
                    switch (m_TaskType.ArgType)
                    {
                        case 1:
                            if (m_Task.TaskArg != taskArg)
                                return;
                            break;
                        case 2:
                            if (taskArg > m_Task.TaskArg)
                                return;
                            break;
                        case 3:
                            if (taskArg < m_Task.TaskArg)
                                return;
                            break;
                    }
                }

                theme.AddProgressValue(value);
            }
        }

        protected override void DoExpireTaskBonus(Role role, Theme theme, bool expired = true)
        {
            var tasks = (Dictionary<int, ThemeTaskConfig>)theme.GetTasks();

            if (tasks != null)
            {
                int prog = theme.ProgValue;
                int maxNo = theme.GetMaxTaskId();
                // Scanning starts at the first unclaimed task ID. It is skipped when
                // FirstUnBonusTask does not return a positive number.
                int firstNo = theme.FirstUnBonusTask(maxNo);
                if (firstNo > 0)
                {
                    BonusInfos bonuses = (BonusInfos)BonusInfos.Create();
                    for (int i = firstNo; i <= maxNo; i++)
                    {
                        // Task IDs from firstNo to maxNo must all exist, or the indexer throws.
                        ThemeTaskConfig config = tasks[i];
                        // For example, with progress 250 and Conds 100/200/300, tasks up to Cond
                        // 200 are paid and the scan stops at 300.
                        if (prog < config.Cond) break;
                        if (!theme.IsTaskBonused(i))
                        {
                            theme.SetTaskBonused(i, true);
                            LogTask(role, i, expired, false);
                            bonuses.Add(config.GetBonusInfos());
                        }
                    }
                    if (!bonuses.IsEmpty)
                    {
                        SendBonus(role, theme, bonuses.Export(), expired);
                    }
                }
            }
        }
    }
}
