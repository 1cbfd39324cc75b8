/*
 * Runs a fund whose task groups are claimed one at a time, with the current group held in
 * ProgValue. A claim pays only finished tasks, in order. A VIP holder gets the full or the
 * VIP-only reward per task, and anyone else gets only the basic part when the fund has one. After
 * a claim, a VIP whose group has every VIP flag set moves ProgValue on to the next group. Charges
 * whose number is a share task group also raise a game-world counter.
 */
using ETModel;

namespace ETHotfix
{
    // 基金
    public class Activity_Fund : AActivityHandler
    {
        /// <summary>
        /// Adds 1 to the game world's charged count for this activity and number only when the
        /// share task category has a group with that number.
        /// </summary>
        public override void OnCharged(Role role, Activity activity, int no)
        {
            if (Config.HasShareTask)
            {
                var taskCategory = Config.GetShareTaskCategory();
                if (taskCategory != null && taskCategory.HasGroup(no))
                {
                    GameWorld.I.Charge.AddActivityCharged(ID, no, 1);
                }
            }
        }

        public override string DoBonusTaskAll(Role role, int group)
        {
            var activity = role.GetActivity<ActivityFund>(ID);
            if (activity == null)
                return Activity_Expired;

            // The caller's group is ignored: the fund's own progress decides which group is
            // claimed, and a group missing from the category reports Activity_Expired.
            group = activity.ProgValue;
            var taskCategory = activity.GetTaskCategory();
            if (!taskCategory.HasGroup(group))
                return Activity_Expired;

            BonusInfos bonusInfos = BonusInfos.Create();
            TryBonusTaskGroup(role, activity, bonusInfos, taskCategory, group);
            if (bonusInfos.IsEmpty)
                return Activity_AllBonused;
            role.GiveBonus(bonusInfos.Export(), Name);

            // Runs after the grant, so a group is left only once its rewards are paid; non-VIP
            // players never advance here.
            TryUpgrade(role, activity, taskCategory, group);
            return null;
        }

        protected void TryUpgrade(Role role, ActivityFund activity, ActivityTaskConfigCategory category, int group)
        {
            if (activity.IsVip)
            {
                var lower = category.GetLower(group);
                var upper = category.GetUpper(group);
                var from = Activity.TaskVipBonusFlag.FirstFalse(activity, upper, lower);
                // FirstFalse returning a value past upper means no task in the group is left
                // without its VIP flag.
                if (from > upper)
                    activity.ProgValue += 1;
            }
        }

        protected void TryBonusTaskGroup(Role role, ActivityFund activity, BonusInfos infos, ActivityTaskConfigCategory category, int group)
        {
            var lower = category.GetLower(group);
            var upper = category.GetUpper(group);
            if (activity.IsVip)
            {
                var from = Activity.TaskVipBonusFlag.FirstFalse(activity, upper, lower);
                if (from <= upper)
                {
                    for (int i = from; i <= upper; i++)
                    {
                        if (!activity.IsTaskFinish(i))
                            break;
                        if (!activity.IsTaskVipBonused(i))
                        {
                            ActivityTaskConfig config = category.Get(i);
                            // If the basic part was already paid, only the VIP part is added;
                            // otherwise the full reward covers both.
                            if (activity.HasBasicBonus && activity.IsTaskBonused(i))
                                infos.Add(config.GetVipBonusInfos());
                            else
                                infos.Add(config.GetBonusInfos());
                            activity.SetTaskVipBonused(i, true);
                            // Setting the basic flag as well keeps the basic part from being paid
                            // again later.
                            if (activity.HasBasicBonus)
                                activity.SetTaskBonused(i, true);
                            LogTask(role, activity, i, false, true);
                        }
                    }
                }
            }
            else if (activity.HasBasicBonus)
            {
                // Non-VIP path, reached only when the fund has a basic bonus: it pays the basic
                // part of each finished task in order and sets only the basic flag, leaving the
                // VIP part for a later claim.
                var from = Activity.TaskBonusFlag.FirstFalse(activity, upper, lower);
                if (from <= upper)
                {
                    for (int i = from; i <= upper; i++)
                    {
                        if (!activity.IsTaskFinish(i))
                            break;
                        if (!activity.IsTaskBonused(i))
                        {
                            ActivityTaskConfig config = category.Get(i);
                            infos.Add(config.GetBasicBonusInfo());
                            activity.SetTaskBonused(i, true);
                            LogTask(role, activity, i, false);
                        }
                    }
                }
            }
        }
    }
}
