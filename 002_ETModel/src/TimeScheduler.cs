/*
 * Runs a one-off or repeating time window on the DateMgr.Game clock and fires start, end and step
 * callbacks at its boundaries. Builder calls store configured values in the m_ fields. Start runs
 * Initialize to derive a missing end time or duration, then Update: it computes the current window
 * into StartTime and EndTime and the next boundary into m_NextTime, fires start or end if the open
 * state changed, and arms one timer. When that timer fires, OnTimer picks the callback by matching
 * m_NextTime against the window bounds and calls Update again, so each firing schedules the next.
 */
using System;
using System.Collections.Generic;

namespace ETModel
{
    public class TimeScheduler
    {
        public string Name { get; private set; }
        
        /// <summary>
        /// 下一次开始
        /// </summary>
        public long StartTime;
        
        /// <summary>
        /// 下一次结束
        /// </summary>
        public long EndTime;
        
        /// <summary>
        /// 周期事件当轮次（0,1,2...N）
        /// </summary>
        public int Loops;
        
        /// <summary>
        /// 周期事件阶段（0,1,2...N）
        /// </summary>
        public int Step;
        
        /// <summary>
        /// 禁用回调事件
        /// </summary>
        public bool Disable;
        
        /// <summary>
        /// 事件开始
        /// </summary>
        Action<TimeScheduler> m_OnStartEvent;
        
        /// <summary>
        /// 事件结束
        /// </summary>
        Action<TimeScheduler> m_OnEndEvent;
        
        /// <summary>
        /// 事件阶段
        /// </summary>
        Action<TimeScheduler> m_OnStepEvent;

        /// <summary>
        /// Formats the current window start through Date.GetTimeDesc; the next two properties do
        /// the same for the window end and the armed boundary.
        /// </summary>
        public string StartTimeDesc => Date.GetTimeDesc(StartTime, "yyyyMMddHHmmss");

        public string EndTimeDesc => Date.GetTimeDesc(EndTime, "yyyyMMddHHmmss");
        
        public string NextTimeDesc => Date.GetTimeDesc(m_NextTime, "yyyyMMddHHmmss");

        public int MaxLoops { get => m_MaxLoops; }

        public long NextTime { get => m_NextTime; }

        public bool IsOpening
        {
            get
            {
                var now = Date.Now;
                // A StartTime of zero or less counts as already open and an EndTime of zero or
                // less as never ending, so the result is true once started and until now reaches
                // EndTime.
                var opening = StartTime <= 0 || (now < StartTime) == false;
                var ending = EndTime > 0 && (now < EndTime) == false;
                return opening && ending == false;
            }
        }

        public static TimeScheduler Create(string name)
        {
            return new TimeScheduler(name);
        }

        /// <summary>
        /// The constructor is private, so instances come from Create, and every scheduler reads
        /// time from DateMgr.Game unless Date is replaced afterwards.
        /// </summary>
        private TimeScheduler(string name)
        {
            Name = name;
            Date = DateMgr.Game;
        }

        /// <summary>
        /// 设置(周期)开始结束时间
        /// </summary>
        public TimeScheduler SetTime(long startTime, long endTime = 0)
        {
            m_StartTime = startTime;
            m_EndTime = endTime;
            return this;
        }

        /// <summary>
        /// 设置(周期)开始结束时间，时间格式：yyyyMMddHHmmss
        /// </summary>
        public TimeScheduler SetTime(string startTime, string endTime = null)
        {
            // An empty start falls back to Date.GetDayStartTime() and an empty end to 0, which the
            // rest of the class treats as having no end.
            m_StartTime = string.IsNullOrEmpty(startTime) ? Date.GetDayStartTime() : Date.GetTime(startTime);
            m_EndTime = string.IsNullOrEmpty(endTime) ? 0 : Date.GetTime(endTime);
            return this;
        }

        /// <summary>
        /// 设置持续时间
        /// </summary>
        public TimeScheduler SetDuration(int duration, TimeUnitType unit)
        {
            m_Duration = duration;
            m_DurationUnit = unit;
            return this;
        }

        /// <summary>
        /// 设置循环间隔
        /// </summary>
        public TimeScheduler SetInterval(int interval, TimeUnitType unit)
        {
            // An interval above zero makes the event periodic, and Initialize then requires a
            // start time.
            m_Interval = interval;
            m_IntervalUnit = unit;
            return this;
        }

        /// <summary>
        /// 设置阶段间隔（如：广播通知前5分钟、前10秒倒计时）
        /// </summary>
        public TimeScheduler SetStep(int step, TimeUnitType unit)
        {
            // Steps split an open window into sub-periods, and each step boundary fires the step
            // callbacks.
            m_Step = step;
            m_StepUnit = unit;
            return this;
        }

        /// <summary>
        /// 设置循环次数
        /// </summary>
        public TimeScheduler SetLoops(int loops)
        {
            // A loop count of zero or less means the rounds are not limited.
            m_MaxLoops = loops;
            return this;
        }
        
        /// <summary>
        /// 事件开始
        /// </summary>
        public TimeScheduler AddStartEvent(Action<TimeScheduler> callback)
        {
            // Callbacks are combined with +=, so repeated calls add handlers rather than replace
            // them; the end and step events work the same way.
            m_OnStartEvent += callback;
            return this;
        }
        
        /// <summary>
        /// 事件结束
        /// </summary>
        public TimeScheduler AddEndEvent(Action<TimeScheduler> callback)
        {
            m_OnEndEvent += callback;
            return this;
        }
        
        /// <summary>
        /// 事件阶段
        /// </summary>
        public TimeScheduler AddStepEvent(Action<TimeScheduler> callback)
        {
            m_OnStepEvent += callback;
            return this;
        }

        /// <summary>
        /// 开始计时
        /// </summary>
        public void Start(bool runInitEvent = true)
        {
            // Initialize must run before Update so the derived end time and duration are in place;
            // with runInitEvent false, a window that is already open is marked started without
            // calling the start handlers.
            Initialize();
            Update(runInitEvent);
        }

        /// <summary>
        /// 停止计时
        /// </summary>
        public void Stop()
        {
            // The pending timer is cancelled first; the end handlers run only if the window was
            // marked started, and OnEnd also clears m_Starting.
            Dispose();
            if (m_Starting)
            {
                OnEnd(true);
            }
        }

        public void Reset()
        {
            // Initialize runs again, so values derived on the first Start, such as a computed
            // m_EndTime, carry into the restart.
            Stop();
            Start(true);
        }

        /// <summary>
        /// 释放资源
        /// </summary>
        public void Dispose()
        {
            // Only cancels the armed timer; handlers, configuration and m_Starting stay as they
            // are. A zero m_TimerId means nothing is pending.
            if (m_TimerId != 0)
            {
                Timer.Remove(m_TimerId);
                m_TimerId = 0;
            }
        }

        #region Private Method

        void Initialize()
        {
            // TimerComponent is looked up from Game.Scene on the first Start unless Timer was set
            // beforehand.
            if (Timer == null)
                Timer = Game.Scene.GetComponent<TimerComponent>();

            if (m_Interval > 0)
            {
                // A periodic event counts its rounds from the configured start, so the start
                // cannot be left unset.
                if (m_StartTime <= 0)
                {
                    throw new Exception($"Periodic event start time can't be 0.");
                }
                // Without a duration, each round's window spans the whole interval.
                if (m_Duration <= 0)
                {
                    m_Duration = m_Interval;
                    m_DurationUnit = m_IntervalUnit;
                }
                // With a round limit and no end, the end becomes the close of the last round:
                // start + interval × (MaxLoops − 1) + duration. For example, a daily interval, 3
                // loops and a 2-hour duration give start + 2 days + 2 hours.
                if (m_MaxLoops > 0 && m_EndTime <= 0)
                {
                    m_EndTime = Date.GetOffsetTime(m_StartTime, m_Interval * (m_MaxLoops - 1), m_IntervalUnit);
                    m_EndTime = Date.GetOffsetTime(m_EndTime, m_Duration, m_DurationUnit);
                }
            }
            //For Aperiodic event
            else
            {
                // An aperiodic event with a duration ends at start + duration, or at the
                // configured end if that comes earlier.
                if (m_Duration > 0)
                {
                    var duration = Date.GetOffsetTime(m_StartTime, m_Duration, m_DurationUnit);
                    if (m_EndTime <= 0)
                        m_EndTime = duration;
                    else
                        m_EndTime = Math.Min(duration, m_EndTime);
                }
                else if (m_EndTime > 0 && m_Duration <= 0)
                {
                    // With only an end time, the duration is filled in as the difference in
                    // seconds; for example, start 1000 and end 4600 give 3600 Second.
                    m_Duration = (int)(m_EndTime - m_StartTime);
                    m_DurationUnit = TimeUnitType.Second;
                }
            }
        }

        /// <summary>
        /// 基于定时器的事件
        /// </summary>
        void OnTimer()
        {
            // The timer has already fired, so its id is cleared first and Dispose will not try to
            // remove a spent timer.
            m_TimerId = 0;
            // StartTime, EndTime and m_NextTime still hold the values from when this timer was
            // armed, so the match tells which boundary was reached; anything else is a step
            // boundary.
            if (StartTime == m_NextTime)
            {
                OnStart(true);
            }
            else if (EndTime == m_NextTime)
            {
                OnEnd(true);
            }
            else
            {
                // Step still holds the index computed when this timer was armed, not the index for
                // the boundary just reached.
                OnStep();
            }
            // Recomputes the window and arms the next timer, which keeps the schedule going.
            Update();
        }

        /// <summary>
        /// 事件开始
        /// </summary>
        void OnStart(bool call = true)
        {
            // m_Starting is set even when handlers are disabled or suppressed, as OnEnd clears it,
            // so the open state is tracked whether or not callbacks run.
            m_Starting = true;
            if (!Disable && call)
            {
                try
                {
                    // A handler exception is logged and swallowed so that OnTimer still reaches
                    // Update and keeps the schedule running.
                    m_OnStartEvent?.Invoke(this);
                }
                catch (Exception e)
                {
                    Log.Error(e);
                }
            }
        }

        /// <summary>
        /// 事件结束
        /// </summary>
        void OnEnd(bool call = true)
        {
            m_Starting = false;
            if (!Disable && call)
            {
                try
                {
                    m_OnEndEvent?.Invoke(this);
                }
                catch (Exception e)
                {
                    Log.Error(e);
                }
            }
        }

        /// <summary>
        /// 阶段事件
        /// </summary>
        void OnStep()
        {
            if (!Disable)
            {
                try
                {
                    m_OnStepEvent?.Invoke(this);
                }
                catch (Exception e)
                {
                    Log.Error(e);
                }
            }
        }

        void Update(bool runInitEvent = true)
        {
            // CalcNextTime must come first so that the open checks below use the current window.
            CalcNextTime();

            var now = Date.Now;
            // These two checks reconcile m_Starting with the window: entering it fires start and
            // leaving it fires end, with handlers run only when runInitEvent is true.
            if (!m_Starting && InOpenTime(now))
            {
                OnStart(runInitEvent);
            }
            if (m_Starting && !InOpenTime(now))
            {
                OnEnd(runInitEvent);
            }
            // An m_NextTime of zero means there is no further boundary, so no timer is armed and
            // the scheduler stays idle until Start or Reset.
            if (m_NextTime > 0)
            {
                // The ×1000 converts the scheduler's second-based time into the timer's
                // milliseconds.
                m_TimerId = Timer.Untill(m_NextTime*1000, OnTimer);
            }
        }

        /// <summary>
        /// 是否开始时间
        /// </summary>
        bool InOpenTime(long now)
        {
            // The window is half-open, running from StartTime up to but not including EndTime, and
            // an EndTime of 0 never closes it.
            return StartTime <= now && (EndTime == 0 || now < EndTime);
        }

        void CalcNextTime()
        {
            var now = Date.Now;
            // Reset to zero so that any branch that finds no further boundary leaves nothing to
            // arm.
            m_NextTime = 0;
            if (m_Interval > 0)
            {
                // Loops is the round count since the configured start, as reported by
                // Date.GetPeriods, and it is clamped to MaxLoops − 1 so the window never moves
                // past the last allowed round. For example, with an hourly interval from 12:00 and
                // a 10-minute duration, if GetPeriods returns 2 the window is 14:00 to 14:10.
                Loops = Date.GetPeriods(m_StartTime, m_Interval, m_IntervalUnit);
                int loops = ((m_MaxLoops > 0) && (Loops >= m_MaxLoops)) ? (m_MaxLoops - 1) : Loops;
                StartTime = Date.GetOffsetTime(m_StartTime, m_Interval * loops, m_IntervalUnit);
                EndTime = Date.GetOffsetTime(StartTime, m_Duration, m_DurationUnit);
                CalcPeriodTime(now);
            }
            else
            {
                // An aperiodic window is simply the configured or derived start and end.
                StartTime = m_StartTime;
                EndTime = m_EndTime;
                CalcAperiodicTime(now);
            }
        }

        /// <summary>
        /// 计算下一次时间
        /// </summary>
        bool CalcAperiodicTime(long now)
        {
            // Before the window opens, the next boundary is its start.
            if (now < StartTime) 
            {
                m_NextTime = StartTime; //下一次开始
                return true;
            }
            //EndTime=0 || EndTIme>now
            if (EndTime > 0 && EndTime <= now)
            {
                return false;
            }

            // With no end and no step, an open window has no further boundary to schedule.
            if (EndTime <= 0 && m_Step <= 0)
            {
                return false; //No event again
            }
            if (m_Step > 0)
            {
                // The next step boundary is start + step × (Step + 1), capped at EndTime so that
                // the end still fires. For example, 5-minute steps with Step 2 give start + 15
                // minutes.
                Step = Date.GetPeriods(StartTime, m_Step, m_StepUnit);
                m_NextTime = Date.GetOffsetTime(StartTime, m_Step * (Step + 1), m_StepUnit); //下一阶段
                if (EndTime > 0) 
                    m_NextTime = Math.Min(m_NextTime, EndTime); //结束时间
            }
            else
            {
                m_NextTime = EndTime; //下一次结束
            }
            return true;
        }
        
        /// <summary>
        /// Works on the round window that CalcNextTime placed in StartTime and EndTime, and may
        /// move it one interval ahead.
        /// </summary>
        bool CalcPeriodTime(long now)
        {
            // Once the configured overall end has passed, no round is scheduled again.
            if (m_EndTime > 0 && m_EndTime <= now) //结束时间无效
            {
                return false;
            }

            // The current round has closed, so unless the round limit is used up, the window
            // shifts to the next round and its start is armed.
            if (EndTime <= now)
            {
                if (m_MaxLoops > 0 && Loops >= m_MaxLoops)
                {
                    return false; //最大次数限制无效
                }
                //开始周期下一次开始时间
                StartTime = Date.GetOffsetTime(StartTime, m_Interval, m_IntervalUnit);
                //开始周期当次结束时间（一次时间间隔只对应1次）
                EndTime = Date.GetOffsetTime(StartTime, m_Duration, m_DurationUnit);
                //下一次开始时间
                m_NextTime = StartTime;
            }
            else if(now < StartTime)
            {
                // While waiting for the round to open, Step restarts at 0.
                Step = 0;
                m_NextTime = StartTime; //下一次开始
            }
            else if (m_Step > 0)
            {
                // Inside an open round with steps, the next step boundary is armed, never later
                // than the round's end.
                Step = Date.GetPeriods(StartTime, m_Step, m_StepUnit);
                //阶段计时
                m_NextTime = Date.GetOffsetTime(StartTime, m_Step * (Step + 1), m_StepUnit);
                //阶段最大时间限制
                m_NextTime = Math.Min(m_NextTime, EndTime);
            }
            else
            {
                //下一次结束
                m_NextTime = EndTime;
            }
            return true;
        }
        #endregion

        #region Properties

        /// <summary>
        /// Supplies Now, parsing, and the offset and period arithmetic for every calculation.
        /// </summary>
        public DateMgr Date; //日期工具类

        /// <summary>
        /// Filled in by Initialize when still null.
        /// </summary>
        public TimerComponent Timer; //基于定时器调度

        /// <summary>
        /// These are the configured bounds, and Initialize may fill m_EndTime; StartTime and
        /// EndTime hold the current computed window.
        /// </summary>
        long m_StartTime; //配置时间
        long m_EndTime; //配置时间

        //持续时间
        int m_Duration;
        TimeUnitType m_DurationUnit;
        //循环间隔
        int m_Interval;
        TimeUnitType m_IntervalUnit;
        //阶段间隔
        int m_Step;
        TimeUnitType m_StepUnit;
        //循环最大次数
        int m_MaxLoops;
        
        //下一次时间（开始、结束、阶段执行）
        long m_NextTime;
        //定时器ID
        long m_TimerId;

        /// <summary>
        /// True between a start and its matching end, whether or not handlers ran.
        /// </summary>
        bool m_Starting;

        #endregion

        /// <summary>
        /// 设置的时间
        /// </summary>
        public override string ToString()
        {
            // Lists configured and computed state; the values after each dash are the current Step
            // and Loops/MaxLoops.
            return $"[{StartTimeDesc}-{EndTimeDesc}]: " + 
                $"duration({m_Duration}{m_DurationUnit})," +
                $"step({m_Step}{m_StepUnit}-{Step})," +
                $"interval({m_Interval}{m_IntervalUnit}-{Loops}/{MaxLoops})," +
                $"timer({NextTimeDesc})," +
                $"timerId({m_TimerId})," +
                $"disable({Disable})," +
                $"starting({m_Starting})";
        }
    }
}
