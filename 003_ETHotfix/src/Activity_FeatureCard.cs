/*
 * Handles privilege cards: a direct claim mails a card's daily bonus, and a purchase goes through
 * the base buy and then ActivityCard.BonusFeatureCard. Each step also mails missed daily bonuses.
 * OnStep walks every config of the activity and compensates the days between the stored
 * BalanceTime and today's start. It then moves BalanceTime to today so the same days are not
 * mailed again. Numbers without a FeatureCardConfig or without a daily bonus get no mail on either
 * path.
 */
using System.Collections.Generic;
using ETModel;
using Mail = ETModel.Mail;

namespace ETHotfix
{
    // 特权卡
    public class Activity_FeatureCard : AActivityHandler
    {
        /// <summary>
        /// Returns null on success and Activity_Expired when the role has no such activity; an
        /// unknown number still returns null after mailing nothing.
        /// </summary>
        public override string DoBonus(Role role, int no)
        {
            if (role.GetActivity(ID) == null)
                return Activity_Expired;
            FeatureCardConfig config = FeatureCardConfigCategory.Instance.Get(no);
            if (config != null && config.HasDailyBonus)
            {
                Mail.Personal.Create(config.MailTitle, config.MailContent)
                    .SetAttach(config.GetBonusList(), config.Name).Post(role.Guid);
            }

            if (no == 7)
                role.JobTrialInfo.AddVipCardBattleCount();

            return null;
        }

        protected override void OnStep(Role role, Activity activity)
        {
            int currTime = DateMgr.Game.GetDayStartTime();
            // Read before the loop, because BalanceTime is overwritten only after every config has
            // been settled.
            long lastTime = activity.BalanceTime;
            Dictionary<int, ActivityConfig> configs = activity.GetConfigs();
            foreach (ActivityConfig config in configs.Values)
            {
                BalanceCard(role, activity, config, lastTime, currTime);    // 补偿
            }

            activity.BalanceTime = currTime;
        }

        public override string DoBuy(Role role, int no)
        {
            // A non-empty result from the base purchase is an error and is returned unchanged.
            string res = base.DoBuy(role, no);
            if (!string.IsNullOrEmpty(res))
                return res;

            var activity = role.GetActivity<ActivityCard>(ID);
            if (activity == null)
                return Activity_Expired;

            activity.BonusFeatureCard(no);
            return null;
        }

        private void BalanceCard(Role role, Activity activity, ActivityConfig config, long lastTime, long currTime)
        {
            FeatureCardConfig card = FeatureCardConfigCategory.Instance.Get(config.No);
            if (card == null || !card.HasDailyBonus)
                return;

            // The card's deadline is taken one day earlier than the charge record reports, and
            // that earlier value is what is compared with the last balance time.
            var deadline = role.Charge.GetFeatureCardDeadLine(card.DeadLine) - 86400L;
            var days = GetCompensateDays(activity, config.No, deadline, lastTime, currTime);
            if (days > 0)
            {
                DData[] dDatas = card.GetBonusList();
                while (days > 0)
                {
                    days--;
                    // Send times run from the oldest owed day up to currTime, one mail per day.
                    var sendTime = currTime - days * 86400;
                    Mail.Personal.Create(card.MailTitle, card.MailContent)
                        .SetAttach(dDatas, card.Name).SetSendTime(sendTime).Post(role.Guid);
                }
            }
        }

        private int GetCompensateDays(Activity activity, int type, long deadline, long lastTime, long currTime)
        {
            // A card whose shifted deadline is at or before the last balance has nothing owed.
            if (deadline <= lastTime)
                return 0;

            var timeGap = currTime - lastTime;
            if (timeGap <= 0)
                return 0;

            // Example: lastTime at day D and currTime at D plus 4 days give 4; if this card number
            // is already marked bonused, one day is taken off, giving 3, and the result is capped
            // at 30.
            var days = (int)(timeGap / 86400L);
            if (activity.IsBonused(type))
                days--;

            return System.Math.Min(days, 30);
        }
    }
}
