/*
 * Pays a rift ranking and per-stage tasks on a daily-style cycle: each step balances the current
 * RankDate and moves it on, and stop balances the last one. On each role's step, unpaid non-free
 * tasks of the finished stage are mailed, then task state and progress are reset. Rank mails take
 * their bonuses from RiftDailyConfigCategory by stage and rank.
 */
using ETModel;

namespace ETHotfix
{
    /// <summary>
    /// 时空裂隙排行，与每日类型活动规则一致
    /// </summary>
    public class Theme_RiftRank : Theme_Rank
    {
        private static readonly string Mail_RiftTitle = ETModel.Mail.Localize("Mail_RiftTitle");
        private static readonly string Mail_RiftContent = "Mail_RiftContent";

        protected override void StartTimer()
        {
            SetupStepBalance();
        }

        protected override void OnStep(TimeScheduler scheduler)
        {
            Balance(RankDate);
            SetupStepBalance();
        }

        protected override void OnStop(TimeScheduler scheduler)
        {
            Balance(RankDate);
        }

        /// <summary>
        /// Bonuses are paid first because ClearTaskBonused and the ProgValue reset wipe the data
        /// DoExpireTaskBonus checks.
        /// </summary>
        protected override void OnStep(ETModel.Role role, ETModel.Theme theme)
        {
            if (IsServerActivated(theme)) DoExpireTaskBonus(role, theme);
            theme.ClearTaskBonused();
            theme.ProgValue = 0;
        }

        protected override void DoExpireTaskBonus(ETModel.Role role, ETModel.Theme theme, bool expired = true)
        {
            var tasks = theme.GetTasks();
            if (tasks != null)
            {
                BonusInfos bonuses = BonusInfos.Create();
                // Only non-free repeatable tasks of the stage whose TaskArg + 1 equals theme.Step
                // are paid, and only when ProgValue has reached Cond; with Step 2, tasks with
                // TaskArg 1 are checked.
                foreach (var kv in tasks)
                {
                    // 免费任务不在此类发放
                    if (kv.Value.IsFree) continue;
                    // 不可重复任务不在这里发放
                    if (kv.Value.Reset == 1) continue;
                    // 只轮询当前阶段的任务
                    if (kv.Value.TaskArg + 1 != theme.Step) continue;
                    // 奖励已被领取
                    if (theme.IsTaskBonused(kv.Key)) continue;
                    // 进度检查
                    if (theme.ProgValue >= kv.Value.Cond)
                    {
                        // Marked as paid before mailing, so a later pass skips it.
                        theme.SetTaskBonused(kv.Key, true);
                        LogTask(role, kv.Key, expired, false);
                        bonuses.Add(kv.Value.GetBonusInfos());
                    }
                }

                if (!bonuses.IsEmpty)
                {
                    SendBonus(role, theme, bonuses.Export(), expired);
                }
            }
        }

        public override void DoRankBonus(System.Collections.Generic.IEnumerable<ETModel.RankRecord> datas, long time, long rankDate = 0)
        {
            int step = GetStep(rankDate);
            foreach (ETModel.RankRecord data in datas)
            {
                // Ranks without a config for this stage are skipped, instead of ending the loop as
                // in Theme_Rank.
                var config = RiftDailyConfigCategory.Instance.GetRankBonus(step, data.Rank);
                if (config != null)
                {
                    MailComponentSystem.Post(ETModel.Mail.Personal.Create(Mail_RiftTitle, ETModel.Mail.Localize(Mail_RiftContent, data.Rank)).SetAttach(config.GetBonusList(), "时空裂隙", false).SetSendTime(time), data.Guid);
                }
            }
        }
    }
}
