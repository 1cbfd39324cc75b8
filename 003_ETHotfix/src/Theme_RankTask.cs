/*
 * Pays out score-task rewards for ranking activities, both when the player claims them and when
 * the activity steps or closes. Each class walks task ids within a category group's bounds, marks
 * finished unpaid tasks as bonused, and then collects their rewards. On close or step the
 * collected rewards go out in one SendBonus call instead of being granted directly. The Homo
 * variants stop a group at the first unfinished unpaid task, so later tasks wait for earlier ones,
 * and their DoBonusTask grants that whole run at once while ReceiveAll is true. Theme_RankStepTask
 * instead filters tasks by Reset and the current TaskStep, and settles the old step before
 * clearing progress on each step.
 */
using ETModel;
using System;

namespace ETHotfix
{
    /// <summary>
    /// 冲榜活动积分
    /// </summary>
    public class Theme_RankTask : Theme_Rank
    {
        protected override int BalanceTime => 0;

        protected override void OnClose(Role role, Theme theme)
        {
            // Settlement on close runs only when IsServerActivated holds for the theme; otherwise
            // finished unpaid tasks are left as they are.
            if (IsServerActivated(theme))
            {
                DoExpireTaskBonus(role, theme);
            }
        }

        /// <summary>
        /// On each step only group 0 is settled, through the same per-group walk used on close;
        /// SendBonus is called without the expired argument that close settlement passes.
        /// </summary>
        protected override void OnStep(Role role, Theme theme)
        {
            var category = theme.GetTaskCategory();

            var infos = BonusInfos.Create();

            DoExpireTaskGroup(role, theme, category, 0, infos);

            // SendBonus is called only when at least one task was collected.
            if (!infos.IsEmpty)
            {
                SendBonus(role, theme, infos.Export());
            }
        }

        /// <summary>
        /// Settles every group of the category into one BonusInfos, so the player gets a single
        /// delivery for all groups; expired is forwarded to SendBonus and is not passed to LogTask,
        /// which always gets true here.
        /// </summary>
        protected override void DoExpireTaskBonus(Role role, Theme theme, bool expired = true)
        {
            var category = theme.GetTaskCategory();

            var infos = BonusInfos.Create();

            foreach (var group in category.GetGroups())
            {
                DoExpireTaskGroup(role, theme, category, group, infos);
            }
            if (!infos.IsEmpty)
            {
                SendBonus(role, theme, infos.Export(), expired);
            }
        }

        /// <summary>
        /// Collects every finished, unpaid task from the start index through end in any order: an
        /// unfinished task is skipped and the walk goes on. Example: if the walk starts at 1 with
        /// end 4 and task 2 is unfinished, tasks 1, 3 and 4 are paid.
        /// </summary>
        protected virtual void DoExpireTaskGroup(Role role, Theme theme, ThemeTaskConfigCategory category, int group, BonusInfos infos)
        {
            var (start, end) = category.GetBounds(group);
            var first = Theme.TaskBonusFlag.FirstFalse(theme, end, start);
            // A FirstFalse result of zero or below skips the whole group.
            if (first > 0)
            {
                for (int i = first; i <= end; i++)
                {
                    if (!theme.IsTaskBonused(i) && theme.IsTaskFinish(i))
                    {
                        var config = category.Get(i);
                        // The bonused flag is set only when a config exists, so a task without a
                        // config stays unpaid and is tried again at the next settlement.
                        if (config != null)
                        {
                            // The flag is set before the reward is added, so any later pass over
                            // the same task treats it as paid.
                            theme.SetTaskBonused(i, true);

                            LogTask(role, i, true);

                            infos.Add(config.GetBonusInfos());
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// 冲榜活动积分，同组任务需顺序完成
    /// </summary>
    public class Theme_RankHomoTask : Theme_RankTask
    {
        /// <summary>
        /// When true, claiming one task pays every finished task of its group up to the first
        /// unfinished one; when false, DoBonusTask falls back to the base single-task claim.
        /// </summary>
        protected virtual bool ReceiveAll => true;

        /// <summary>
        /// Same walk as the base class, but the first unpaid task that is not finished ends the
        /// group, keeping same-group tasks in order. Example: walk 1..4 with tasks 1, 2 and 4
        /// finished and 3 not: 1 and 2 are paid, 4 waits until 3 is done.
        /// </summary>
        protected override void DoExpireTaskGroup(Role role, Theme theme, ThemeTaskConfigCategory category, int group, BonusInfos infos)
        {
            var (start, end) = category.GetBounds(group);
            var first = Theme.TaskBonusFlag.FirstFalse(theme, end, start);
            if (first > 0)
            {
                for (int i = first; i <= end; i++)
                {
                    if (!theme.IsTaskBonused(i))
                    {
                        if (!theme.IsTaskFinish(i))
                        {
                            break;
                        }
                        var config = category.Get(i);
                        if (config != null)
                        {
                            theme.SetTaskBonused(i, true);

                            LogTask(role, i, true);

                            infos.Add(config.GetBonusInfos());
                        }
                    }
                }
            }
        }

        public override string DoBonusTask(Role role, int task)
        {
            if (!ReceiveAll)
            {
                return base.DoBonusTask(role, task);
            }
            var theme = role.GetTheme(Index);
            if (theme == null)
            {
                return TLanguage.Activity_Expired;
            }
            // Only the requested task's group is used; the requested task itself is not checked
            // for completion, and the whole ordered run of finished tasks in that group is
            // granted.
            var config = theme.GetTaskConfig(task);
            var category = theme.GetTaskCategory();
            var (start, end) = category.GetBounds(config.Group);
            var first = Theme.TaskBonusFlag.FirstFalse(theme, end, start);
            if (first > 0)
            {
                for (int i = first; i <= end; i++)
                {
                    if (!theme.IsTaskBonused(i))
                    {
                        if (!theme.IsTaskFinish(i))
                        {
                            break;
                        }
                        var cfg = category.Get(i);
                        if (cfg != null)
                        {
                            theme.SetTaskBonused(i, true);

                            // Unlike settlement, each reward is granted straight to the role under
                            // Name one task at a time, and LogTask is called without the expired
                            // flag.
                            role.GiveBonus(cfg.GetBonusInfos(), Name);

                            LogTask(role, i);
                        }
                    }
                }
            }

            // Null signals success; in this branch only a missing theme returns a message.
            return null;
        }
    }

    /// <summary>
    /// 冲榜活动限时积分
    /// </summary>
    public class Theme_RankLimitTask : Theme_Rank
    {
        protected override int BalanceTime => 0;

        /// <summary>
        /// Same close rule as Theme_RankTask; since this class does not override DoExpireTaskBonus,
        /// the inherited settlement runs.
        /// </summary>
        protected override void OnClose(Role role, Theme theme)
        {
            if (IsServerActivated(theme))
            {
                DoExpireTaskBonus(role, theme);
            }
        }
    }

    /// <summary>
    /// 冲榜活动限时积分
    /// </summary>
    public class Theme_RankLimitHomoTask : Theme_RankLimitTask
    {
        protected virtual bool ReceiveAll => true;

        /// <summary>
        /// Settles only group 0, in order, stopping at the first unpaid task that is not finished,
        /// and sends the collected rewards in one delivery with expired forwarded.
        /// </summary>
        protected override void DoExpireTaskBonus(Role role, Theme theme, bool expired = true)
        {
            var category = theme.GetTaskCategory();
            var (start, end) = category.GetBounds(0);
            var first = Theme.TaskBonusFlag.FirstFalse(theme, end, start);
            if (first > 0)
            {
                var infos = BonusInfos.Create();
                for (int i = first; i <= end; i++)
                {
                    if (!theme.IsTaskBonused(i))
                    {
                        if (!theme.IsTaskFinish(i))
                        {
                            break;
                        }
                        var config = category.Get(i);
                        if (config != null)
                        {
                            theme.SetTaskBonused(i, true);

                            LogTask(role, i, true);

                            infos.Add(config.GetBonusInfos());
                        }
                    }
                }
                if (!infos.IsEmpty)
                {
                    SendBonus(role, theme, infos.Export(), expired);
                }
            }
        }

        /// <summary>
        /// Same ordered group claim as Theme_RankHomoTask.DoBonusTask, applied to the requested
        /// task's group.
        /// </summary>
        public override string DoBonusTask(Role role, int task)
        {
            if (!ReceiveAll)
            {
                return base.DoBonusTask(role, task);
            }
            var theme = role.GetTheme(Index);
            if (theme == null)
            {
                return TLanguage.Activity_Expired;
            }
            var config = theme.GetTaskConfig(task);
            var category = theme.GetTaskCategory();
            var (start, end) = category.GetBounds(config.Group);
            var first = Theme.TaskBonusFlag.FirstFalse(theme, end, start);
            if (first > 0)
            {
                for (int i = first; i <= end; i++)
                {
                    if (!theme.IsTaskBonused(i))
                    {
                        if (!theme.IsTaskFinish(i))
                        {
                            break;
                        }
                        var cfg = category.Get(i);
                        if (cfg != null)
                        {
                            theme.SetTaskBonused(i, true);

                            role.GiveBonus(cfg.GetBonusInfos(), Name);

                            LogTask(role, i);
                        }
                    }
                }
            }
            return null;
        }
    }

    /// <summary>
    /// Ranking activity whose non-daily tasks belong to one step at a time; TaskStep records which
    /// step's tasks are current, while daily tasks (Reset 1) count in every step.
    /// </summary>
    public class Theme_RankStepTask : Theme_Rank
    {
        protected override void OnClose(Role role, Theme theme)
        {
            if (IsServerActivated(theme))
            {
                DoExpireTaskBonus(role, theme);
            }
        }

        /// <summary>
        /// Records the opening step as TaskStep so settlement and DoBonusTask accept that step's
        /// tasks from the start.
        /// </summary>
        protected override void OnOpen(Role role, Theme theme)
        {
            base.OnOpen(role, theme);

            SetTaskStep(theme);
        }

        /// <summary>
        /// Order matters: the old step's tasks are settled while TaskStep still names the old step
        /// and before daily tasks, bonus flags and ProgValue are cleared; only then does TaskStep
        /// move to the new step.
        /// </summary>
        protected override void OnStep(Role role, Theme theme)
        {
            //跨步数时，上一阶段日常任务结算
            DoExpireTaskBonus(role, theme);

            theme.ResetDailyTask();
            theme.ClearTaskBonused();
            theme.ProgValue = 0;

            SetTaskStep(theme);
        }

        /// <summary>
        /// Copies the theme's Step into TaskStep; within this class it is the only place TaskStep
        /// is written.
        /// </summary>
        protected virtual void SetTaskStep(Theme theme)
        {
            theme.TaskStep = theme.Step;
        }

        /// <summary>
        /// Pays finished, unpaid, non-free tasks that are either daily or have TaskArg equal to
        /// TaskStep; a null task map sends nothing. Example: with TaskStep 2, a non-daily task with
        /// TaskArg 1 is not paid.
        /// </summary>
        protected override void DoExpireTaskBonus(Role role, Theme theme, bool expired = true)
        {
            var tasks = theme.GetTasks();
            if (tasks != null)
            {
                var infos = BonusInfos.Create();
                foreach (var item in tasks)
                {
                    if (!item.Value.IsFree)
                    {
                        if (item.Value.Reset == 1 || item.Value.TaskArg == theme.TaskStep)
                        {
                            if (!theme.IsTaskBonused(item.Key) && theme.IsTaskFinish(item.Key))
                            {
                                theme.SetTaskBonused(item.Key, true);

                                LogTask(role, item.Key, expired);

                                infos.Add(item.Value.GetBonusInfos());
                            }
                        }
                    }
                }
                if (!infos.IsEmpty)
                {
                    SendBonus(role, theme, infos.Export(), expired);
                }
            }
        }

        /// <summary>
        /// Same as DoExpireTaskBonus but limited to daily tasks, whatever their TaskArg.
        /// </summary>
        protected void DoExpireDailyTaskBonus(Role role, Theme theme, bool expired = true)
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

                            LogTask(role, item.Key, expired);

                            infos.Add(item.Value.GetBonusInfos());
                        }
                    }
                }
                if (!infos.IsEmpty)
                {
                    SendBonus(role, theme, infos.Export(), expired);
                }
            }
        }

        /// <summary>
        /// A non-daily task from another step is refused as not open.
        /// </summary>
        public override string DoBonusTask(Role role, int task)
        {
            var theme = role.GetTheme(Index);
            if (theme == null)
            {
                return TLanguage.Activity_Expired;
            }
            var config = theme.GetTaskConfig(task);
            if (config == null)
            {
                return TLanguage.Activity_NoOpen;
            }
            // Daily tasks pass whatever the step; every other check is left to the base claim.
            if (config.Reset != 1)
            {
                if (theme.TaskStep != config.TaskArg)
                {
                    return TLanguage.Activity_NoOpen;
                }
            }
            return base.DoBonusTask(role, task);
        }
    }
}
