/*
 * Runs the pass, a promotion whose rewards reset on a schedule or once fully claimed. If the pass
 * is set to auto reset and every VIP reward is claimed, a step simply resets it. Otherwise, once
 * the stored reset time has arrived, the step mails unclaimed rewards through the inherited expiry
 * payout and then resets. VIP rewards that contain diamonds also get an extra amount taken from
 * the role's PassDiamond profit.
 */
using System.Collections.Generic;
using ETModel;

namespace ETHotfix
{
    // 首充大礼［通行证］
    public class Activity_Pass : Activity_Promotio
    {
        protected override void OnStep(Role role, Activity activity)
        {
            int time = DateMgr.Game.GetDayStartTime();
            if (activity.IsAutoResetWhenFinish() && activity.IsAllVipBonused())
            {
                // Returns right after this reset, so the scheduled reset and the expiry payout are
                // skipped on that step.
                activity.Reset(time);
                return;
            }

            // A reset time of 0 means none is scheduled.
            long lastTime = activity.GetResetTime();
            if (lastTime > 0 && lastTime <= time)
            {
                // Paid before Reset so the flags still show which rewards were earned but not
                // claimed.
                DoExpiredBonus(role, activity);
                activity.Reset(time);
            }
        }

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
            // Example: PassDiamond 50 and a VIP reward with two RMB entries add 100 RMB; with no
            // RMB entries nothing is added, but the artifact message is still sent.
            int diamond = role.GetProfitInt("PassDiamond");
            if (diamond > 0)
            {
                List<BonusInfo> infos = config.GetVipBonusInfos();
                int _diamond = 0;
                foreach (var info in infos)
                {
                    if (info.Type.Is(ItemType.RMB))
                        _diamond += diamond;
                }
                if (_diamond > 0)
                {
                    // A passed-in bonus is extended rather than replaced, which lets the expiry
                    // payout add up extras across several configs.
                    if (bonus == null)
                        bonus = BonusInfos.Create();
                    bonus.Add(ItemType.RMB, _diamond, 1002);
                }
                role.AddArtifactMsg("PassDiamond");
            }
            return bonus;
        }

        public override void OnCharged(Role role, Activity activity, int no)
        {
            // Only number 0 triggers the auto claim and the share-task counter.
            if (no == 0)
            {
                if (activity is ActivityPromotio activityPromotio && activityPromotio.AutoVipBonus)
                    DoAutoBonus(role);
                if (Config.HasShareTask)
                {
                    GameWorld.I.Charge.AddActivityCharged(ID, no, 1);
                }
            }
        }
    }
}
