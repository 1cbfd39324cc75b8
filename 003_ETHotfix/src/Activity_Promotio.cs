/*
 * Handles promotions with a basic and a VIP reward for each numbered entry. A direct claim pays a
 * finished entry once per tier. A VIP holder receives either the full reward or, when the basic
 * part was taken earlier, only the VIP part. On close, or when a subclass calls it, the expiry
 * payout mails every finished entry not yet settled and marks it so it is never paid again.
 */
using System.Collections.Generic;
using ETModel;

namespace ETHotfix
{
    // 促销
    public class Activity_Promotio : AActivityHandler
    {
        public override string DoBonus(Role role, int no)
        {
            var activity = role.GetActivity<ActivityPromotio>(ID);
            if (activity == null)
                return Activity_Expired;
            var config = activity.GetConfig(no);
            // Unknown or unfinished entries report Activity_AllBonused.
            if (config == null || !activity.IsFinish(no))
                return Activity_AllBonused;
            if (activity.IsVip)
            {
                if (activity.IsVipBonused(no))
                    return Activity_AllBonused;
                List<BonusInfo> bonusInfos;
                // Full reward if the basic part is still unpaid, VIP-only part otherwise; the
                // basic flag is set too so it cannot be claimed separately.
                if (activity.HasBasicBonus && activity.IsBonused(no))
                    bonusInfos = config.GetVipBonusInfos();
                else
                    bonusInfos = config.GetBonusInfos();
                activity.SetVipBonused(no, true);
                if (activity.HasBasicBonus)
                    activity.SetBonused(no, true);
                role.GiveBonus(bonusInfos, Name);
                // The extra bonus is built fresh for this one entry, with the msg flag set.
                DoExtraBonus(role, activity, BuildExtraBonus(role, activity, config, null, true));
                LogToDB(role, activity, no, false, true);
            }
            else
            {
                // A non-VIP claim pays the basic part and sets only the basic flag, leaving the
                // VIP part claimable after an upgrade.
                if (activity.IsBonused(no))
                    return Activity_AllBonused;
                activity.SetBonused(no, true);
                role.GiveBonus(config.GetBasicBonusInfo(), Name, 0);
                LogToDB(role, activity, no, false);
            }
            return null;
        }

        protected override void OnClose(Role role, Activity activity)
        {
            DoExpiredBonus(role, activity);
        }

        protected override void DoExpiredBonus(Role role, Activity _activity, bool expired = true)
        {
            ActivityPromotio activity = _activity as ActivityPromotio;
            // A promotion that is not unlocked pays nothing on expiry.
            if (!activity.IsUnlock())
                return;

            var configs = activity.GetConfigs();
            if (configs != null)
            {
                bool isVip = activity.IsVip;
                BonusInfos bonusInfos = BonusInfos.Create();
                BonusInfos extraBonusInfos = null;
                foreach (var item in configs)
                {
                    // Entry 0 is never paid by the expiry payout.
                    if (item.Key == 0)
                        continue;
                    if (!activity.IsFinish(item.Key) || activity.IsVipBonused(item.Key))
                        continue;

                    // The VIP flag marks the entry settled for both tiers, so a non-VIP payout
                    // here also stops any later VIP claim.
                    activity.SetVipBonused(item.Key, true);
                    if (isVip)
                    {
                        if (activity.HasBasicBonus && activity.IsBonused(item.Key))
                            bonusInfos.Add(item.Value.GetVipBonusInfos());
                        else
                            bonusInfos.Add(item.Value.GetBonusInfos());
                        // Extras build up in one BonusInfos across all VIP entries.
                        extraBonusInfos = BuildExtraBonus(role, activity, item.Value, extraBonusInfos);
                    }
                    else if (activity.HasBasicBonus && !activity.IsBonused(item.Key))
                    {
                        bonusInfos.Add(item.Value.GetBasicBonusInfo());
                    }
                }
                var infos = bonusInfos.Export();
                // The mail, extra bonus and log happen only when some basic or VIP reward was
                // collected; the log uses entry 0 for the whole batch.
                if (infos.Count > 0)
                {
                    SendBonus(role, infos, expired);
                    DoExtraBonus(role, activity, extraBonusInfos);
                    LogToDB(role, activity, 0, true, isVip);
                }
            }
        }

        /// <summary>
        /// Empty body: no extra bonus is granted at this level, and a subclass that forwards to
        /// base gets no effect from it.
        /// </summary>
        protected override void DoExtraBonus(Role role, Activity activity, BonusInfos bonusInfos)
        {
        }
    }
}
