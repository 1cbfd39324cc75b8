/*
 * Pays task rewards where VIP status is decided per task group, so a role can be VIP in one group
 * and not in another. A claim can cover a single task, one group or every group. It checks which
 * tasks are finished and picks the full VIP reward, the VIP-only remainder or the basic reward. It
 * then sets the matching flags so each part is paid once. Group claims collect everything into one
 * BonusInfos and grant it in a single call.
 */
using ETModel;
using System.Collections.Generic;

namespace ETHotfix
{
    public class Activity_GroupVip : AActivityHandler
    {
        public override string DoBonusTask(Role role, int task)
        {
            var activity = role.GetActivity<ActivityGroupVip>(ID);
            if (activity == null)
                return Activity_Expired;

            // An unknown task and an unfinished task both report Activity_AllBonused.
            var config = activity.GetTaskConfig(task);
            if (config == null || !activity.IsTaskFinish(task))
                return Activity_AllBonused;
            // VIP status is looked up for the task's own group.
            if (activity.InVip(config.Group))
            {
                if (activity.IsTaskVipBonused(task))
                    return Activity_AllBonused;
                List<BonusInfo> bonusInfos;
                // When the basic part is already paid only the VIP part is given; otherwise the
                // full reward covers both, and the basic flag is set too so it cannot be claimed
                // again.
                if (activity.HasBasicBonus && activity.IsTaskBonused(task))
                    bonusInfos = config.GetVipBonusInfos();
                else
                    bonusInfos = config.GetBonusInfos();
                activity.SetTaskVipBonused(task, true);
                if (activity.HasBasicBonus)
                    activity.SetTaskBonused(task, true);
                role.GiveBonus(bonusInfos, Name);
                LogTask(role, activity, task, false, true);
            }
            else
            {
                // This branch pays the basic part without consulting HasBasicBonus and sets only
                // the basic flag, so a later VIP claim can still pay the VIP part.
                if (activity.IsTaskBonused(task))
                    return Activity_AllBonused;
                activity.SetTaskBonused(task, true);
                role.GiveBonus(config.GetBasicBonusInfo(), Name, 0);
                LogTask(role, activity, task, false);
            }
            return null;
        }

        /// <summary>
        /// 任务领奖
        /// </summary>
        public override string DoBonusTaskAll(Role role, int group)
        {
            var activity = role.GetActivity<ActivityGroupVip>(ID);
            if (activity == null)
                return Activity_Expired;

            BonusInfos bonusInfos = BonusInfos.Create();
            var category = activity.GetTaskCategory();
            // A group of zero or less means every group of the task category is claimed in one
            // pass.
            if (group > 0)
            {
                TryBonusTaskGroup(role, activity, bonusInfos, category, group);
            }
            else
            {
                var groups = category.GetGroupTasks();
                foreach (int key in groups.Keys)
                {
                    TryBonusTaskGroup(role, activity, bonusInfos, category, key);
                }
            }

            if (bonusInfos.IsEmpty)
                return Activity_AllBonused;
            role.GiveBonus(bonusInfos.Export(), Name);

            return null;
        }

        protected void TryBonusTaskGroup(Role role, ActivityGroupVip activity, BonusInfos infos, ActivityTaskConfigCategory category, int group)
        {
            var lower = category.GetLower(group);
            var upper = category.GetUpper(group);
            if (activity.InVip(group))
            {
                // Claiming starts at the index FirstFalse gives for VIP flags between lower and
                // upper and stops at the first unfinished task, so tasks are paid in order.
                var from = Activity.TaskVipBonusFlag.FirstFalse(activity, upper, lower);
                if (from <= upper)
                {
                    for (int i = from; i <= upper; i++)
                    {
                        if (!activity.IsTaskFinish(i))
                            break;
                        if (!activity.IsTaskVipBonused(i))
                        {
                            ActivityTaskConfig config = category.Get(i);
                            // Same split as the single-task claim: the VIP-only part if the basic
                            // part is already paid, the full reward otherwise.
                            if (activity.HasBasicBonus && activity.IsTaskBonused(i))
                                infos.Add(config.GetVipBonusInfos());
                            else
                                infos.Add(config.GetBonusInfos());
                            activity.SetTaskVipBonused(i, true);
                            if (activity.HasBasicBonus)
                                activity.SetTaskBonused(i, true);
                            LogTask(role, activity, i, false, true);
                        }
                    }
                }
            }
            else if (activity.HasBasicBonus)
            {
                // Groups where the role is not VIP pay only the basic part, and only when the
                // activity has one; with neither VIP nor a basic bonus, a group adds nothing.
                var from = Activity.TaskBonusFlag.FirstFalse(activity, upper, lower);
                if (from <= upper)
                {
                    for (int i = from; i <= upper; i++)
                    {
                        if (!activity.IsTaskFinish(i))
                            break;
                        if (!activity.IsTaskBonused(i))
                        {
                            ActivityTaskConfig config = category.Get(i);
                            infos.Add(config.GetBasicBonusInfo());
                            activity.SetTaskBonused(i, true);
                            LogTask(role, activity, i, false);
                        }
                    }
                }
            }
        }
    }
}
