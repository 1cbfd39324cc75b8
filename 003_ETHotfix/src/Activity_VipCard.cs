/*
 * Pays each day's month-card and season-card rewards on every activity step, including days missed
 * since the last step. Each day is sent as its own mail, back-dated to that day. The activity's
 * balance time is then moved to today's day start. When either card is inactive, certain
 * head-frame and chat-frame unlocks are cleared and matching equipped frames are reset.
 * BuildExtraBonus adds a profit-based currency amount to a card's configured rewards.
 */
using System;
using ETModel;

namespace ETHotfix
{
    public class Activity_VipCard : AActivityHandler
    {
        protected string Mail_MCardTitle = Mail.Localize("Mail_MCardTitle");
        protected string Mail_SCardTitle = Mail.Localize("Mail_SCardTitle");
        protected string Mail_PCardTitle = Mail.Localize("Mail_PCardTitle");
        protected string Mail_MCardContent = Mail.Localize("Mail_MCardContent");
        protected string Mail_SCardContent = Mail.Localize("Mail_SCardContent");
        protected string Mail_PCardContent = Mail.Localize("Mail_PCardContent");

        protected override void OnStep(Role role, Activity activity)
        {
            // Both balance calls read activity.BalanceTime, so they must run before it is advanced
            // below. Otherwise they would see zero missed days.
            BalanceMonthCard(role, activity);
            BalanceSeasonCard(role, activity);
            activity.BalanceTime = DateMgr.Game.GetDayStartTime();

            if (!role.IsInMonthCard() || !role.IsInSeasonCard())
            {
                if (role.Figure.Frame == 36048)
                {
                    role.Figure.Frame = 36001;
                }
                PlayerProfile.HeadFrameFlags.Set(role.Profile, 47, false);

                if (role.Profile.ChatFrame == 37006)
                {
                    role.Profile.ChatFrame = 37001;
                }
                PlayerProfile.ChatFrameFlags.Set(role.Profile, 5, false);
            }
        }

        protected override void DoExtraBonus(Role role, Activity activity, BonusInfos bonusInfo)
        {
            if (bonusInfo == null)
            {
                return;
            }
            base.DoExtraBonus(role, activity, bonusInfo);
        }

        /// <summary>
        /// Fills the passed bonus in place, creating one only when needed. If the extra amount is
        /// zero or the config id is neither 1 nor 2, the bonus comes back unchanged, possibly null.
        /// </summary>
        protected override BonusInfos BuildExtraBonus(Role role, Activity activity, ActivityConfig config, BonusInfos bonus = null, bool msg = false)
        {
            var info = config.GetFirstBonus();

            int extraBonus = 0;
            switch (config.Id)
            {
                case 1:
                    // The extra is computed from the amount of the config's first bonus entry.
                    extraBonus = role.GetProfit(info.Amount, "MonthCardDiamond");
                    break;
                case 2:
                    extraBonus = role.GetProfit(info.Amount, "SeasonCardDiamond");
                    break;
            }

            if (extraBonus > 0)
            {
                if (bonus == null)
                {
                    bonus = BonusInfos.Create();
                }

                bonus.Add(ItemType.CURRENCY, extraBonus, 1002, 0);
            }
            return bonus;
        }

        /// <summary>
        /// Marked Conditional("DEBUG"), so calls to it are removed from builds without that symbol.
        /// </summary>
        [System.Diagnostics.Conditional("DEBUG")]
        void AssertDiamond(BonusInfo info)
        {
            if (info.Type != ItemType.CURRENCY || info.ClassId != 1002)
            {
                Log.Error("ActivityVipCard奖励配置异常，第一个奖励必须配置为钻石！！！");
            }

        }

        void BalanceMonthCard(Role role, Activity activity)
        {
            if (role.Charge.MonthCardDeadLine <= 0)
            {
                return;
            }
            var now = DateMgr.Game.GetDayStartTime();//今日凌晨时间戳
            // Capping at the card deadline stops payment for days after the card expired.
            int compensateDays = GetCompensateDays(activity, 1, Math.Min(role.Charge.MonthCardDeadLine, now));
            if (compensateDays <= 0)
            {
                return;
            }

            var config = activity.GetConfig(1);
            var fullBonus = BonusInfos.Create();
            foreach (var bonusInfo in config.GetBonusInfos())
            {
                fullBonus.Add(bonusInfo);
            }
            // The return value can be ignored because fullBonus is not null, and the extra
            // currency is added to it directly.
            BuildExtraBonus(role, activity, config, fullBonus, false);

            if (fullBonus != null)
            {
                // Counting down sends the oldest day first. For example, 3 days gives send times
                // of now - 172800, now - 86400, and now.
                while (compensateDays > 0)
                {
                    compensateDays--;
                    int sendTime = now - compensateDays * 86400;
                    MailComponentSystem.Post(Mail.Personal.Create(Mail_MCardTitle, Mail_MCardContent)
                        .SetAttach(fullBonus.Export(), Name)
                        .SetSendTime(sendTime), role.Guid);
                    // Writes one log record per mailed day.
                    LogToDB(role, activity, 1, true);
                }
            }
        }

        void BalanceSeasonCard(Role role, Activity activity)
        {

            if (role.Charge.SeasonCardDeadLine <= 0)
            {
                return;
            }
            var now = DateMgr.Game.GetDayStartTime();//今日凌晨时间戳
            int compensateDays = GetCompensateDays(activity, 2, Math.Min(role.Charge.SeasonCardDeadLine, now));
            if (compensateDays <= 0)
            {
                return;
            }

            var config = activity.GetConfig(2);
            var fullBonus = BonusInfos.Create();
            foreach (var bonusInfo in config.GetBonusInfos())
            {
                fullBonus.Add(bonusInfo);
            }
            BuildExtraBonus(role, activity, config, fullBonus, false);

            if (fullBonus != null)
            {
                while (compensateDays > 0)
                {
                    compensateDays--;
                    int sendTime = now - compensateDays * 86400;
                    MailComponentSystem.Post(Mail.Personal.Create(Mail_SCardTitle, Mail_SCardContent)
                        .SetAttach(fullBonus.Export(), Name)
                        .SetSendTime(sendTime), role.Guid);
                    LogToDB(role, activity, 2, true);
                }
            }
        }

        /// <summary>
        /// Counts whole days from the last balance time to currTime, capped at 30. For example, a
        /// gap of 259200 seconds gives 3 days, or 2 if this card type was already paid for the
        /// current period.
        /// </summary>
        int GetCompensateDays(Activity activity, int type, long currTime)
        {
            long subDay = currTime - activity.BalanceTime;//跨了几天
            // A deadline at or before the last balance time gives zero days, so nothing is paid.
            if (subDay <= 0)
            {
                return 0;
            }
            int day = (int)(subDay / 86400L);
            if (activity.IsBonused(type))
            {
                day--;
            }
            return Math.Min(day, 30);
        }
    }
}
