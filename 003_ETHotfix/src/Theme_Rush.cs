/*
 * Runs a rush theme whose shared progress is held in a ThemeRushModule, which is fetched from
 * ThemeComponent at initialization and started and stopped with the theme's scheduler. On sync,
 * the module's working progress for this theme is copied to the role's ShareProgValue. At expiry,
 * two tracks are paid: final rewards reached by the role's own progress, then task rewards reached
 * by the higher of the role's own and the module's progress. Both tracks go out in one SendBonus.
 */
using ETModel;
using System;
using System.Linq;

namespace ETHotfix
{
    public class Theme_Rush : Theme_Expired
    {
        protected ThemeRushModule m_Module;

        protected override void OnInitialized()
        {
            // Start, stop and sync all use m_Module, so this lookup has to run first.
            m_Module = SingleComponent<ThemeComponent>.Instance.GetModule<ThemeRushModule>("ThemeRush");
        }

        protected override void OnStart(TimeScheduler scheduler)
        {
            m_Module.Start(this);
        }

        protected override void OnStop(TimeScheduler scheduler)
        {
            m_Module.Stop(this);
        }

        protected override void SyncModule(Role role)
        {
            var theme = role.GetTheme(Index);
            if (theme != null)
            {
                var data = m_Module.GetWorking(ID);
                if (data != null)
                {
                    theme.ShareProgValue = data.ProgValue;
                }
            }
        }

        protected override void DoExpiredBonus(Role role, Theme theme, bool expired = true)
        {
            var info = BonusInfos.Create();

            var progress = theme.ProgValue;

            var maxNo = theme.GetMaxNo();
            // Configs are walked from the first unclaimed index up to GetMaxNo, stopping at the
            // first Cond above progress. For example, with progress 120 and conds 50, 100 and 150
            // in order, the first two are paid.
            var first = theme.FirstUnBonus(maxNo);
            if (first > 0)
            {
                var configs = theme.GetConfigs();
                for (int i = first; i <= maxNo; i++)
                {
                    var config = configs[i];
                    if (progress < config.Cond)
                    {
                        break;
                    }
                    theme.SetBonused(i, true);

                    LogToDB(role, i, expired);

                    info.Add(config.GetFinalBonusInfos());
                }
            }

            // Task rewards are paid only to a role with progress of its own; that progress is then
            // raised to the module's value if the module's is larger.
            if (progress > 0)
            {
                maxNo = theme.GetMaxTaskId();
                first = theme.FirstUnBonusTask(maxNo);
                if (first > 0)
                {
                    progress = Math.Max(progress, m_Module.GetProgress(theme));

                    var tasks = theme.GetTasks();
                    for (int i = first; i <= maxNo; i++)
                    {
                        var task = tasks[i];
                        if (progress < task.Cond)
                        {
                            break;
                        }

                        theme.SetTaskBonused(i, true);

                        LogTask(role, i, expired);

                        info.Add(task.GetBonusInfos());
                    }

                }
            }

            if (!info.IsEmpty)
            {
                SendBonus(role, theme, info.Export(), expired);
            }
        }

        public override string DoBonusTask(Role role, int task)
        {
            var theme = role.GetTheme(Index);
            if (theme == null)
            {
                return TLanguage.Activity_Expired;
            }
            // A role with no progress of its own gets Activity_RushNone, which matches the expiry
            // rule that pays tasks only when progress is above 0.
            if (theme.ProgValue <= 0)
            {
                return TLanguage.Activity_RushNone;
            }

            return base.DoBonusTask(role, task);
        }
    }
}
