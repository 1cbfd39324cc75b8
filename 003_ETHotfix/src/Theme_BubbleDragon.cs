/*
 * When the bubble dragon theme closes, unclaimed level rewards are collected into one mail. Rank
 * closing runs first in the base class. Then the level configs of steps 1 to 3 are scanned. Each
 * level the theme reports as claimable is marked bonused. Its items are summed by ClassId into one
 * attachment list.
 */
using ETModel;
using System.Collections.Generic;


namespace ETHotfix
{
	/// <summary>
	/// 泡泡龙活动
	/// </summary>
	public class Theme_BubbleDragon : Theme_RankHomoTask
	{
        /// <summary>
        /// Both mail strings are localized once, when the class is first initialized.
        /// </summary>
        private static string Mail_BubbleDragonTitle = Mail.Localize("Mail_BubbleDragonTitle");
        private static string Mail_BubbleDragonContent = Mail.Localize("Mail_BubbleDragonContent");

        protected override void OnClose(Role role, Theme theme)
        {
            base.OnClose(role, theme);

            BubbleDragon theme_ = theme as BubbleDragon;

            Dictionary<int, int> attachDic = new Dictionary<int, int>();
            // Steps 1 to 3 are scanned in that order.
            for (var step = 1; step <= 3; step++)
            {
                var nSTep = step;
                List<HalloweenBubbleLevelConfig> configList = HalloweenBubbleLevelConfigCategory.Instance.GetConfigs(nSTep);
                for (int i = 0, len = configList.Count; i < len; i++)
                {
                    var config = configList[i];
                    if (theme_.CheckCanBonus(config.Id))
                    {
                        var bonus = config.GetBonusInfos();
                        if (bonus != null)
                        {
                            foreach (var item in bonus)
                            {
                                // Amounts are summed per ClassId. For example, two levels giving
                                // item 1002 ×50 and ×30 become one attachment of 1002 ×80.
                                if (!attachDic.ContainsKey(item.ClassId)) attachDic.Add(item.ClassId, 0);
                                attachDic[item.ClassId] += item.Amount;
                            }
                        }
                        // The level is marked bonused even when it has no bonus list, so it is not
                        // considered again.
                        theme_.SetBonused(config.Id, true);
                    }
                }
            }
            // No mail is sent when no claimable level had any reward.
            if (attachDic.Count > 0)
            {
                List<BonusInfo> attachList = new List<BonusInfo>();
                foreach (var item in attachDic)
                {
                    attachList.Add(BonusInfo.Build(item.Key, item.Value));
                }

                MailComponentSystem.Post(Mail.Personal.Create(Mail_BubbleDragonTitle, Mail_BubbleDragonContent).SetAttach(attachList, "美味2048").SetSendTime(DateMgr.Game.Now), role.Guid);
            }
        }
	}
}
