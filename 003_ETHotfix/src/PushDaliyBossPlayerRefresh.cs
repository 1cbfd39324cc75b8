/*
 * Handles the PushDaliyBossPlayerRefresh push for a role by mailing the daily-boss fill rewards it
 * has not yet claimed. The role's ServerRewardId marks the first unclaimed tier. The handler reads
 * it and resets it to 0, then looks up the reward config from the activity start time in p1 and
 * the boss level in p3. It merges the bonuses of every tier from that index to the end of
 * CommonConfig.ThemeBossFills into one mail.
 */
using ETModel;
using System.Collections.Generic;

namespace ETHotfix
{
    public class PushDaliyBossPlayerRefresh:IPushHandler
    {
        private static readonly string Mail_DailyBossFillTitle= Mail.Localize("Mail_DailyBossFillTitle");
        private static readonly string Mail_DailyBossFillContent = Mail.Localize("Mail_DailyBossFillContent");

        public override string Name => "PushDaliyBossPlayerRefresh";

        public override async ETTask Run(Role role, DData args)
        {
            int serverRewardId = role.DailyBossInfo.ServerRewardId;
            //将数据置成0
            role.DailyBossInfo.ServerRewardId = 0;
            int count = CommonConfig.ThemeBossFills.Length;
            // An index at or past the number of fill tiers means nothing is left, so no config
            // lookup or mail happens.
            if (serverRewardId < count)
            {
                int bossLevel = args.QueryInt("p3", 0);
                int activityId = DailyBossConfig.GetDailyBossId(DailyBossConfig.ToStartTime(args.QueryLong("p1",0L)));
                var config = DailyBossTargetRewardConfigCategory.Instance.GetConfig(activityId, bossLevel);
                if (config == null)
                {
                    Log.Error($"活动Boss配置了错误的全服奖励: {activityId} | {bossLevel}");
                }
                else
                {
                    List<BonusInfo> bonusInfos = new List<BonusInfo>();
                    // With 5 tiers and ServerRewardId 2, tiers 2, 3 and 4 are merged; tiers
                    // without a bonus list are skipped.
                    for (int i = serverRewardId; i < count; i++)
                    {
                        var list = config.GetBonus(i);
                        if (list != null)
                        {
                            bonusInfos.AddRange(list);
                        }
                    }
                    // No mail is sent when every remaining tier is empty.
                    if (bonusInfos.Count > 0)
                    {
                        MailComponentSystem.Post(Mail.Personal.Create(Mail_DailyBossFillTitle, Mail_DailyBossFillContent)
                            .SetAttach(bonusInfos, "魔物每日奖励"), role.Guid);
                    }
                }
            }
            
            await ETTask.CompletedTask;
        }
    }
}
