/*
 * Base for themes that run a settlement (DoBalance) shortly before they end. Scheduling or
 * starting the theme arms one delayed timer, which fires BalanceTime seconds before EndTime. When
 * it fires it calls Balance with the start time captured at arming. m_TimerId holds the pending
 * timer; 0 means none is pending.
 */
using ETModel;
using NLog;

namespace ETHotfix
{
    /// <summary>
    /// 带结算奖励的主题
    /// </summary>
    public abstract class Theme_Balance : AThemeHandler
    {
        protected static readonly string Mail_BalanceTitle;
        protected static readonly string Mail_BalanceContent;

        protected long m_TimerId;

        /// <summary>
        /// Subclasses do the actual settlement here. The date is the theme's StartTime captured
        /// when the timer was armed.
        /// </summary>
        protected abstract void DoBalance(long date);

        /// <summary>
        /// Seconds before EndTime at which the settlement fires. The default of 0 settles exactly
        /// at EndTime.
        /// </summary>
        protected virtual int BalanceTime
        {
            get { return 0; }
        }

        protected override void OnDispose()
        {
            DeleteTimer();
        }

        protected void DeleteTimer()
        {
            if (m_TimerId != 0)
            {
                TimerComponent.Instance.Remove(m_TimerId);
                m_TimerId = 0;
                Log.EventYellow($"主题活动({Name}/{ID}) 移除结算定时器");
            }
        }

        protected virtual void StartTimer()
        {
            // Any pending timer is removed first, so restarting never leaves two settlement timers
            // armed.
            DeleteTimer();
            if (IsOpening())
            {
                long date = StartTime;
                // Times are in seconds. For example, EndTime 10000, Now 6400 and BalanceTime 0
                // give a delay of 3600 s, passed below as 3,600,000 ms. If the settlement moment
                // has already passed, no timer is armed.
                long delay = EndTime - DateMgr.Game.Now - BalanceTime;
                if (delay > 0)
                {
                    m_TimerId = TimerComponent.Instance.Delay(delay * 1000, () =>
                    {
                        Balance(date);
                    });
                    LogBalanceTime(delay);
                }
            }
        }

        protected virtual void SetupStepBalance()
        {
        }

        protected void LogBalanceTime(long time)
        {
            Log.EventYellow($"主题活动({Name}/{ID}) 开启结算定时器，结算时间 [{GetTimeDesc(DateMgr.Game.Now + time)}]");
        }

        protected override void OnScheduled(bool runInitEvent)
        {
            StartTimer();
        }

        protected override void OnStart(TimeScheduler scheduler)
        {
            StartTimer();
        }

        public void Balance(long date)
        {
            // The timer has fired, so its id is cleared here and DeleteTimer will not try to
            // remove a spent timer.
            m_TimerId = 0;
            Log.Event("主题活动结算", $"[{DateMgr.Game.NowStdFormat}-{Scheduler.StartTimeDesc}-{Scheduler.EndTimeDesc}-{GetTimeDesc(date)}]活动({Name}/{ID}) 开始结算");
            DoBalance(date);
        }
    }
}
