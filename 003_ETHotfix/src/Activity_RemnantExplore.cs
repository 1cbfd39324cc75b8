/*
 * Registers for event 10006 while initialized and adds each reported charge amount to the
 * activity's progress value. Stepping defers to the base expired-task handler, while the stop,
 * expired-task bonus and rank bonus hooks have empty bodies.
 */
using ETModel;

namespace ETHotfix
{
    // 残局探险
    public class Activity_RemnantExplore : Activity_ExpiredTask
    {
        public const int PER_QUERY_COUNT = 500;
        public const string Mail_RemnantExploreTitle = "Mail_RemnantExploreTitle";
        public const string Mail_RemnantExploreContent = "Mail_RemnantExploreContent";

        protected override void OnInitialized()
        {
            Game.EventSystem.Register<Role, int>(10006, OnRecordCharged);
        }

        protected override void OnDispose()
        {
            Game.EventSystem.UnRegister(10006, (System.Action<Role, int>)OnRecordCharged);
        }

        private void OnRecordCharged(Role role, int amount)
        {
            // Only roles that currently have this activity are counted, with no opening check, and
            // amounts add up without a cap.
            var activity = role.GetActivity(ID);
            if (activity != null)
                activity.ProgValue += amount;
        }

        protected override void OnStep(TimeScheduler scheduler)
        {
            base.OnStep(scheduler);
        }

        protected override void OnStop(TimeScheduler scheduler)
        {
        }

        /// <summary>
        /// 过期任务领奖
        /// </summary>
        protected override void DoExpiredTaskBonus(Role role, Activity activity, bool expired = true)
        {
        }

        private void DoRankBonus(RankRecord data, long bonusTime, int topLimit)
        {
        }
    }
}
