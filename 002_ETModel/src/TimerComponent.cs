/*
 * Timer on the game clock that registers itself as Instance on awake and is ticked on each update
 * pass. Once Start is called, it raises a Second event each second, an Hourly event on the hour,
 * and a Daily event at hour 0.
 */
namespace ETModel
{
	[ObjectSystem]
	public class TimerComponentAwakeSystem : AwakeSystem<TimerComponent>
	{
		public override void Awake(TimerComponent self)
		{
			self.Awake();
		}
	}
	
	[ObjectSystem]
	public class TimerComponentUpdateSystem : UpdateSystem<TimerComponent>
	{
		public override void Update(TimerComponent self)
		{
			self.Update();
		}
	}
	
	/// <summary>
	/// 时间的内容,整点报时,客户端在开始时设定，定时检查,
	/// 逻辑层，整点，广播事件，广播给整个逻辑层，这个时间引起的变化
	/// </summary>
	public class TimerComponent : ATimerComponent
	{
		public static TimerComponent Instance;
		
		private long m_HourlyTimer;		//整点类的
		
		private long m_SecondTimer;     //秒类的

		protected override long Now => DateMgr.Game.GetMillisecond();

		public void Awake()
		{
			Instance = this;
		}

		public void Start()
		{
			// The zero checks keep repeated Start calls from adding duplicate timers; Reset clears
			// the ids first.
			if (m_HourlyTimer == 0)
			{
				var now = DateMgr.Game.Now;
				var next = DateMgr.Game.GetHourStartTime(now);
				// If next is the start of the current hour, this gives the seconds to the next
				// hour. For example, 600 s past the hour gives 3000, which is multiplied by 1000
				// for milliseconds. Exactly on the hour, the timer fires at once.
				var subtraction = now == next ? 0: (next + 3600) - now;
				m_HourlyTimer = Repeat(subtraction * 1000L, 3600 * 1000, Hourly);
			}		
			if (m_SecondTimer == 0)
			{
				m_SecondTimer = Repeat(0, 1000, Second);
			}	
		}

		public void Reset()
		{
			Remove(m_HourlyTimer);
			Remove(m_SecondTimer);
			m_HourlyTimer = 0;
			m_SecondTimer = 0;
			this.Start();
		}
		
		private void Hourly()
		{
			long now = DateMgr.Game.Now;
			int state = DateMgr.Game.GetHourOfDay(now);
			Log.Info($"Report hourly {DateMgr.Game.GetTimeDesc(now, "yyyyMMddHH")} is {state} hour.");
			Game.EventSystem.Run("Hourly", now, state);
			if (state == 0)
				Game.EventSystem.Run("Daily");
		}
		
		private void Second()
		{
			long now = DateMgr.Game.Now;
			Game.EventSystem.Run("Second", now);
        }
	}
}
