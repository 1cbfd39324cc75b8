/*
 * Rank task theme that on close sweeps the role's YummySynthesis level configs for stages 1 to 3.
 * Each level it can bonus is marked bonused, and the combined rewards are mailed to the role as
 * one box.
 */
using System;
using System.Collections.Generic;
using ETModel;

namespace ETHotfix
{
    public class Theme_YummySynthesis : Theme_RankHomoTask
    {
        private static string Mail_YummySynthesisBoxTitle = Mail.Localize("Mail_YummySynthesisBoxTitle");
        private static string Mail_YummySynthesisBoxContent = Mail.Localize("Mail_YummySynthesisBoxContent");

        protected override void OnClose(Role role, Theme theme)
        {
            base.OnClose(role, theme);
            YummySynthesis yummySynthesis = theme as YummySynthesis;
            // bonusCount merges amounts by ClassId across all levels, so two levels each giving 5
            // of one class become one entry of 10.
            Dictionary<int, int> bonusCount = new Dictionary<int, int>();
            for (int i = 1; i <= 3; i++)
            {
                int stageId = i;
                List<YummySynthesisLevelConfig> levelConfigs = YummySynthesisLevelConfigCategory.Instance.GetConfigs(stageId);
                for (int j = 0, n = levelConfigs.Count; j < n; j++)
                {
                    YummySynthesisLevelConfig conifg = levelConfigs[j];
                    if (yummySynthesis.CheckCanBonus(conifg.Id))
                    {
                        List<BonusInfo> bonusInfos = conifg.GetBonusInfos();
                        if (bonusInfos != null)
                        {
                            foreach (BonusInfo bonusInfo in bonusInfos)
                            {
                                if (!bonusCount.ContainsKey(bonusInfo.ClassId))
                                    bonusCount.Add(bonusInfo.ClassId, 0);
                                bonusCount[bonusInfo.ClassId] += bonusInfo.Amount;
                            }
                        }
                        // A level is flagged even when its bonus list is null.
                        yummySynthesis.SetBonused(conifg.Id, true);
                    }
                }
            }
            if (bonusCount.Count > 0)
            {
                List<BonusInfo> bonusList = new List<BonusInfo>();
                foreach (var kvp in bonusCount)
                {
                    bonusList.Add(BonusInfo.Build(kvp.Key, kvp.Value, 0));
                }
                // Nothing is mailed when no level gave anything; the send time is the current game
                // time.
                MailComponentSystem.Post(
                    Mail.Personal.Create(Mail_YummySynthesisBoxTitle, Mail_YummySynthesisBoxContent)
                    .SetAttach(bonusList, "美味2048")
                    .SetSendTime(DateMgr.Game.Now), role.Guid);
            }
        }
    }
}
