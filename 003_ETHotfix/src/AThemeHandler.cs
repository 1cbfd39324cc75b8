/*
 * Runs one configured theme activity on the server. Initialize copies the config and mail texts,
 * then builds a TimeScheduler whose start, end and step events are broadcast to players through
 * PlayerComponent. Sync keeps each role's Theme record in line with the schedule: it creates,
 * replaces, advances or removes the record, choosing a path by open type (server-wide schedule,
 * per-role schedule counted from the role's creation day, or the common date schedule). Start and
 * Stop wrap record creation and removal with overridable hooks. The Do* methods serve client
 * claims and purchases against the role's record, and expired rewards are mailed through
 * SendBonus.
 */
#define ENABLE_TDANALYTICS

using System;
using System.Collections.Generic;
using ETModel;

namespace ETHotfix
{
    /// <summary>
    /// 活动处理器的基类
    /// </summary>
    public abstract class AThemeHandler: IThemeHandler
    {
        /// <summary>
        /// 活动配置 
        /// </summary>
        public ThemesConfig Config;

        /// <summary>
        /// 活动ID
        /// </summary>
        public int ID { get; protected set; }

        /// <summary>
        /// 活动名
        /// </summary>
        public string Name { get; protected set; }

        /// <summary>
        /// 活动索引
        /// </summary>
        public string Index { get; protected set; }

        /// <summary>
        /// 类型
        /// </summary>
        public int ThemeId { get; protected set; }

        /// <summary>
        /// 调度器
        /// </summary>
        public TimeScheduler Scheduler;

        /// <summary>
        /// 开始时间
        /// </summary>
        public long StartTime
        {
            get
            {
                // A negative scheduler start is reported as 0, so StartTime-based checks such as
                // IsZoneDayLimit, IsZoneFirst and GetStep never receive a negative time. EndTime
                // has no such clamp.
                if (Scheduler.StartTime >= 0) return Scheduler.StartTime;
                return 0;
            }
        }

        /// <summary>
        /// 结束时间
        /// </summary>
        public long EndTime => Scheduler.EndTime;

        /// <summary>
        /// 是否开启
        /// </summary>
        public bool Enable { get; protected set; }

        /// <summary>
        /// 初始开启时间 
        /// </summary>
        protected long m_InitialTime;

        /// <summary>
        /// 服务器生命周期
        /// </summary>
        public long ServerActiveTime { get; protected set; }

        /// <summary>
        /// 活动是否开启
        /// </summary>
        /// <returns></returns>
        public bool IsOpening()
        {
            // This needs both the config-level Enable flag set in Start and the scheduler's
            // current open window. The Scheduler exists only after Initialize has run.
            return Enable && Scheduler.IsOpening;
        }

        /// <summary>
        /// 邮件标题
        /// </summary>
        protected string MailTitle { get; set; }

        /// <summary>
        /// 邮件内容
        /// </summary>
        protected string MailContent { get; set; }

        /// <summary>
        /// 邮件满包内容
        /// </summary>
        protected string MailOverflow { get; set; }

        protected string GetTimeDesc(long time)
        {
            // Formatting is delegated to the scheduler's date helper, so the text follows the same
            // clock the schedule uses.
            return Scheduler.Date.GetTimeDesc(time);
        }

        /// <summary>
        /// 初始化
        /// </summary>
        /// <param name="config">配置</param>
        /// <param name="reload">重新加载</param>
        public void Initialize(ThemesConfig config, bool reload = false)
        {
            // The order matters. Name must be set before the three mail texts, because they are
            // looked up by name.
            Config = config;
            ID = config.Id;
            Name = config.GetName();
            ThemeId = config.ThemeId;
            MailTitle = ActivitiesConfig.GetMailTitle(Name);
            MailContent = ActivitiesConfig.GetMailContent(Name);
            MailOverflow = ActivitiesConfig.GetMailOverflow(Name);
            // Index is the ID as text, for example 105 becomes "105". It is the key used for
            // role.Themes, GetTheme and HasTheme throughout.
            Index = ID.ToString();
            // OnInitialized runs before Start, so a subclass sees Config, Name and the mail texts
            // but no new Scheduler yet.
            OnInitialized();
            // On a reload the scheduler is started with runInitEvent false, and OnScheduled
            // receives false as well.
            Start(!reload);
        }

        /// <summary>
        /// 释放
        /// </summary>
        public void Dispose()
        {
            // The scheduler is disposed before the subclass hook runs.
            Scheduler.Dispose();
            OnDispose();
        }

        protected virtual void OnDispose()
        {
        }

        /// <summary>
        /// 重置调度器
        /// </summary>
        public virtual void Reset()
        {
            // Only the scheduler is reset. Config, Enable, ServerActiveTime and m_InitialTime keep
            // their values.
            Scheduler.Reset();
        }

        protected virtual void OnInitialized()
        {
        }

        protected virtual void OnScheduled(bool runInitEvent)
        {
        }

        /// <summary>
        /// 启动
        /// </summary>
        /// <param name="runInitEvent"></param>
        void Start(bool runInitEvent)
        {
            // A fresh scheduler is created on each Start and named after the theme. Every later
            // call that uses Scheduler relies on this assignment.
            Scheduler = TimeScheduler.Create(Name);

            if (Config.ServerLimit > 0)
            {
                // Example: with ServerLimit 3 and server open day T, ServerActiveTime is T + 2 ×
                // 86400, the start of the third day. When ServerLimit is 0 or below, the value
                // stays 0, which disables the miss check in Start(Role) and makes
                // IsServerActivated return true.
                ServerActiveTime = App.OpenDayTime + (Config.ServerLimit - 1) * 86400;
            }

            // Enable is judged once against the server open day; changing it needs a new
            // Initialize.
            Enable = Config.IsEnable(App.OpenDayTime);
            if (Config.OpenType == ThemeOpenType.Server) {
                // Server-type themes are anchored at the server open day plus OpenDelay. They pass
                // 0 as the end, so duration, interval, step and loops alone shape the repeating
                // windows.
                m_InitialTime = App.OpenDayTime + Config.OpenDelay;
                Scheduler.SetTime(m_InitialTime, 0)
                         .SetDuration(Config.Duration, Config.DurationUnit)
                         .SetInterval(Config.Interval, Config.IntervalUnit)
                         .SetStep(Config.GetStep(), Config.GetStepUnit())
                         .SetLoops(Config.Loops);
            } else if (Config.OpenType == ThemeOpenType.Role) {
                // Role-type themes only get a scheduler that steps daily from today's start. Each
                // role's real window is computed in SyncForCreateRole from its creation day, and
                // the daily step event reaches it through NotifyStep and Sync.
                m_InitialTime = DateMgr.Game.GetDayStartTime();
                Scheduler.SetTime(m_InitialTime, 0)
                         .SetStep(1, TimeUnitType.Day);
            } else {
                m_InitialTime = Config.StartTime;
                // A config start of 0 means the schedule begins at the start of the current game
                // day.
                if (m_InitialTime == 0) {
                    m_InitialTime = DateMgr.Game.GetDayStartTime();
                }
                Scheduler.SetTime(m_InitialTime, Config.EndTime)
                         .SetDuration(Config.Duration, Config.DurationUnit)
                         .SetInterval(Config.Interval, Config.IntervalUnit)
                         .SetStep(Config.GetStep(), Config.GetStepUnit())
                         .SetLoops(Config.Loops);
            }
            // The scheduler is built and started even for a disabled theme. Its Disable flag
            // carries the state instead.
            Scheduler.Disable = !Enable;
            // The handlers are attached before Start(runInitEvent), so any event the scheduler
            // raises while starting already reaches them.
            Scheduler.AddStartEvent(OnStartEvent)
                     .AddEndEvent(OnStopEvent)
                     .AddStepEvent(OnStepEvent)
                     .Start(runInitEvent);

            // The component state is refreshed once the schedule is set. OnScheduled runs only for
            // enabled themes.
            ThemeComponentSystem.RefreshState(SingleComponent<ThemeComponent>.Instance, this);
            if (Enable) OnScheduled(runInitEvent);
        }

        /// <summary>
        /// 是否超过开启限制
        /// </summary>
        /// <returns></returns>
        protected virtual bool IsOpenLimit()
        {
            // This is the first gate for every Sync path, for IsExpired and for IsOpening(role).
            // It returns true when the theme is not opening, or when the config's zone-day limit
            // applies to this world's zone for StartTime. Subclasses may add further limits.
            if (!IsOpening()) return true;
            if (Config.IsZoneDayLimit(((World) GameWorld.I).Zone, StartTime)) return true;
            return false;
        }

        /// <summary>
        /// 所有服第一次开启
        /// </summary>
        /// <param name="date"></param>
        /// <returns></returns>
        public virtual bool IsZoneFirst(long date = 0) => App.GameServerConfig.IsZoneFirst(StartTime);

        /// <summary>
        /// 获取周期数
        /// </summary>
        /// <param name="time"></param>
        /// <returns></returns>
        public int GetStep(long time)
        {
            // Counts the step periods between StartTime and the given time, using the config's
            // step size and unit.
            return Scheduler.Date.CalcPeriods(StartTime, time, Config.GetStep(), Config.GetStepUnit());
        }

        /// <summary>
        /// 主题开始
        /// </summary>
        public void Start(Role role, DData data = null)
        {
            // With no data supplied, Export fills st/et/lp/sc from the scheduler. Role-type themes
            // get empty data that way, which is why their sync builds the data itself.
            if (data == null) data = Export(role);
            var theme = role.Themes.New(Index, data) as Theme;
            // The record's own OnStart runs before the OnOpen hook, so subclasses see an already
            // started record.
            theme.OnStart();
            OnOpen(role, theme);
            // The miss check runs only when ServerLimit set ServerActiveTime. Example: with
            // ServerActiveTime = T + 172800 and a record starting at T, missTime is 172800,
            // missDays is 2, and OnMiss receives 2. A gap under 86400 seconds gives 0 days and no
            // call.
            if (ServerActiveTime > 0)
            {
                var missTime = ServerActiveTime - theme.StartTime;
                if (missTime > 0)
                {
                    var missDays = (int) missTime / 86400;
                    if (missDays > 0)
                    {
                        OnMiss(role, theme, missDays);
                    }
                }
            }
        }

        public virtual void Repair(Role role)
        {
        }

        /// <summary>
        /// 主题结束
        /// </summary>
        /// <param name="role"></param>
        /// <param name="theme"></param>
        public void Stop(Role role, Theme theme)
        {
            // OnClose runs while the record is still attached to the role, and only then is it
            // removed.
            OnClose(role, theme);
            role.RemoveTheme(theme);
        }

        /// <summary>
        /// 主题更新
        /// </summary>
        /// <param name="role"></param>
        /// <param name="theme"></param>
        protected void Step(Role role, Theme theme)
        {
            // The subclass hook runs before the record's own OnStep. Callers update the record's
            // step with SetStep first.
            OnStep(role, theme);
            theme.OnStep();
        }

        /// <summary>
        /// 同步
        /// </summary>
        /// <param name="role"></param>
        public void Sync(Role role)
        {
            // The open type picks the reconciliation rule. SyncModule runs afterwards in every
            // case, even when the record was just stopped.
            switch (Config.OpenType)
            {
                case ThemeOpenType.Server:
                    SyncForOpenServer(role);
                    break;
                case ThemeOpenType.Role:
                    SyncForCreateRole(role);
                    break;
                default:
                    SyncForCommon(role);
                    break;
            }
            SyncModule(role);
        }

        /// <summary>
        /// 独立模块的活动数据同步
        /// </summary>
        /// <param name="role"></param>
        protected virtual void SyncModule(Role role)
        {
        }

        /// <summary>
        /// Reconciles a per-role record against the window computed from the role's creation day.
        /// The scheduler is only used here as a clock.
        /// </summary>
        void SyncForCreateRole(Role role)
        {
            var theme = role.GetTheme(Index);
            if (theme != null)
            {
                // An existing record is removed as soon as the open limit applies.
                if (IsOpenLimit())
                {
                    Stop(role, theme);
                    return;
                }

                var now = Scheduler.Date.Now;
                // Example: a role created on day D with OpenDelay 86400 gets its first window at
                // the start of D + 1. Before that moment the record is removed.
                var startTime = role.CreateDayStartTime + Config.OpenDelay;
                if (now < startTime)
                {
                    Stop(role, theme);
                    return;
                }

                var interval = Config.Interval;
                var duration = Config.Duration;
                if (interval > 0)
                {
                    // For repeating windows, loops is the period count GetPeriods returns since
                    // startTime. When the config caps Loops and that count has been reached, the
                    // theme is over for this role.
                    var loops = Scheduler.Date.GetPeriods(startTime, interval, Config.IntervalUnit);
                    if (Config.Loops > 0 && loops >= Config.Loops)
                    {
                        //已经结束
                        Stop(role, theme);
                        return;
                    }

                    // Example: with interval 7 days and loops 2, the current window starts 14 days
                    // after the first start.
                    startTime = Scheduler.Date.GetOffsetTime(startTime, interval * loops, Config.IntervalUnit);
                    // With no duration, the window lasts a whole interval.
                    var endTime = duration > 0 ? Scheduler.Date.GetOffsetTime(startTime, duration, Config.DurationUnit) : Scheduler.Date.GetOffsetTime(startTime, interval, Config.IntervalUnit);
                    var step = Config.GetStep();
                    // The record is replaced when it belongs to an earlier window or its window
                    // has ended. A new one is started only if the current window is still running,
                    // so an ended window just leaves the role without a record.
                    if (startTime != theme.StartTime || endTime <= now)
                    {
                        Stop(role, theme);
                        if (now < endTime)
                        {
                            // The new data carries start, end and loop count. "sc" holds the step
                            // count within the window and is set only when positive.
                            var data = new DData();
                            data.Set("st", startTime);
                            data.Set("et", endTime);
                            data.Set("lp", loops);
                            if (step > 0)
                            {
                                step = Scheduler.Date.GetPeriods(startTime, step, Config.GetStepUnit());
                                if (step > 0) data.Set("sc", step);
                            }

                            Start(role, data);
                            return;
                        }
                    }
                    else if (step > 0)
                    {
                        //检测刷新
                        step = Scheduler.Date.GetPeriods(startTime, step, Config.GetStepUnit());
                        // Same window, but the step count has moved on, so the record is updated
                        // and the step hooks run.
                        if (step != theme.Step)
                        {
                            theme.SetStep(step);
                            Step(role, theme);
                            return;
                        }
                    }
                }
                else
                {
                    // Non-repeating windows are handled below.
                    long endTime = 0;
                    // With a negative OpenDelay, the record keeps its own stored end time and is
                    // never rebuilt or stepped here. It is only removed once that end has passed.
                    if (Config.OpenDelay < 0)
                    {
                        //终止剩余时间
                        endTime = theme.EndTime;
                        if (endTime <= now)
                        {
                            Stop(role, theme);
                            return;
                        }

                        return;
                    }

                    if (duration > 0)
                    {
                        // A positive duration fixes the end. Without one, endTime stays 0 and the
                        // record has no end.
                        endTime = Scheduler.Date.GetOffsetTime(startTime, duration, Config.DurationUnit);
                        if (endTime <= now)
                        {
                            // 结束
                            Stop(role, theme);
                            return;
                        }
                    }

                    var step = Config.GetStep();
                    // A start mismatch means the record is stale. It is rebuilt with "et" only
                    // when an end exists.
                    if (theme.StartTime != startTime)
                    {
                        Stop(role, theme);
                        var data = new DData();
                        data.Set("st", startTime);
                        if (endTime > 0) data.Set("et", endTime);
                        if (step > 0)
                        {
                            step = Scheduler.Date.GetPeriods(startTime, step, Config.StepUnit);
                            if (step > 0) data.Set("sc", step);
                        }

                        Start(role, data);
                        return;
                    }

                    // Same start, so only the step count may need advancing.
                    if (step > 0)
                    {
                        step = Scheduler.Date.GetPeriods(startTime, step, Config.GetStepUnit());
                        if (step != theme.Step)
                        {
                            theme.SetStep(step);
                            Step(role, theme);
                            return;
                        }
                    }
                }
            }
            else
            {
                // No record yet. One is created only when no limit applies and the role's start
                // has arrived. Otherwise the method returns quietly.
                if (IsOpenLimit()) return;
                var now = Scheduler.Date.Now;
                var startTime = role.CreateDayStartTime + Config.OpenDelay;
                if (now < startTime) return;
                long endTime = 0;
                int loops = 0;

                var interval = Config.Interval;
                var duration = Config.Duration;
                if (interval > 0)
                {
                    // Same window rules as above. A capped loop count or an already ended window
                    // means nothing is created.
                    loops = Scheduler.Date.GetPeriods(startTime, interval, Config.IntervalUnit);
                    if (Config.Loops > 0 && loops >= Config.Loops) return;
                    startTime = Scheduler.Date.GetOffsetTime(startTime, interval * loops, Config.IntervalUnit);
                    endTime = duration > 0 ? Scheduler.Date.GetOffsetTime(startTime, duration, Config.DurationUnit) : Scheduler.Date.GetOffsetTime(startTime, interval, Config.IntervalUnit);
                    if (endTime <= now) return;
                }
                else if (Config.ThemeId == (int) ThemeID.FlushTask && Config.OpenDelay < 0 && !role.HasRecord(TaskType.ThemeFlushTemplate, Config.Id)) {
                    // Applies to FlushTask themes with a negative OpenDelay whose template task
                    // the role has not recorded. When the group's main entry is a different config
                    // and its ThemeId is not 1, the theme opens only after Config.StartTime and
                    // before mainStartTime (the main start plus the main duration), with a window
                    // from today's start for one duration. Otherwise the window starts at the
                    // role's creation day and ends one duration from now if the role has unlocked
                    // it, else at long.MaxValue.
                    if (Config.Group.Main.ThemeId != 1 && Config.Group.Main.Id != Config.Id) {
                        var mainStartTime = Scheduler.Date.GetOffsetTime(Config.Group.Main.StartTime, Config.Group.Main.Duration, Config.Group.Main.DurationUnit);
                        if (now <= Config.StartTime || mainStartTime <= now) return;
                        startTime = Scheduler.Date.GetDayStartTime();
                        endTime = Scheduler.Date.GetOffsetTime(startTime, duration, Config.DurationUnit);
                    } else {
                        startTime = role.CreateDayStartTime;
                        endTime = Config.IsUnlock(role) ? Scheduler.Date.GetOffsetTime(now, duration, Config.DurationUnit) : long.MaxValue;
                    }
                }
                else if (Config.ThemeId == (int) ThemeID.FlushTaskAccu && Config.OpenDelay < 0 && !role.HasRecord(TaskType.ThemeFlushAccuTemplate, Config.Id)) {
                    // Same rule as the FlushTask branch, checked against the accumulated-template
                    // record type.
                    if (Config.Group.Main.ThemeId != 1 && Config.Group.Main.Id != Config.Id) {
                        var mainStartTime = Scheduler.Date.GetOffsetTime(Config.Group.Main.StartTime, Config.Group.Main.Duration, Config.Group.Main.DurationUnit);
                        if (now <= Config.StartTime || mainStartTime <= now) return;
                        startTime = Scheduler.Date.GetDayStartTime();
                        endTime = Scheduler.Date.GetOffsetTime(startTime, duration, Config.DurationUnit);
                    } else {
                        startTime = role.CreateDayStartTime;
                        endTime = Config.IsUnlock(role) ? Scheduler.Date.GetOffsetTime(now, duration, Config.DurationUnit) : long.MaxValue;
                    }
                }
                else if (duration > 0)
                {
                    // A plain fixed duration. A window that has already ended creates nothing.
                    endTime = Scheduler.Date.GetOffsetTime(startTime, duration, Config.DurationUnit);
                    if (endTime <= now) return;
                }

                // Zero values are left out: a 0 end means no "et", and loops stay out unless
                // positive.
                var data = new DData();
                data.Set("st", startTime);
                if (endTime > 0)
                {
                    data.Set("et", endTime);
                }

                if (loops > 0)
                {
                    data.Set("lp", loops);
                }

                var step = Config.GetStep();
                if (step > 0)
                {
                    step = Scheduler.Date.GetPeriods(startTime, step, Config.GetStepUnit());
                    if (step > 0)
                    {
                        data.Set("sc", step);
                    }
                }

                // The data built here replaces Export's empty Role-type data.
                Start(role, data);
            }
        }

        void SyncForCommon(Role role)
        {
            // Reconciles a record against the date-based scheduler, rebuilding it from Export when
            // the schedule moved.
            var theme = role.GetTheme(Index);
            if (theme != null)
            {
                // This stops the theme when the open limit applies, or while a positive open delay
                // has not yet passed since the server opened.
                if (IsOpenLimit() || Config.OpenDelay > 0 && Scheduler.Date.Now < App.OpenDayTime + Config.OpenDelay) Stop(role, theme);
                else if (theme.StartTime != Scheduler.StartTime && Scheduler.StartTime > 0 || theme.EndTime != Scheduler.EndTime)
                {
                    // A start change counts only when the scheduler start is positive, while any
                    // end change counts. The record is then replaced with fresh scheduler values.
                    Stop(role, theme);
                    Start(role, null);
                }
                else if (Config.GetStep() > 0 && theme.Step != Scheduler.Step)
                {
                    // Same window but a newer scheduler step, so the record catches up and the
                    // step hooks fire.
                    theme.SetStep(Scheduler.Step);
                    Step(role, theme);
                }
            }
            else if (IsOpening(role))
            {
                // No record: one is created from the scheduler once IsOpening(role) allows it.
                Start(role);
            }
        }

        void SyncForOpenServer(Role role)
        {
            // Like SyncForCommon, but the start is compared even when it is zero, and there is no
            // separate open-delay check because the delay is already in the scheduler's start
            // time.
            var theme = role.GetTheme(Index);
            if (theme != null)
            {
                if (IsOpenLimit()) Stop(role, theme);
                else if (theme.StartTime != Scheduler.StartTime || theme.EndTime != Scheduler.EndTime)
                {
                    Stop(role, theme);
                    Start(role);
                }
                else if (Config.GetStep() > 0 && theme.Step != Scheduler.Step)
                {
                    theme.SetStep(Scheduler.Step);
                    Step(role, theme);
                }
            }
            else if (IsOpening(role))
            {
                Start(role);
            }
        }

        bool IsExpired(Role role, Theme theme)
        {
            // The open limit expires any record.
            if (IsOpenLimit()) return true;

            // Role-type records are checked against the role's recomputed window with the same
            // rules as SyncForCreateRole. NotifyStop uses this, so a window still running outlives
            // the server-wide end event.
            if (Config.OpenType == ThemeOpenType.Role)
            {
                var now = Scheduler.Date.Now;
                var startTime = role.CreateDayStartTime + Config.OpenDelay;
                if (now < startTime) return true;

                var interval = Config.Interval;
                var duration = Config.Duration;
                if (interval > 0)
                {
                    var loops = Scheduler.Date.GetPeriods(startTime, interval, Config.IntervalUnit);
                    if (Config.Loops > 0 && loops >= Config.Loops) return true;
                    startTime = Scheduler.Date.GetOffsetTime(startTime, interval * loops, Config.IntervalUnit);
                    var endTime = duration > 0 ? Scheduler.Date.GetOffsetTime(startTime, duration, Config.DurationUnit) : Scheduler.Date.GetOffsetTime(startTime, interval, Config.IntervalUnit);
                    if (startTime != theme.StartTime || endTime <= now) return true;
                }
                else if (duration > 0)
                {
                    var endTime = Scheduler.Date.GetOffsetTime(startTime, duration, Config.DurationUnit);
                    if (endTime <= now) return true;
                }

                return false;
            }

            // Other types expire when the record's start or end no longer matches the schedule.
            // StartTime here is the clamped property.
            return theme.StartTime != StartTime || theme.EndTime != EndTime;
        }

        bool IsOpening(Role role)
        {
            // Decides whether a role without a record may get one now.
            if (IsOpenLimit()) return false;
            switch (Config.OpenType)
            {
                case ThemeOpenType.None: {
                    // A None-type theme with a positive OpenDelay waits until server open day plus
                    // the delay. A delay of zero or less opens it at once.
                    if (Config.OpenDelay <= 0) return true;
                    var startTime = App.OpenDayTime + Config.OpenDelay;
                    return Scheduler.Date.Now >= startTime;
                }
                // The role window is recomputed as in SyncForCreateRole: no record before the
                // start, after the loop cap or after the window ends.
                case ThemeOpenType.Role: {
                    var now = Scheduler.Date.Now;
                    var startTime = role.CreateDayStartTime + Config.OpenDelay;
                    if (now < startTime) return false;

                    var interval = Config.Interval;
                    var duration = Config.Duration;
                    if (interval > 0)
                    {
                        var loops = Scheduler.Date.GetPeriods(startTime, interval, Config.IntervalUnit);
                        if (Config.Loops > 0 && loops >= Config.Loops) return false;
                        startTime = Scheduler.Date.GetOffsetTime(startTime, interval * loops, Config.IntervalUnit);
                        var endTime = duration > 0 ? Scheduler.Date.GetOffsetTime(startTime, duration, Config.DurationUnit) : Scheduler.Date.GetOffsetTime(startTime, interval, Config.IntervalUnit);
                        if (endTime <= now) return false;
                    }
                    else if (duration > 0 && Scheduler.Date.GetOffsetTime(startTime, duration, Config.DurationUnit) <= now)
                    {
                        return false;
                    }

                    return true;
                }
                // Server-type and other types rely on IsOpenLimit alone.
                default:
                    return true;
            }
        }

        /// <summary>
        /// 导出数据
        /// </summary>
        /// <returns></returns>
        protected virtual DData Export(Role role)
        {
            // Role-type themes export empty data because their values come from SyncForCreateRole.
            // Scheduler fields of zero or less are left out. Subclasses may add their own fields.
            var data = new DData();
            if (Config.OpenType != ThemeOpenType.Role)
            {
                if (Scheduler.StartTime > 0) data.Set("st", Scheduler.StartTime);
                if (Scheduler.EndTime > 0) data.Set("et", Scheduler.EndTime);
                if (Scheduler.Loops > 0) data.Set("lp", Scheduler.Loops);
                if (Scheduler.Step > 0) data.Set("sc", Scheduler.Step);
            }

            return data;
        }

        #region 主题回调

        /// <summary>
        /// Runs after a record is created and started.
        /// </summary>
        protected virtual void OnOpen(Role role, Theme theme)
        {
        }

        /// <summary>
        /// Receives the whole days between the record's start and ServerActiveTime, and only when
        /// that is at least one.
        /// </summary>
        protected virtual void OnMiss(Role role, Theme theme, int days)
        {
        }

        /// <summary>
        /// Runs before the record is removed from the role.
        /// </summary>
        protected virtual void OnClose(Role role, Theme theme)
        {
        }

        /// <summary>
        /// Runs after SetStep and before the record's own OnStep.
        /// </summary>
        protected virtual void OnStep(Role role, Theme theme)
        {
        }

        /// <summary>
        /// Scheduler-level hooks, called from the event handlers before the broadcast to players.
        /// </summary>
        protected virtual void OnStart(TimeScheduler scheduler)
        {
        }

        protected virtual void OnStop(TimeScheduler scheduler)
        {
        }

        protected virtual void OnStep(TimeScheduler scheduler)
        {
        }

        #endregion

        #region 调度器回调

        /// <summary>
        /// 活动开启
        /// </summary>
        /// <param name="role"></param>
        void NotifyStart(Role role)
        {
            // Roles that already hold a record are skipped. Role-type themes go through
            // SyncForCreateRole so the record gets per-role window data, which Export would leave
            // empty.
            if (!role.HasTheme(Index) && IsOpening(role))
            {
                if (Config.OpenType == ThemeOpenType.Role)
                {
                    SyncForCreateRole(role);
                }
                else
                {
                    Start(role);
                }
            }
        }

        /// <summary>
        /// 活动结束
        /// </summary>
        /// <param name="role"></param>
        void NotifyStop(Role role)
        {
            // Only records that IsExpired confirms are removed.
            var theme = role.GetTheme(Index);
            if (theme != null && IsExpired(role, theme))
            {
                Stop(role, theme);
            }
        }

        /// <summary>
        /// 活动更新
        /// </summary>
        /// <param name="role"></param>
        void NotifyStep(Role role)
        {
            // A step event triggers a full resync, which both advances steps and replaces stale
            // records.
            Sync(role);
        }

        /// <summary>
        /// 主题调度器的开启事件处理
        /// </summary>
        /// <param name="scheduler"></param>
        void OnStartEvent(TimeScheduler scheduler)
        {
            // The order is log, refresh component state, subclass hook, then broadcast NotifyStart
            // tagged "Tstart" plus Name.
            Log.EventBlue($"[{scheduler.StartTimeDesc}] 主题活动({Name}/{ID}) 开启！！");
            ThemeComponentSystem.RefreshState(SingleComponent<ThemeComponent>.Instance, this);
            OnStart(scheduler);
            SingleComponent<PlayerComponent>.Instance.BroadcastAction(NotifyStart, "Tstart" + Name);
        }

        void OnStopEvent(TimeScheduler scheduler)
        {
            // Same order for the end event, with NotifyStop tagged "Tclose" plus Name.
            Log.EventBlue($"[{scheduler.StartTimeDesc}] 主题活动({Name}/{ID}) 结束！！");
            ThemeComponentSystem.RefreshState(SingleComponent<ThemeComponent>.Instance, this);
            OnStop(scheduler);
            SingleComponent<PlayerComponent>.Instance.BroadcastAction(NotifyStop, "Tclose" + Name);
        }

        void OnStepEvent(TimeScheduler scheduler)
        {
            // The step event skips the component state refresh and broadcasts NotifyStep.
            Log.EventBlue($"[{scheduler.StartTimeDesc}] 主题活动({Name}/{ID}) 更新！！");
            OnStep(scheduler);
            SingleComponent<PlayerComponent>.Instance.BroadcastAction(NotifyStep, "Tstep" + Name);
        }

        protected virtual bool IsServerActivated(Theme theme)
        {
            // Example: with ServerActiveTime T + 172800, a record ending at or before that time
            // counts as not activated. Without a server limit it always counts as activated.
            if (ServerActiveTime > 0 && theme.EndTime <= ServerActiveTime)
                return false;
            return true;
        }

        #endregion

        #region 客户端动作处理

        /// <summary>
        /// 引导购买
        /// </summary>
        /// <param name="role"></param>
        /// <param name="no"></param>
        /// <returns></returns>
        public virtual string DoBuy(Role role, int no, int num)
        {
            // A missing record or a non-positive count returns an empty string, and success
            // returns null. The diamond charge uses checked multiplication, so an overflowing
            // price × count throws before anything is charged.
            var theme = role.GetTheme(Index);
            if (theme == null) return string.Empty;
            if (num <= 0) return string.Empty;
            var themeConfig = theme.GetConfig(no);
            if (themeConfig.Price > 0)
            {
                role.UseDiamond(checked(themeConfig.Price * num), Name);
            }
            // Progress is only tracked for limited entries.
            if (!themeConfig.IsNoLimit())
            {
                theme.AddProgress(no, num);
            }
            // Each unit gets its own bonus list, grant and log row. Example: num 3 gives three
            // GiveBonus calls and three log entries, and chain gifts add their custom bonuses each
            // time.
            for (int i = 0; i < num; i++) {
                var bonusInfos = new List<BonusInfo>();
                bonusInfos.AddRange(themeConfig.GetBonusInfos());
                if (theme is ThemeChainGift themeChain) {
                    bonusInfos.AddRange(themeConfig.GetCustomBonusInfos(themeChain, no));
                }
                role.GiveBonus(bonusInfos, Name);
                LogToDB(role, no);
            }

            return null;
        }

        /// <summary>
        /// 领取奖励
        /// </summary>
        /// <param name="role"></param>
        /// <param name="no"></param>
        /// <returns></returns>
        public virtual string DoBonus(Role role, int no)
        {
            // The entry is marked claimed before its config is looked up. When the config is null,
            // nothing is granted or logged but null is still returned.
            var theme = role.GetTheme(Index);
            if (theme == null) return "Activity_Expired";
            theme.SetBonused(no);
            var themeConfig = theme.GetConfig(no);
            if (themeConfig != null)
            {
                role.GiveBonus(themeConfig.GetFinalBonusInfos(), Name);
                // By default BuildExtraBonus returns null, so DoExtraBonus does nothing unless a
                // subclass overrides it.
                DoExtraBonus(role, theme, BuildExtraBonus(role, theme, themeConfig));
                LogToDB(role, no);
            }

            return null;
        }

        /// <summary>
        /// 领取免费奖励
        /// </summary>
        /// <param name="role"></param>
        /// <param name="no"></param>
        /// <returns></returns>
        public virtual string DoFreeBonus(Role role, int no)
        {
            // Grants a fixed 20 of the Score currency after marking the entry. This claim is not
            // logged.
            var theme = role.GetTheme(Index);
            if (theme == null) return "Activity_Expired";
            theme.SetFreeBonused(no);
            role.GiveBonus((int)CurrencyType.Score, 20, Name);
            return null;
        }

        /// <summary>
        /// 领取任务奖励
        /// </summary>
        /// <param name="role"></param>
        /// <param name="task"></param>
        /// <returns></returns>
        public virtual string DoBonusTask(Role role, int task)
        {
            // Marks the task claimed, grants its bonuses, then logs it under the task log number.
            var theme = role.GetTheme(Index);
            if (theme == null) return "Activity_Expired";
            theme.SetTaskBonused(task);
            var themeTask = theme.GetTaskConfig(task);
            role.GiveBonus(themeTask.GetBonusInfos(), Name);
            LogTask(role, task);
            return null;
        }

        public virtual string DoBonusGroupTasks(Role role, int group)
        {
            // Collects every finished, unclaimed, non-free task of the group. Each one is marked
            // and logged, and then a single combined grant is made. Nothing is granted when none
            // qualify or the group has no tasks.
            var theme = role.GetTheme(Index);
            if (theme == null) return "Activity_Expired";
            var category = theme.GetTaskCategory();
            var tasks = category.GetTasks(group);
            if (tasks != null) {
                var bonusInfos = BonusInfos.Create();
                foreach (var kv in tasks) {
                    if (kv.IsFree || theme.IsTaskBonused(kv.Id) || !theme.IsTaskFinish(kv.Id)) continue;
                    theme.SetTaskBonused(kv.Id);
                    LogTask(role, kv.Id);
                    bonusInfos.Add(kv.GetBonusInfos());
                }
                if (!bonusInfos.IsEmpty) {
                    role.GiveBonus(bonusInfos.Export(), Name);
                }
            }

            return null;
        }

        public virtual string DoBonusTasks(Role role)
        {
            // Same as the group claim, but over all of the record's tasks.
            var theme = role.GetTheme(Index);
            if (theme == null) return "Activity_Expired";
            var tasks = theme.GetTasks();
            if (tasks != null) {
                BonusInfos bonusInfos = BonusInfos.Create();
                foreach (var kv in tasks) {
                    if (kv.Value.IsFree || theme.IsTaskBonused(kv.Key) || !theme.IsTaskFinish(kv.Key)) continue;
                    theme.SetTaskBonused(kv.Key);
                    LogTask(role, kv.Key);
                    bonusInfos.Add(kv.Value.GetBonusInfos());
                }
                if (!bonusInfos.IsEmpty) {
                    role.GiveBonus(bonusInfos.Export(), Name);
                }
            }

            return null;
        }

        /// <summary>
        /// 购买道具
        /// </summary>
        /// <param name="role"></param>
        /// <param name="no"></param>
        /// <param name="num"></param>
        /// <returns></returns>
        public virtual string DoShop(Role role, int no, int num = 1)
        {
            // Progress is added before costs are taken.
            var theme = role.GetTheme(Index);
            if (theme == null) return "Activity_Expired";
            if (num <= 0) return string.Empty;
            var themeConfig = theme.GetConfig(no);
            if (!themeConfig.IsNoLimit())
            {
                theme.AddProgress(no, num);
            }

            // For more than one unit, each cost and each bonus amount is multiplied with checked
            // arithmetic, pairing CostItems and CostNums by position. A single unit uses the array
            // forms directly. Either way, one log entry is written.
            if (num > 1)
            {
                var costItems = themeConfig.CostItems;
                var costNums = themeConfig.CostNums;
                for (int i = 0; i < costItems.Length; i++)
                {
                    role.Cost(costItems[i], checked(costNums[i] * num), Name);
                }
                foreach (var bonusInfo in themeConfig.GetBonusInfos())
                {
                    role.GiveBonus(bonusInfo.ClassId, checked(bonusInfo.Amount * num), Name);
                }
            }
            else
            {
                role.Cost(themeConfig.CostItems, themeConfig.CostNums, Name);
                role.GiveBonus(themeConfig.GetBonusInfos(), Name);
            }

            LogToDB(role, no);
            return null;
        }

        /// <summary>
        /// 购买补给
        /// </summary>
        /// <param name="role"></param>
        /// <param name="num"></param>
        /// <returns></returns>
        public virtual string DoBuyScore(Role role, int num)
        {
            // Finds the first entry, in GetConfigs order, whose Cond exceeds current progress.
            // Example: progress 150 with Conds 100, 200, 300 on keys 1–3 gives no 2. With num 2
            // the target is key 3, so 150 diamonds buy 150 score. With no entry above progress, no
            // stays 0.
            var theme = role.GetTheme(Index);
            if (theme == null) return string.Empty;
            if (num <= 0) return string.Empty;
            var no = 0;
            var value = theme.ProgValue;
            foreach (var themeConfig in theme.GetConfigs())
            {
                if (value < themeConfig.Value.Cond)
                {
                    no = themeConfig.Key;
                    break;
                }
            }

            var config = theme.GetConfig(no + num - 1);
            // Nothing is charged when the target entry is missing or already reached.
            if (config == null || config.Cond <= value) return string.Empty;
            var diamond = config.Cond - value;
            var score = diamond;
            role.UseDiamond(diamond, Name);
            // The score goes to the configured score item when there is one, and otherwise
            // straight into the record's progress value.
            if (Config.ScoreItem > 0)
            {
                role.AddThemeItem(Config.ScoreItem, score, Name);
            }
            else
            {
                theme.AddProgressValue(score);
            }

            return null;
        }

        #endregion

        /// <summary>
        /// 按活动顺序领取过期奖励
        /// </summary>
        protected virtual void DoExpiredBonus(Role role, Theme theme, bool expired = true)
        {
            // Entries with key 0, entries already claimed and entries not finished are skipped.
            // Each qualifying entry is marked and logged, its final bonus is merged, and its extra
            // bonus is chained through BuildExtraBonus. The base rewards are sent once, and the
            // extra bonus is given only when base rewards exist.
            var configs = theme.GetConfigs();
            if (configs != null)
            {
                BonusInfos bonusInfos = null;
                BonusInfos bonusTempInfos = BonusInfos.Create();
                foreach (var kv in configs)
                {
                    if (kv.Key == 0 || theme.IsBonused(kv.Key) || !theme.IsFinish(kv.Key)) continue;
                    theme.SetBonused(kv.Key);
                    LogToDB(role, kv.Key, expired);
                    bonusTempInfos.Add(kv.Value.GetFinalBonusInfos());
                    bonusInfos = BuildExtraBonus(role, theme, kv.Value, bonusInfos);
                }
                if (!bonusTempInfos.IsEmpty)
                {
                    SendBonus(role, theme, bonusTempInfos.Export(), expired);
                    DoExtraBonus(role, theme, bonusInfos);
                }
            }
        }

        /// <summary>
        /// 领取过期任务奖励
        /// </summary>
        /// <param name="role"></param>
        /// <param name="theme"></param>
        protected virtual void DoExpireTaskBonus(Role role, Theme theme, bool expired = true)
        {
            // Gathers finished, unclaimed, non-free tasks into one delivery, marking and logging
            // each one.
            var tasks = theme.GetTasks();
            if (tasks != null)
            {
                var bonusInfos = BonusInfos.Create();
                foreach (var kv in tasks)
                {
                    if (kv.Value.IsFree || theme.IsTaskBonused(kv.Key) || !theme.IsTaskFinish(kv.Key)) continue;
                    theme.SetTaskBonused(kv.Key);
                    LogTask(role, kv.Key, expired);
                    bonusInfos.Add(kv.Value.GetBonusInfos());
                }

                if (!bonusInfos.IsEmpty)
                {
                    SendBonus(role, theme, bonusInfos.Export(), expired);
                }
            }
        }

        /// <summary>
        /// 追加额外奖励
        /// </summary>
        /// <param name="role"></param>
        /// <param name="theme"></param>
        /// <param name="config"></param>
        /// <param name="bonusInfos"></param>
        /// <returns></returns>
        protected virtual BonusInfos BuildExtraBonus(Role role, Theme theme, ThemeConfig config, BonusInfos bonusInfos = null)
        {
            // Default: the accumulator comes back unchanged, which is null on the first call.
            return bonusInfos;
        }

        /// <summary>
        /// 发放额外奖励
        /// </summary>
        /// <param name="bonusInfos"></param>
        protected virtual void DoExtraBonus(Role role, Theme theme, BonusInfos bonusInfos)
        {
            // A null or empty set is ignored.
            if (bonusInfos == null || bonusInfos.IsEmpty) return;
            var infos = bonusInfos.Export();
            role.GiveBonus(infos, Name, 3);
        }

        /// <summary>
        /// 投递订阅
        /// </summary>
        protected virtual void SendBonus(Role role, Theme theme, IList<BonusInfo> bonusInfos, bool expired = true)
        {
            if (expired)
            {
                // The expired mail is dated at the earlier of today's start and the record's end.
                // Example: a record that ended yesterday keeps its end time. A record with no end
                // is dated now.
                long sendTime = theme.EndTime;
                if (sendTime > 0) sendTime = Math.Min(DateMgr.Game.GetDayStartTime(), sendTime);
                else sendTime = DateMgr.Game.Now;
                MailComponentSystem.Post(Mail.Personal.Create(MailTitle, MailContent).SetAttach(bonusInfos, Name).SetSendTime(sendTime), role.Guid);
            }
            else
            {
                // Rewards that have not expired go straight to the role, with the overflow text
                // passed alongside.
                role.SendBonus(bonusInfos, MailTitle, MailOverflow, null, Name);
            }
        }

        protected void LogToDB(Role role, int no, bool expired = false, bool vip = false)
        {
            // Every entry goes to both loggers. Only LogUtil receives the expired and vip flags.
            LogUtil.LogTheme(role.Player, ID, no, expired, vip);
            TA.LogTheme(role.Player, ID, no);
        }

        protected void LogTask(Role role, int task, bool expired = false, bool vip = false) {
            // Task numbers are offset by 10000 in the log, so task 5 is logged as 10005.
            int themeNo = 10000 + task;
            LogToDB(role, themeNo, expired, vip);
        }
    }
}
