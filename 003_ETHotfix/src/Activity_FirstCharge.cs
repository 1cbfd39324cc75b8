/*
 * Tracks, per role, which configured charge tiers the role's cumulative charged score has reached,
 * and grants task bonuses one group at a time. A handler registered in OnInitialized and removed
 * in OnDispose records the day each tier is reached. DoBonusTaskAll gathers the rewards of
 * finished, unclaimed tasks within a group's range and grants them in one call.
 */
using ETModel;

namespace ETHotfix
{
    // 首次充值
    public class Activity_FirstCharge : Activity_Common
    {
        protected override void OnInitialized()
        {
            Game.EventSystem.Register<Role, int>(10002, OnRecordCharged);
        }

        protected override void OnDispose()
        {
            // The cast gives the same delegate type used at registration, so the handler for event
            // 10002 is matched and removed.
            Game.EventSystem.UnRegister(10002, (System.Action<Role, int>)OnRecordCharged);
        }

        public override string DoBonusTaskAll(Role role, int group)
        {
            var activity = role.GetActivity(ID);
            if (activity == null)
                return Activity_Expired;

            BonusInfos bonusInfos = BonusInfos.Create();
            var category = activity.GetTaskCategory();
            TryBonusTaskGroup(role, activity, bonusInfos, category, group);
            if (bonusInfos.IsEmpty)
                return Activity_AllBonused;
            role.GiveBonus(bonusInfos.Export(), Name);

            // A null result means bonuses were granted; any other return is a status string.
            return null;
        }

        protected void TryBonusTaskGroup(Role role, Activity activity, BonusInfos infos, ActivityTaskConfigCategory category, int group)
        {
            var lower = category.GetLower(group);
            var upper = category.GetUpper(group);
            var from = Activity.TaskBonusFlag.FirstFalse(activity, upper, lower);
            if (from <= upper)
            {
                // Claimed tasks are skipped and the loop stops at the first unfinished one. For
                // example, with tasks 1 to 5 where 1 is claimed, 2 and 3 are finished and 4 is
                // not, only 2 and 3 are granted.
                for (int i = from; i <= upper; i++)
                {
                    if (activity.IsTaskBonused(i))
                        continue;
                    if (!activity.IsTaskFinish(i))
                        break;
                    ActivityTaskConfig config = category.Get(i);
                    infos.Add(config.GetBonusInfos());
                    activity.SetTaskBonused(i, true);
                    LogTask(role, activity, i, false);
                }
            }
        }

        private void OnRecordCharged(Role role, int amount)
        {
            var activity = role.GetActivity<ActivityFirstCharge>(ID);
            if (activity != null && activity.IsOpening(true))
            {
                var chargedScore = role.Charge.GetChargedScore();
                var groups = CommonConfig.FirstChargeGroup;
                // Indices 0 and 1 are never checked. Tiers that already have a day or a zero entry
                // are skipped, and the first unreached score ends the loop, so later tiers are not
                // recorded.
                for (int i = 2, len = groups.Length; i < len; i++)
                {
                    if (activity.GetChargeDay(i) <= 0 && groups[i] > 0)
                    {
                        var score = ChargeConfigCategory.Instance.Get(CommonConfig.FirstChargeGroup[i]).GetChargedScore();
                        if (chargedScore < score)
                            break;
                        activity.SetChargeDay(i, role.Daily.Day);
                    }
                }
            }
        }
    }
}
