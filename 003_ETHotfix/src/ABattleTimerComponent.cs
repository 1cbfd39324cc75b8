/*
 * Schedules battle timers by an absolute due time read from the abstract Now clock, and fires them
 * from Update. The public entry points create a Timer and pass it to AddTimer. AddTimer stores the
 * timer in m_Timers by id and in m_TimerIds under its due time, then lowers m_NextTime. Update
 * gathers every due time, turns those times into timer ids, and hands each timer that is still
 * registered to Run, which reschedules or unregisters it before invoking it. Removal only drops
 * the id from m_Timers, so Update skips any id it cannot find there.
 */
using System;
using System.Collections.Generic;
using ETModel;

namespace ETHotfix
{
    public abstract class ABattleTimerComponent : BattleComponent
    {
        /// <summary>
        /// Live timers by InstanceId; a timer counts as scheduled only while its id is in this map.
        /// </summary>
        protected readonly Dictionary<long, Timer> m_Timers = new Dictionary<long, Timer>();
        /// <summary>
        /// Due time to timer ids, where one time can hold several ids. An entry leaves only when
        /// Update processes its time, not when its timer is cancelled.
        /// </summary>
        protected readonly MultiMap<long, long> m_TimerIds = new MultiMap<long, long>();
        /// <summary>
        /// Scratch queue of due times, so m_TimerIds is not changed while it is being enumerated.
        /// </summary>
        protected readonly Queue<long> m_ScheduleTime = new Queue<long>();
        /// <summary>
        /// Scratch queue of ids taken from the due times; these run only after every due time has
        /// been removed.
        /// </summary>
        protected readonly Queue<long> m_ScheduleIds = new Queue<long>();
        protected abstract long Now { get; }
        /// <summary>
        /// Earliest known due time, and Update returns early until Now reaches it. It starts at
        /// long.MaxValue, so the first AddTimer always lowers it.
        /// </summary>
        protected long m_NextTime = long.MaxValue;
        protected Action<ETTask<bool>, long> m_CancelAction;

        protected ABattleTimerComponent()
        {
            // Caches the method as a single delegate instance, so a WaitAsync call with a token
            // does not build a new delegate from the method group.
            m_CancelAction = CancelAction;
        }

        protected override void OnDisposed()
        {
            DoDisposed(false);
        }


        /// <summary>
        /// Keys are copied first so m_Timers is not enumerated while timers are disposed. With
        /// runTimer true, each timer is given Run(true) before it is disposed.
        /// </summary>
        protected void DoDisposed(bool runTimer)
        {
            List<long> keys = new List<long>(m_Timers.Keys);
            for (int i = 0; i < keys.Count; ++i)
            {
                if (!m_Timers.TryGetValue(keys[i], out Timer timer))
                {
                    continue;
                }
                if (runTimer)
                {
                    timer.Run(true);
                }
                timer.Dispose();
            }
            m_Timers.Clear();
            m_TimerIds.Clear();
        }

        public void Update()
        {
            if (m_Timers.Count == 0)
            {
                return;
            }
            long timeNow = Now;
            if (timeNow < m_NextTime)
            {
                return;
            }
            // The break assumes keys arrive in ascending time order: the first future time becomes
            // m_NextTime and later times are left alone. If every time is due, m_NextTime keeps
            // its old value.
            foreach (KeyValuePair<long, List<long>> keyValuePair in m_TimerIds.GetDictionary())
            {
                long time = keyValuePair.Key;
                if (time > timeNow)
                {
                    m_NextTime = time;
                    break;
                }
                m_ScheduleTime.Enqueue(time);
            }
            while (m_ScheduleTime.Count > 0)
            {
                long time = m_ScheduleTime.Dequeue();
                foreach (long timer in m_TimerIds[time])
                {
                    m_ScheduleIds.Enqueue(timer);
                }
                m_TimerIds.Remove(time);
            }
            while (m_ScheduleIds.Count > 0)
            {
                long timerId = m_ScheduleIds.Dequeue();
                // Ids cancelled through TryRemove are still listed in m_TimerIds, and this lookup
                // is what skips them.
                if (m_Timers.TryGetValue(timerId, out Timer timer))
                {
                    Run(timeNow, timer);
                }
            }
        }

        /// <summary>
        /// Reschedules or unregisters the timer before timer.Run(false), so a callback that adds or
        /// removes timers sees the updated state. Example: a RepeatTill timer with Count 3 and Time
        /// 100 that fires at 1000 is rescheduled for 1100 with Count 2, then for 1200 with Count 1.
        /// On its third firing Count reaches 0, so it is removed, and it is disposed after it runs.
        /// </summary>
        protected void Run(long now, Timer timer)
        {
            bool removeTimer = false;
            switch (timer.Type)
            {
                case TimerType.RepeatTill:
                {
                    timer.Count--;
                    if (timer.Count <= 0)
                    {
                        removeTimer = TryRemove(timer.InstanceId);
                    }
                    else
                    {
                        AddTimer(now + timer.Time, timer);
                    }
                }
                    break;
                case TimerType.RepeatForever:
                {
                    AddTimer(now + timer.Time, timer);
                }
                    break;
                default:
                removeTimer = TryRemove(timer.InstanceId);
                    break;
            }
            timer.Run(false);
            if (removeTimer)
            {
                // Disposed only after its callback has run, and only when this call removed it
                // from m_Timers.
                timer.Dispose();
            }
        }

        /// <summary>
        /// Assigning by id lets Run reuse the same Timer for repeats without adding a second entry.
        /// </summary>
        protected void AddTimer(long scheduleTime, Timer timer)
        {
            m_Timers[timer.InstanceId] = timer;
            m_TimerIds.Add(scheduleTime, timer.InstanceId);
            if (scheduleTime < m_NextTime)
            {
                m_NextTime = scheduleTime;
            }
        }

        /// <summary>
        /// Returns false for an unknown id, such as a one-shot timer that already fired and was
        /// removed. With dispose true, the timer is also disposed.
        /// </summary>
        protected bool TryRemove(long timerId, bool dispose = false)
        {
            if (m_Timers.TryGetValue(timerId, out Timer timer))
            {
                m_Timers.Remove(timerId);
                if (dispose)
                {
                    timer.Dispose();
                }
                return true;
            }
            return false;
        }

        public void Remove(long timerId)
        {
            TryRemove(timerId, true);
        }

        public Timer Get(long timerId)
        {
            return m_Timers.TryGetValue(timerId, out Timer timer) ? timer : null;
        }

        /// <summary>
        /// Completes the task with false only if the timer was still registered, so a cancel that
        /// comes after the timer fired does not set the result twice.
        /// </summary>
        protected void CancelAction(ETTask<bool> task, long timerId)
        {
            if (TryRemove(timerId, true))
            {
                task.SetResult(false);
            }
        }

        /// <summary>
        /// tillMs is the absolute due time compared with Now, whereas WaitAsync adds its delay to
        /// Now.
        /// </summary>
        public async ETTask<bool> WaitTillAsync(long tillMs, ETCancellationToken cancellationToken = null)
        {
            ETTask<bool> task = ETTask.Create<bool>(true); 
            Timer timer = Timer.Create(TimerType.WaitOneTimer, tillMs, task, null, BattleField.IDGenerater.Get(), true);
            AddTimer(tillMs, timer);
            IAction remove = cancellationToken != null ? ActionWrapper.Create<ETTask<bool>, long>(m_CancelAction, ref task, ref timer.InstanceId) : null;
            cancellationToken?.Register(remove);
            try
            {
                return await task;
            }
            finally
            {
                // Unregisters the cancel action whether the wait finished normally or was
                // cancelled.
                cancellationToken?.Remove(remove, true);
            }
        }

        public async ETTask<bool> WaitAsync(long delayMs = 1, ETCancellationToken cancellationToken = null)
        {
            ETTask<bool> task = ETTask.Create<bool>(true);
            // A relative due time: delayMs 0 gives a time equal to Now. A timer added during
            // Update is not in that pass's collected ids, so it runs on a later pass.
            long time = Now + delayMs;
            Timer timer = Timer.Create(TimerType.WaitOneTimer, delayMs, task, null, BattleField.IDGenerater.Get(), true);
            AddTimer(time, timer);
            IAction remove = cancellationToken != null ? ActionWrapper.Create<ETTask<bool>, long>(m_CancelAction, ref task, ref timer.InstanceId) : null;
            cancellationToken?.Register(remove);
            try
            {
                return await task;
            }
            finally
            {
                cancellationToken?.Remove(remove, true);
            }
        }

        public long Untill(long timeMs, Action callback, ETCancellationToken cancellationToken = null, Action failCallBack = null)
        {
            Timer timerTask = Timer.Create(TimerType.TimerTillOnce, timeMs, callback, failCallBack, BattleField.IDGenerater.Get(), true);
            AddTimer(timeMs, timerTask);
            long timerId = timerTask.InstanceId;
            // Cancelling removes and disposes the timer, so its callback never runs. After the
            // timer has fired, TryRemove finds nothing and does nothing.
            cancellationToken?.Register(() =>
            {
                TryRemove(timerId, true);
            });
            return timerId;
        }

        public long Delay(long delayMs, Action callback, ETCancellationToken cancellationToken = null, Action failCallBack = null)
        {
            long time = Now + delayMs;
            Timer timerTask = Timer.Create(TimerType.TimerTillOnce, delayMs, callback, failCallBack, BattleField.IDGenerater.Get(), true);
            AddTimer(time, timerTask);
            long timerId = timerTask.InstanceId;
            cancellationToken?.Register(() =>
            {
                TryRemove(timerId, true);
            });
            return timerId;
        }

        public long Repeat(long delayMs, long durationMs, int loop, Action callback, Action endCallback = null, ETCancellationToken cancellationToken = null)
        {
            long time = Now + delayMs;
            // loop goes to this Timer.Create overload; the shorter Repeat below passes -1.
            Timer timerTask = Timer.Create(durationMs, loop, callback, endCallback, BattleField.IDGenerater.Get(), true);
            AddTimer(time, timerTask);
            long timerId = timerTask.InstanceId;
            cancellationToken?.Register(() =>
            {
                TryRemove(timerId, true);
            });
            return timerId;
        }

        public long Repeat(long delayMs, long durationMs, Action callback, ETCancellationToken cancellationToken = null)
        {
            return Repeat(delayMs, durationMs, -1, callback, null, cancellationToken);
        }
    }
}
