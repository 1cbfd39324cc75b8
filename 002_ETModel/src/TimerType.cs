namespace ETModel
{
	/// <summary>
	/// How Timer.Run treats a timer's State and EndState. The battle timers use the second set of
	/// names for the same kinds.
	/// </summary>
	public enum TimerType
	{
		None,

		// State is an ETTask<bool>, completed with true when due and false when torn down.
		Await,

		// State runs once when due; EndState runs instead on teardown.
		Once,

		// State runs on every tick until removed.
		Repeat,

		// State runs Count times; EndState runs after the last tick.
		Multi,

		WaitOneTimer = Await,
		TimerTillOnce = Once,
		RepeatForever = Repeat,
		RepeatTill = Multi,
	}
}
