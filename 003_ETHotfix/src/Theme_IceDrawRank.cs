/*
 * Ranks the event like a time-limited activity: a BalanceTime of 0 lets scores enter until
 * EndTime, each step balances the current RankDate and then moves it on, stop balances the last
 * one, and closing pays expired task bonuses on activated servers.
 */
using ETModel;

namespace ETHotfix
{
    /// <summary>
    /// 冰雪嘉年华排行，与时限活动规则一致
    /// </summary>
    public class Theme_IceDrawRank : Theme_Rank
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
            SetupStepBalance();
        }

        protected override void OnClose(ETModel.Role role, ETModel.Theme theme)
        {
            if (IsServerActivated(theme)) DoExpireTaskBonus(role, theme);
        }
    }
}
