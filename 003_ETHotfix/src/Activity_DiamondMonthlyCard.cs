/*
 * Pays a diamond monthly card holder one mail per day owed and clears the card once its last day
 * is behind. Each step works out the owed days from StartDay and ReceiveCount, then sends one
 * dated mail and writes one log entry per day. It adds those days to ReceiveCount so they are not
 * paid again, then records today's start as BalanceTime. The extra-bonus hooks pass a bonus
 * through unchanged and skip a null one.
 */
using ETModel;

namespace ETHotfix
{
    // 钻石月卡
    public class Activity_DiamondMonthlyCard : AActivityHandler
    {
        /// <summary>
        /// Mail title and body are resolved once, when the handler is constructed, and reused for
        /// every compensation mail.
        /// </summary>
        protected string Mail_DiamondMonthlyCardTitle = Mail.Localize("Mail_DiamondMonthlyCardTitle");
        protected string Mail_DiamondMonthlyCardContent = Mail.Localize("Mail_DiamondMonthlyCardContent");

        protected override void OnStep(Role role, Activity activity)
        {
            BalanceMonthCard(role, activity);     // 月卡补偿

            activity.BalanceTime = DateMgr.Game.GetDayStartTime();
        }

        /// <summary>
        /// 每日额外奖励
        /// </summary>
        protected override void DoExtraBonus(Role role, Activity activity, BonusInfos bonusInfo)
        {
            if (bonusInfo == null)
                return;
            base.DoExtraBonus(role, activity, bonusInfo);
        }

        /// <summary>
        /// 额外奖励
        /// </summary>
        protected override BonusInfos BuildExtraBonus(Role role, Activity activity, ActivityConfig config, BonusInfos bonus = null, bool msg = false)
        {
            return bonus;
        }

        /// <summary>
        /// 月卡补偿
        /// </summary>
        private void BalanceMonthCard(Role role, Activity activity)
        {
            // Only an open, activated monthly card is settled; any other activity type is left as
            // is.
            if (activity is ActivityDiamondMonthlyCard monthlyCard
                && monthlyCard.IsOpening(true) && monthlyCard.IsActivation)
            {
                var currTime = DateMgr.Game.GetDayStartTime();
                // The end used for counting is today's start, unless TheLastDay is already at or
                // before it, in which case TheLastDay caps the count.
                var deadline = monthlyCard.TheLastDay <= currTime ? monthlyCard.TheLastDay : monthlyCard.TheLastDay + 86400L;
                var days = GetCompensateDays(monthlyCard, System.Math.Min(deadline, currTime));
                if (days > 0)
                {
                    monthlyCard.ReceiveCount += days;
                    while (days > 0)
                    {
                        days--;
                        // Mails are dated oldest first: with 3 days owed the send times are
                        // currTime minus 2 days, then minus 1 day, then currTime.
                        var sendTime = currTime - days * 86400;
                        Mail.Personal.Create(Mail_DiamondMonthlyCardTitle, Mail_DiamondMonthlyCardContent)
                            .SetAttach(BonusInfo.Build(1002, 120, 0), Name).SetSendTime(sendTime).Post(role.Guid);
                        LogToDB(role, activity, 0);
                    }
                }
                // Once today starts after TheLastDay, every card field goes back to its inactive
                // zero state.
                if (DateMgr.Game.GetDayStartTime() > monthlyCard.TheLastDay)
                {
                    monthlyCard.IsActivation = false;
                    monthlyCard.TheLastDay = 0;
                    monthlyCard.IsReceive = false;
                    monthlyCard.RechargeAmount = 0;
                    monthlyCard.StartDay = 0;
                    monthlyCard.ReceiveCount = 0;
                }
            }
        }

        private int GetCompensateDays(ActivityDiamondMonthlyCard card, long currTime)
        {
            // Example: StartDay at day D, currTime at D plus 5 days and ReceiveCount 3 give 5 - 3
            // = 2 days; a gap of zero or less gives 0, and the result never exceeds 30.
            var timeGap = currTime - card.StartDay;
            return timeGap <= 0 ? 0 : System.Math.Min((int)(timeGap / 86400L) - card.ReceiveCount, 30);
        }
    }
}
