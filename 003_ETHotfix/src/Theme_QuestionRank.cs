/*
 * Settles the rank on a repeating step timer and again when the theme stops, while switching off
 * the per-role step and close task settlement inherited from Theme_RankTask.
 */
using ETModel;

namespace ETHotfix
{
    /// <summary>
    /// 问答有礼-冲榜-积分奖励
    /// </summary>
    public class Theme_QuestionRank : Theme_RankTask
    {
        protected override int BalanceTime => 0;

        protected override void StartTimer()
        {
            SetupStepBalance();
        }

        protected override void OnStop(TimeScheduler scheduler)
        {
            Balance(RankDate);
        }

        protected override void OnStep(TimeScheduler scheduler)
        {
            Balance(RankDate);
            // Called again after each balance, as StartTimer does at start, so the step settlement
            // is set up anew for the following step.
            SetupStepBalance();
        }

        protected override void OnStep(Role role, Theme theme)
        {
            //don nothing here
        }

        protected override void OnClose(Role role, Theme theme)
        {
            //don nothing here
        }
    }
}
