/*
 * Ties a theme config to a named TimeScheduler and turns the scheduler's start, end and step
 * events into the overridable OnStart, OnStop and OnStep hooks. Initialize copies the id, name,
 * theme id and mail texts from the config and calls OnInitialized. Only after that does it build
 * and start the scheduler, so subclasses can prepare the state their hooks need before any event
 * fires. Each event is forwarded only while IsWorking holds, which needs the zone to be working
 * since StartTime and the zone day limit not to apply.
 */
using ETModel;

namespace ETHotfix
{
    public abstract class AZoneThemeHandler : IZoneThemeHandler
    {
        public ThemesConfig Config;

        public override bool IsOpening()
        {
            // Open means the scheduler reports opening and the config is not disabled; IsWorking
            // is a separate check that gates the events.
            return Scheduler.IsOpening && !Config.Disable;
        }

        public override bool IsWorking => Api.Zone.IsWorking(StartTime) && !IsOpenLimit();

        protected string GetTimeDesc(long time)
        {
            return Scheduler.Date.GetTimeDesc(time, "yyyyMMddHHmmss");
        }

        protected string MailTitle { get; set; }

        protected string MailContent { get; set; }

        public void Initialize(ThemesConfig config, bool reload = false)
        {
            Config = config;
            ID = config.Id;
            Name = config.GetName();
            ThemeId = config.ThemeId;
            Index = ID.ToString();
            MailTitle = ActivitiesConfig.GetMailTitle(Name);
            MailContent = ActivitiesConfig.GetMailContent(Name);
            OnInitialized();
            // On reload the scheduler is started with runInitEvent false, and the same flag is
            // passed on to OnScheduled.
            Start(!reload);
        }

        protected virtual void OnInitialized()
        {
        }

        protected virtual void OnScheduled(bool runInitEvent)
        {
        }

        private void Start(bool runInitEvent)
        {
            Scheduler = TimeScheduler.Create(Name);
            // Open types 1 and 2 only log an error. The scheduler then gets no time, duration,
            // interval, step or loop settings, yet its handlers are still attached and it is still
            // started.
            if (Config.OpenType == 1 || Config.OpenType == 2)
            {
                Log.Error($"不支持活动开启类型：{Config.OpenType}");
            }
            else
            {
                var startTime = Config.StartTime;
                // A configured start time of 0 means the game clock's start of the current day.
                if (startTime == 0)
                {
                    startTime = DateMgr.Game.GetDayStartTime();
                }

                Scheduler.SetTime(startTime, Config.EndTime)
                        .SetDuration(Config.Duration, Config.DurationUnit)
                        .SetInterval(Config.Interval, Config.IntervalUnit)
                        .SetStep(Config.GetStep(), Config.GetStepUnit())
                        .SetLoops(Config.Loops);
            }

            Scheduler.AddStartEvent(OnStartEvent)
                    .AddEndEvent(OnStopEvent)
                    .AddStepEvent(OnStepEvent)
                    .Start(runInitEvent);
            OnScheduled(runInitEvent);
        }

        protected virtual bool IsOpenLimit()
        {
            // When the config's zone day limit applies to this zone at StartTime, IsWorking
            // becomes false and every scheduler hook is skipped.
            if (Config.IsZoneDayLimit(ZoneWorld.I.Zone, StartTime))
            {
                return true;
            }

            return false;
        }

        protected virtual void OnStart(TimeScheduler scheduler)
        {
        }

        protected virtual void OnStop(TimeScheduler scheduler)
        {
        }

        protected virtual void OnStep(TimeScheduler scheduler)
        {
        }

        protected virtual string GetRankMailTitle()
        {
            return MailTitle;
        }

        protected virtual string GetRankMailContent(RankRecord record)
        {
            var desc = Config.GetDesc();
            // An empty config description falls back to the activity name, so the localized text
            // then carries Name and the record's rank.
            if (string.IsNullOrEmpty(desc))
            {
                desc = Name;
            }

            return Mail.Localize("Mail_ActivityRank", desc, record.Rank);
        }

        private void OnStartEvent(TimeScheduler scheduler)
        {
            if (IsWorking)
            {
                Log.EventBlue($"[Z{scheduler.StartTimeDesc}] 主题活动({Name}/{ID}) 开启！！");
                OnStart(scheduler);
            }
        }

        private void OnStopEvent(TimeScheduler scheduler)
        {
            if (IsWorking)
            {
                Log.EventBlue($"[Z{scheduler.StartTimeDesc}] 主题活动({Name}/{ID}) 结束！！");
                OnStop(scheduler);
            }
        }

        private void OnStepEvent(TimeScheduler scheduler)
        {
            if (IsWorking)
            {
                Log.EventBlue($"[Z{scheduler.StartTimeDesc}] 主题活动({Name}/{ID}) 更新！！");
                OnStep(scheduler);
            }
        }
    }
}
