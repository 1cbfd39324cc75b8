/*
 * Behaves as Activity_DailyCharge except that its daily hook does nothing.
 */
using ETModel;

namespace ETHotfix
{
    // 每日残局
    public class Activity_RemnantDaily : Activity_DailyCharge
    {
        public override void OnDaily(Activity activity)
        {
            // 不要发追加奖励了
        }
    }
}
