/*
 * Holds one timer entry: its id, type, time, repeat count and the callbacks to run. Either factory
 * fills an entry taken from the pool or newly built, Run fires it according to its type, and
 * Dispose resets it. Run logs exceptions thrown by the callbacks instead of letting them escape.
 */
using System;

namespace ETModel
{
	public class Timer : Pool<Timer>
	{
		public const int MINUTE = 60 * 1000;

		public long InstanceId;
		
		public TimerType Type;
		
		public object State;

		public object EndState;

		public long Time;
		
		public int Count;
		
		public static Timer Create(TimerType type, long time, object state, object failState = null, long instId = 0, bool isPool = true)
		{
			var timer = isPool ? Take(true) : new Timer();
			// A zero instId asks for a fresh id, because zero is kept as the disposed marker that
			// Dispose checks.
			timer.InstanceId = instId != 0 ? instId : IdGenerater.GenerateId();
			timer.Type = type;
			timer.Time = time;
			timer.State = state;
			timer.EndState = failState;
			timer.m_IsPool = isPool;
			return timer;
		}

		public static Timer Create(long time, int count, object state, object endState, long instId = 0, bool isPool = true)
		{
			var timer = isPool ? Take(true) : new Timer();
			timer.InstanceId = instId != 0 ? instId : IdGenerater.GenerateId();
			// A count of -1 selects Repeat and any other count selects Multi, so a count of 3
			// gives Multi.
			timer.Type = count == -1 ? TimerType.Repeat : TimerType.Multi;
			timer.Time = time;
			timer.State = state;
			timer.EndState = endState;
			timer.Count = count;
			timer.m_IsPool = isPool;
			return timer;
		}

		protected bool m_IsPool = true;
		public override void Dispose()
		{
			// A zero id means the timer is already reset, so a second Dispose returns early and
			// cannot put it back in the pool twice.
			if (this.InstanceId == 0)
			{
				return;
			}
			
			this.InstanceId = 0;
			this.Type = TimerType.None;
			this.State = null;
			this.EndState = null;
			this.Time = 0;
			this.Count = -1;
			
			// Timers created with isPool false are reset but never handed back through
			// base.Dispose.
			if (m_IsPool)
			{
				base.Dispose();
			}
		}
		
		public override string ToString()
		{
			return $"{this.InstanceId}={Type}={Time}={m_IsPool}";
		}

		public void Run(bool disposed = false)
		{
			switch (this.Type)
			{
				case TimerType.Await:
					(this.State as ETTask<bool>).SetResult(!disposed);
					break;
				case TimerType.Once:
				case TimerType.Repeat:
					try
					{
						Action action = null;
						if (disposed)
							action = EndState as Action;
						else
							action = State as Action;
						action?.Invoke();
					}
					catch (Exception e)
					{
						Log.Error(e);
					}
					break;
				case TimerType.Multi:
					try
					{
						if (!disposed)
							(this.State as Action)?.Invoke();
						// With Count 0, EndState runs right after State. On dispose, State is
						// skipped and EndState runs if it is set.
						if (Count == 0 || (disposed && EndState != null))
							(this.EndState as Action)?.Invoke();
					}
					catch (Exception e)
					{
						Log.Error(e);
					}
					break;
            }
		}
	}
}
