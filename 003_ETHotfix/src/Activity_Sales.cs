/*
 * Resets the sales activity at the first step on or after its stored BalanceTime.
 */
using ETModel;

namespace ETHotfix
{
    // 商品促销-特惠大放送
    public class Activity_Sales : Activity_Common
    {
        protected override void OnStep(Role role, Activity activity)
        {
            CheckReset(role, activity);
        }

        private void CheckReset(Role role, Activity activity)
        {
            long activeTime = activity.BalanceTime;    // 上次重置时间
            // A BalanceTime of 0 means no reset is pending, so the activity is left as is.
            if (activeTime > 0)
            {
                var currTime = DateMgr.Game.GetDayStartTime();
                if (activeTime <= currTime)
                {
                    activity.Reset(currTime);
                }
            }
        }
    }
}
