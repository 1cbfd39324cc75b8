/*
 * Task rewards for an appointment-style theme that add a VIP extra on top of each task's normal
 * bonus. VIP status comes from the role's theme of type 211. Three claim paths exist: a single
 * task, a task group, or all tasks. A fourth path pays finished but unclaimed tasks when the theme
 * expires. The batch paths skip free tasks and tasks already claimed or not finished. They mark
 * each qualifying task as claimed before granting, so the same task is not paid twice. Methods
 * return null on success or the localization key "Activity_Expired" when the role no longer has
 * the theme.
 */
using System.Collections.Generic;
using ETModel;

namespace ETHotfix
{
    public class Theme_AppointmentTask : Theme_Task
    {
        public override string DoBonusTask(Role role, int task)
        {

            Theme theme = role.GetTheme(Index);
            if (theme == null)
                return "Activity_Expired";

            // The task is marked claimed before any reward is given, so a repeated claim finds it
            // already bonused.
            theme.SetTaskBonused(task, true);
            ThemeTaskConfig config = theme.GetTaskConfig(task);
            role.GiveBonus(config.GetBonusInfos(), Name);
            // VIP status is read from the role's theme of type 211. If that theme is absent, no
            // extra is granted.
            var domain = role.GetThemeByType(211);
            if (domain != null && domain.IsVip)
            {
                SpringAppointmentTaskConfig vipConfig = config as SpringAppointmentTaskConfig;
                // The VIP extra is granted only when both the item id and the count are positive,
                // e.g. VipBonus 1002 with VipNum 50 gives 50 of item 1002.
                if (vipConfig.VipBonus > 0 && vipConfig.VipNum > 0)
                {
                    BonusInfo vipBonus = BonusInfo.Build(vipConfig.VipBonus, vipConfig.VipNum);
                    role.GiveBonus(vipBonus, Name);
                }
            }
            LogTask(role, task, false, false);
            return null;
        }

        public override string DoBonusGroupTasks(Role role, int group)
        {
            Theme theme = role.GetTheme(Index);
            if (theme == null)
                return "Activity_Expired";

            List<ThemeTaskConfig> tasks = theme.GetTaskCategory().GetTasks(group);
            if (tasks != null)
            {
                // VIP status is read once before the loop and applies to every task in the group.
                bool isVip = role.GetThemeByType(211)?.IsVip ?? false;
                // Normal bonuses are collected here and granted in one GiveBonus call after the
                // loop.
                BonusInfos bonuses = (BonusInfos)BonusInfos.Create();
                foreach (ThemeTaskConfig config in tasks)
                {
                    if (!config.IsFree && !theme.IsTaskBonused(config.Id) && theme.IsTaskFinish(config.Id))
                    {
                        theme.SetTaskBonused(config.Id, true);
                        LogTask(role, config.Id, false, false);
                        bonuses.Add(config.GetBonusInfos());
                        if (isVip)
                        {
                            SpringAppointmentTaskConfig vipConfig = config as SpringAppointmentTaskConfig;
                            if (vipConfig.VipBonus > 0 && vipConfig.VipNum > 0)
                            {
                                BonusInfo vipBonus = BonusInfo.Build(vipConfig.VipBonus, vipConfig.VipNum);
                                // In the group path the VIP extra goes straight to the role for
                                // each task, separate from the merged grant below.
                                role.GiveBonus(vipBonus, Name);
                            }
                        }
                    }
                }
                // Nothing is granted when no task in the group qualified.
                if (!bonuses.IsEmpty)
                {
                    role.GiveBonus(bonuses.Export(), Name);
                }
            }

            return null;
        }

        public override string DoBonusTasks(Role role)
        {
            Theme theme = role.GetTheme(Index);
            if (theme == null)
                return "Activity_Expired";

            Dictionary<int, ThemeTaskConfig> tasks = theme.GetTasks();
            if (tasks != null)
            {
                // VIP status is read once before the loop and applies to every task.
                bool isVip = role.GetThemeByType(211)?.IsVip ?? false;
                BonusInfos bonuses = (BonusInfos)BonusInfos.Create();
                foreach (var task in tasks)
                {
                    if (!task.Value.IsFree && !theme.IsTaskBonused(task.Key) && theme.IsTaskFinish(task.Key))
                    {
                        theme.SetTaskBonused(task.Key, true);
                        LogTask(role, task.Key, false, false);
                        bonuses.Add(task.Value.GetBonusInfos());
                        if (isVip)
                        {
                            SpringAppointmentTaskConfig vipConfig = task.Value as SpringAppointmentTaskConfig;
                            if (vipConfig.VipBonus > 0 && vipConfig.VipNum > 0)
                            {
                                BonusInfo vipBonus = BonusInfo.Build(vipConfig.VipBonus, vipConfig.VipNum);
                                // Here the VIP extra joins the merged bonus set, so the normal and
                                // VIP rewards are granted together in one call.
                                bonuses.Add(vipBonus);
                            }
                        }
                    }
                }
                if (!bonuses.IsEmpty)
                {
                    role.GiveBonus(bonuses.Export(), Name);
                }
            }

            return null;
        }

        /// <summary>
        /// Pays, on expiry, every finished, unclaimed, non-free task, using the same VIP rule. The
        /// merged rewards go through SendBonus, which is passed the expired flag. The same flag is
        /// passed to LogTask.
        /// </summary>
        protected override void DoExpireTaskBonus(Role role, Theme theme, bool expired = true)
        {
            var tasks = theme.GetTasks();
            if (tasks != null)
            {
                bool isVip = role.GetThemeByType(211)?.IsVip ?? false;
                BonusInfos bonuses = (BonusInfos)BonusInfos.Create();

                foreach (var task in tasks)
                {
                    if (!task.Value.IsFree && !theme.IsTaskBonused(task.Key) && theme.IsTaskFinish(task.Key))
                    {
                        theme.SetTaskBonused(task.Key, true);
                        LogTask(role, task.Key, expired, false);
                        bonuses.Add(task.Value.GetBonusInfos());

                        if (isVip)
                        {
                            SpringAppointmentTaskConfig vipConfig = task.Value as SpringAppointmentTaskConfig;
                            if (vipConfig.VipBonus > 0 && vipConfig.VipNum > 0)
                            {
                                BonusInfo vipBonus = BonusInfo.Build(vipConfig.VipBonus, vipConfig.VipNum);
                                bonuses.Add(vipBonus);
                            }
                        }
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
