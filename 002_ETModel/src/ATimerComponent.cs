/*
 * Schedules callbacks and awaitable delays against the clock supplied by Now. Each timer is stored
 * in m_Timers by id and filed under its due time in m_TimerIds. Update collects the due times,
 * moves their ids through two queues, and hands each still-registered timer to Run. Run
 * reschedules repeating timers and removes the others. Removing a timer deletes it only from
 * m_Timers, so its id stays in m_TimerIds until that time passes and is then skipped.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace ETModel
{
	[HideInHierarchy]
	public abstract class ATimerComponent : Component
	{
		protected readonly Dictionary<long, Timer> m_Timers = new Dictionary<long, Timer>();
		
		protected readonly MultiMap<long, long> m_TimerIds = new MultiMap<long, long>();
		
		protected readonly Queue<long> m_ScheduleTime = new Queue<long>();
		
		protected readonly Queue<long> m_ScheduleIds = new Queue<long>();
		
		/// <summary>
		/// Earliest known due time. Update returns early while Now is below it, and AddTimer lowers
		/// it when a timer is due sooner.
		/// </summary>
		protected long m_NextTime = long.MaxValue;

		protected Action<ETTask<bool>, long> m_CancelAction;
		
		protected abstract long Now { get; }
		
		protected ATimerComponent()
		{
			// The delegate is cached once so every wait reuses it instead of creating a new one
			// from the method group.
			this.m_CancelAction = CancelAction;
		}

		protected override void OnDisposed()
		{
			DoDisposed(false);
		}

		/// <summary>
		/// With runTimer true, each timer first fires its disposed path: awaits complete with false
		/// and end callbacks run. The keys are copied up front and rechecked because running or
		/// disposing a timer may remove others from m_Timers.
		/// </summary>
		protected void DoDisposed(bool runTimer)
		{
			var times = new List<long>(m_Timers.Keys);
			for (int i = 0; i < times.Count; ++i)
			{
				long k = times[i];
				if (!this.m_Timers.ContainsKey(k))
				{
					continue;
				}
				Timer timer = this.m_Timers[k];
				if (runTimer)
					timer.Run(true);
				timer.Dispose();
			}
			this.m_Timers.Clear();
			this.m_TimerIds.Clear();
		}
		
		public void Update()
		{
			if (this.m_Timers.Count == 0)
			{
				return;
			}

			long timeNow = this.Now;

			if (timeNow < this.m_NextTime)
			{
				return;
			}

			// The loop stops at the first time later than now, so it relies on the dictionary
			// yielding times in ascending order. That time becomes the new m_NextTime.
			foreach (KeyValuePair<long, List<long>> kv in this.m_TimerIds.GetDictionary())
			{
				long time = kv.Key;
				if (time > timeNow)
				{
					this.m_NextTime = time;
					break;
				}
				this.m_ScheduleTime.Enqueue(time);
			}

			// Due buckets are drained into queues before any timer runs, so callbacks that add or
			// remove timers don't change the collection being iterated.
			while(this.m_ScheduleTime.Count > 0)
			{
				long time = this.m_ScheduleTime.Dequeue();
				foreach (long timerId in this.m_TimerIds[time])
				{
					this.m_ScheduleIds.Enqueue(timerId);
				}
				this.m_TimerIds.Remove(time);
			}

			while(this.m_ScheduleIds.Count > 0)
			{
				long timerId = this.m_ScheduleIds.Dequeue();
				Timer timer;
				// A timer removed or cancelled after it was scheduled is no longer in m_Timers, so
				// its id is skipped here.
				if (!this.m_Timers.TryGetValue(timerId, out timer))
				{
					continue;
				}
				Run(timeNow, timer);
			}
		}
		
		// 处理timer流程
		protected void Run(long now, Timer timer)
		{
			// Rescheduling happens before the callback runs, measured from the Update time rather
			// than the due time. For example, a 1000 ms repeat due at 1000 but handled at 1005 is
			// next due at 2005. A Multi timer with Count 3 fires three times. On the third fire
			// Count reaches 0, the timer is removed, runs State then EndState, and is disposed.
			bool dispose = false;
			switch (timer.Type)
			{
				case TimerType.Multi:
					--timer.Count;
                    if (timer.Count <= 0)
					{
						dispose = this.TryRemove(timer.InstanceId, false);
					}
                    else
					{
						this.AddTimer(now + timer.Time, timer);
					}
					break;
				case TimerType.Repeat:
					this.AddTimer(now + timer.Time, timer);
					break;
				default:
					dispose =  this.TryRemove(timer.InstanceId, false);
					break;
			}
			
			//运行
			timer.Run(false);
			
			if (dispose)
			{
				timer.Dispose();
			}
		}
		
		//添加定时器到字典
		protected void AddTimer(long scheduleTime, Timer timer)
		{
			// Assigning by key means that re-adding the same timer only files another due time and
			// never duplicates its m_Timers entry.
			this.m_Timers[timer.InstanceId] = timer;
			this.m_TimerIds.Add(scheduleTime, timer.InstanceId);
			if (scheduleTime < this.m_NextTime)
			{
				this.m_NextTime = scheduleTime;
			}
		}
		
		//尝试移除定时器从字典
		protected bool TryRemove(long timerId, bool dispose = false)
		{
			Timer timer;
			if (!m_Timers.TryGetValue(timerId, out timer))
			{
				return false;
			}
			m_Timers.Remove(timerId);
			if (dispose)
			{
				timer.Dispose();
			}
			return true;
		}

		public void Remove(long timerId)
		{
            this.TryRemove(timerId, true);
		}

		public Timer Get(long timerId)
		{
			Timer timer;
			if (m_Timers.TryGetValue(timerId, out timer))
			{
				return timer;
			}
			return null;
		}
		
		// 以下协程相关========================================================================================
		
		protected void CancelAction(ETTask<bool> task, long timerId)
		{
			// Only a timer that is still registered completes the task, so a wait already finished
			// by Update isn't set a second time. A cancelled wait yields false.
			if (!this.TryRemove(timerId, true))
			{
				return;
			}
			task.SetResult(false);
		}
		
		/// <summary>
		/// tillMs is an absolute time on the Now clock. The result is true when the timer fires
		/// normally, and false when the wait is cancelled or the component is disposed with
		/// runTimer. The finally block unregisters the cancel handler however the wait ends.
		/// </summary>
		public async ETTask<bool> WaitTillAsync(long tillMs, ETCancellationToken cancellationToken = null)
		{
			var tcs = ETTask.Create<bool>(true);
			Timer timer = Timer.Create(TimerType.Await, tillMs, tcs);
			this.AddTimer(tillMs, timer);
			IAction cancelAction = null;
			try
			{
				if (cancellationToken != null)
				{
					cancelAction = ActionWrapper.Create<ETTask<bool>, long>(this.m_CancelAction, ref tcs, ref timer.InstanceId);
					cancellationToken.Register(cancelAction);
				}
				return await tcs;
			}
			finally
			{
				cancellationToken?.Remove(cancelAction, true);
			}
		}
		
		/// <summary>
		/// Works like WaitTillAsync, but the timer is due at Now plus delayMs.
		/// </summary>
		public async ETTask<bool> WaitAsync(long delayMs = 1, ETCancellationToken cancellationToken = null)
		{
			var tcs = ETTask.Create<bool>(true);
			var now = Now;
			Timer timer = Timer.Create(TimerType.Await, delayMs, tcs);
            this.AddTimer(now + delayMs, timer);
			IAction cancelAction = null;
			try
			{
				if (cancellationToken != null)
				{
					cancelAction = ActionWrapper.Create<ETTask<bool>, long>(this.m_CancelAction, ref tcs, ref timer.InstanceId);
					cancellationToken.Register(cancelAction);
				}
				return await tcs;
			}
			finally
			{
				cancellationToken?.Remove(cancelAction, true);
			}
		}
		
		#region 时间safe事件类型

		/// <summary>
		/// timeMs is an absolute time. The returned id can be passed to Remove or Get. Cancelling
		/// removes and disposes the timer without running either callback.
		/// </summary>
		public long Untill(long timeMs, Action callback, ETCancellationToken cancellationToken = null, Action failCallBack = null)
		{
			Timer timer = Timer.Create(TimerType.Once, timeMs, callback, failCallBack);
			this.AddTimer(timeMs, timer);
			long timerId = timer.InstanceId;
			cancellationToken?.Register(() => { this.TryRemove(timerId, true); });
			return timerId;
		}
		
		/// <summary>
		/// Relative form of Untill: the timer is due at Now plus delayMs.
		/// </summary>
		public long Delay(long delayMs, Action callback, ETCancellationToken cancellationToken = null, Action failCallBack = null)
		{
			long timeMs = Now + delayMs;
			Timer timer = Timer.Create(TimerType.Once, delayMs, callback, failCallBack);
			this.AddTimer(timeMs, timer);
			long timerId = timer.InstanceId;
			cancellationToken?.Register(() => { this.TryRemove(timerId, true); });
			return timerId;
		}
		
		/// <summary>
		/// The first fire comes at Now plus delayMs, then one every durationMs. A loop of -1 makes
		/// a Repeat timer. Any other count makes a Multi timer whose endCallback runs after the
		/// last fire.
		/// </summary>
		public long Repeat(long delayMs, long durationMs, int loop, Action callback, Action endCallback = null, ETCancellationToken cancellationToken = null)
		{
			long timeMs = Now + delayMs;
			Timer timer = Timer.Create(durationMs, loop, callback, endCallback, 0, false);
            this.AddTimer(timeMs, timer);
			long timerId = timer.InstanceId;
			cancellationToken?.Register(() => { this.TryRemove(timerId, true); });
			return timerId;
		}
		
		// Repeat 一直执行
        public long Repeat(long delayMs, long durationMs, Action callback, ETCancellationToken cancellationToken = null)
		{
			return Repeat(delayMs, durationMs, -1, callback, null, cancellationToken);
		}
		#endregion
	}
}
