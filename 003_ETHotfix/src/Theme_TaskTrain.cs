/*
 * Task-group theme that pays bonuses for finished but unclaimed entries. On expiry
 * DoExpireTaskBonus gathers per-config final bonuses and, for each task group the step day has
 * reached, the task bonuses whose progress meets their condition, then sends them all together.
 * DoBonusTask pays the enum task on its own and, for any other task, claims every finished
 * non-free task in that task's group at once.
 */
using ETModel;

namespace ETHotfix
{
    public class Theme_TaskTrain : Theme_TaskGroup
    {
        /// <summary>
        /// Task type ids (ThemeTaskPoolConfig ids) this theme singles out. No file fixes the value:
        /// it takes the next id after the last one ThemeTaskPoolConfig defines below 1000.
        /// </summary>
        public enum Task
        {
            大地图冒险诉愿 = 113,
        }

        /// <summary>
        /// Empty, so a step change does nothing for this theme.
        /// </summary>
        protected override void OnStep(Role role, Theme theme)
        {
        }

        protected override void DoExpireTaskBonus(Role role, Theme theme, bool expired = true)
        {
            var infos = BonusInfos.Create();
            foreach (var pair in theme.GetConfigs())
            {
                // Each config is marked bonused before its reward is added, so a later call cannot
                // pay it twice.
                if (!theme.IsBonused(pair.Key) && theme.IsFinish(pair.Key))
                {
                    theme.SetBonused(pair.Key, true);
                    LogToDB(role, pair.Key, expired, false);
                    infos.Add(pair.Value.GetFinalBonusInfos());
                }
            }
            var day = theme.StepDays;
            var category = theme.GetTaskCategory();
            foreach (var group in category.GetGroups())
            {
                // The loop stops at the first group above the step day, so groups must come in
                // ascending order; e.g. StepDays 3 with groups 1, 3, 5 handles 1 and 3 only.
                if (day < group)
                    break;
                var (min, max) = category.GetBounds(group);
                // The scan starts at min2 from FirstFalse; when min2 is above max the group is
                // skipped.
                var min2 = Theme.TaskBonusFlag.FirstFalse(theme, max, min);
                if (max >= min2)
                {
                    for (int i = min2; i <= max; i++)
                    {
                        if (theme.IsTaskBonused(i))
                            continue;
                        var taskConfig = category.Get(i);
                        // A task counts only if its config exists and its progress reaches Cond.
                        if (taskConfig is not null && theme.GetTaskProg(i) >= taskConfig.Cond)
                        {
                            theme.SetTaskBonused(i, true);
                            LogTask(role, i, expired, false);
                            infos.Add(taskConfig.GetBonusInfos());
                        }
                    }
                }
            }
            if (!infos.IsEmpty)
                SendBonus(role, theme, infos.Export(), expired);
        }

        public override string DoBonusTask(Role role, int task)
        {
            var theme = role.GetTheme(Index);
            if (theme is null)
                return "Activity_Expired";
            var taskConfig = theme.GetTaskConfig(task);
            // The enum task is paid alone, straight from its config.
            if (taskConfig.TaskId == (int)Task.大地图冒险诉愿)
            {
                theme.SetTaskBonused(task, true);
                role.GiveBonus(taskConfig.GetBonusInfos(), Name);
                LogTask(role, task, false, false);
            }
            else
            {
                var tasks = theme.GetTasks();
                if (tasks is not null)
                {
                    var infos = BonusInfos.Create();
                    foreach (var pair in tasks)
                    {
                        // Any other task claims its whole group: every non-free, unclaimed,
                        // finished task sharing its Group, except the enum task, is paid in one
                        // GiveBonus.
                        if (!pair.Value.IsFree && !theme.IsTaskBonused(pair.Key) && theme.IsTaskFinish(pair.Key))
                        {
                            if (pair.Value.Group == taskConfig.Group && pair.Value.TaskId != (int)Task.大地图冒险诉愿)
                            {
                                theme.SetTaskBonused(pair.Key, true);
                                LogTask(role, pair.Key, false, false);
                                infos.Add(pair.Value.GetBonusInfos());
                            }
                        }
                    }
                    if (!infos.IsEmpty)
                        role.GiveBonus(infos.Export(), Name);
                }
            }
            // Null means success; errors are returned as string keys.
            return null;
        }
    }
}
